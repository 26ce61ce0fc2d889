/*
 * Controls the seagull with a Perched, Flying and Pecking state machine run from Update. Perch
 * points are registered in a static list through AddPerch, and perching puts the bird's bottom
 * centre on one. While perched it idles with random turns and bobs. It flies to a different perch
 * when it touches the player (if it has no Target), overlaps a moving Interactable, or at random.
 * Long flights are split into clamped, jittered hops. A timer drops BirdShit in the player's room,
 * and FlyToTarget, FlyTo and ArriveAction let other code steer the bird.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;

namespace Vacation
{
    public class Seagull : RoomObject
    {
        public static Seagull Instance { get; private set; }

        public ESeagullState State { get; private set; }

        public RoomObject Target { get; set; }

        public Action ArriveAction { get; set; }

        public bool CanFly { get; set; }

        /// <summary>
        /// Room is recomputed from X within the zone of the assigned room, so a flying gull belongs
        /// to whichever room it is over. With no assigned room it reports MainStreetEnd.
        /// </summary>
        public override Room Room
        {
            get
            {
                if (base.Room == null)
                {
                    return AdventureGameState.Instance.GetRoom("MainStreetEnd");
                }

                return AdventureGameState.Instance.GetContainingRoom(base.Room.Zone, X, -10);
            }
            set
            {
                base.Room = value;
            }
        }

        /// <summary>
        /// Static and shared, but the constructor replaces the list. AddPerch therefore needs a
        /// constructed Seagull, and perches added before a later construction are dropped.
        /// </summary>
        static List<Vector2> Perches;
        /// <summary>
        /// Index into Perches of the current perch or the perch being flown to.
        /// </summary>
        int perch;

        Vector2 flyTo;

        /// <summary>
        /// Caps each hop of a long flight at 40 pixel units per axis before jitter.
        /// </summary>
        float maxFlight = PixGame.PixelScale * 40;
        float flySpeed = PixGame.PixelScale * 20;

        /// <summary>
        /// Countdown to the next dropping; it is reset to 10 plus Next(5) seconds.
        /// </summary>
        float secondsToShit;

        /// <summary>
        /// True when flyTo is the perch itself, so arrival lands instead of planning another hop.
        /// </summary>
        bool flyToPerch = false;

        public Seagull()
        {            
            Perches = new List<Vector2>();
            Animation = new PixAnimation("Seagull");
            Animation.AddSequence("Perch", new int[] { 0 }, 0, false);
            Animation.AddSequence("Turn", new int[] { 1 }, 1, false);
            Animation.AddSequence("Bob", new int[] { 2 }, 1, false);
            Animation.AddSequence("FlyLeft", new int[] { 3, 4 }, 0, true);
            Animation.AddMirroredSequence("FlyRight", "FlyLeft");
            Animation.AddSequence("Peck", new int[] { 0, 0, 0, 5, 6, 5, 6 }, 1, true);
            SetCollisionGroup("Seagull");

            Depth = 0.1f;
            CanFly = true;
            secondsToShit = 10 + PixGame.Random.Next(5);
            Instance = this;
        }

        public void ChooseRandomPerch()
        {
            perch = PixGame.Random.Next(Perches.Count);
            Perch();
        }

        public static int AddPerch(Vector2 position)
        {
            Perches.Add(position);
            return Perches.Count - 1;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // A Y of zero means no position was set before adding, so a random perch is chosen.
            // Any gull that is not pecking is then snapped onto its perch.
            if (Y == 0)
            {
                ChooseRandomPerch();
            }

            if (State != ESeagullState.Pecking)
                Perch();
        }

        public void Perch(int perch)
        {
            this.perch = perch;
            Perch();
        }

        void Perch()
        {
            // Centres the bird horizontally on the perch point, with its bottom on it.
            X = Perches[perch].X - Width / 2;
            Y = Perches[perch].Y - Height;
            DX = DY = 0;
            State = ESeagullState.Perched;
            Animation.PlaySequence("Perch");
        }

        public void FlyToNewPerch()
        {
            int newPerch;
            // Rerolls until the perch differs from the current one, so at least two perches are
            // needed for the loop to end.
            do
            {
                newPerch = PixGame.Random.Next(Perches.Count);
            }
            while (newPerch == perch);
            perch = newPerch;
            FlyTowardPerch();
        }

        void FlyTowardPerch()
        {
            Squack();

            State = ESeagullState.Flying;

            // Within 40 pixel units it flies straight to a point half its height above the perch,
            // which is exactly where Perch will put its midpoint.
            if (Vector2.Distance(MidPoint, Perches[perch]) < PixGame.PixelScale * 40)
            {
                flyTo = new Vector2(Perches[perch].X, Perches[perch].Y - Height / 2);
                flyToPerch = true;
            }
            else
            {                
                // Otherwise it plans one hop. Each axis offset is clamped to plus or minus
                // maxFlight, then jittered by up to half maxFlight either way, and the vertical is
                // limited to 100 units up and 40 down. For example, a perch 200 units right gives
                // a hop of 40, plus between -20 and 20.
                var destx = PixUtil.Clamp(Perches[perch].X - MidX, -maxFlight, maxFlight);
                var desty = PixUtil.Clamp(Perches[perch].Y - MidY, -maxFlight, maxFlight);

                destx += (-maxFlight * .5f) + PixGame.Random.Next() * maxFlight;
                desty += (-maxFlight * .5f) + PixGame.Random.Next() * maxFlight;
                desty = PixUtil.Clamp(desty, -PixGame.PixelScale * 100, PixGame.PixelScale * 40);

                flyTo = MidPoint + new Vector2(destx, desty);
                flyToPerch = false;
            }
        }

        public void FlyToTarget(RoomObject target)
        {
            Target = target;
            // While flying, flyTo is refreshed from Target every frame, so the bird follows a
            // moving target.
            this.flyTo = target.MidPoint;
            State = ESeagullState.Flying;
        }

        public void FlyTo(Vector2 position)
        {
            flyTo = position;
            State = ESeagullState.Flying;
        }

        public void Squack()
        {
            Squack(false);
        }

        public void Squack(bool fullVolume)
        {
            // Default squawks use the object's Volume; fullVolume plays at 1.
            float volume = fullVolume ? 1.0f : Volume;

            if (PixGame.Random.Next() < 0.5f)
            {
                PixGame.Instance.PlaySound("Seagull1", volume);
            }
            else
            {
                PixGame.Instance.PlaySound("Seagull2", volume);
            }
        }

        public void SetShitSeconds(float seconds)
        {
            secondsToShit = seconds;
        }

        /// <summary>
        /// Update has no Pecking case, so a pecking bird stays in place until other code calls
        /// Perch or one of the fly methods.
        /// </summary>
        public void Peck()
        {
            Animation.PlaySequence("Peck");
            State = ESeagullState.Pecking;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            secondsToShit -= secondsElapsed;
            // A dropping falls when the timer runs out, or early in the last five seconds if the
            // bird's middle is within 5 pixel units of the player's X. It falls only in the
            // player's room, but the timer resets either way.
            if (secondsToShit < 0 || (secondsToShit < 5 && Math.Abs(MidX - AdventureGameState.Instance.Player.X) < PixGame.PixelScale * 5))
            {
                if (Room == AdventureGameState.Instance.Player.Room) 
                { 
                    var shit = new BirdShit();
                    // The dropping appears on the trailing side for the flight direction and gets
                    // half the bird's horizontal speed.
                    if (DX < 0)
                    {
                        shit.X = BoundingBox.Right - PixGame.PixelScale * 3;
                    }
                    else
                    {
                        shit.X = X + PixGame.PixelScale;
                    }

                    shit.DX = DX * .5f;
                    shit.Y = BoundingBox.Bottom - PixGame.PixelScale;
                    shit.Room = Room;
                    PixGame.Instance.AddObject(shit);
                }
                secondsToShit = 10 + PixGame.Random.Next(5);
            }

            switch (State)
            {
                case ESeagullState.Perched:
                    {
                        // Touching the player scares the bird only when it has no Target.
                        // Overlapping an Interactable that is a MovingActor or MovingRoomObject
                        // always scares it.
                        if ((Target == null && PixelCollision.CheckCollision(this, AdventureGameState.Instance.Player)) ||
                            Scene.CheckCollision(this, "Interactable") as MovingActor != null ||
                            Scene.CheckCollision(this, "Interactable") as MovingRoomObject != null)
                        {
                            // we got interrupted in some way, move to a random new location
                            FlyToNewPerch();
                        }
                        else
                        {
                            // Idle flourishes happen about 0.4 percent of frames while in the
                            // Perch pose. Three quarters are a Turn, the rest a squawking Bob,
                            // each played at a speed from .5 to 1.5. Otherwise, when CanFly is
                            // set, about 0.05 percent of frames start a flight.
                            if (Animation.CurrentSequence.Name == "Perch" && PixGame.Random.Next() < .004)
                            {
                                if (PixGame.Random.Next() < .75f)
                                {
                                    Animation.PlaySequence("Turn", 0, true);
                                }
                                else
                                {
                                    Animation.PlaySequence("Bob", 0, true);
                                    Squack();
                                }
                                Animation.CurrentSequence.AnimationSpeed = .5f + PixGame.Random.Next();
                            }
                            else if (CanFly && PixGame.Random.Next() < .0005f)
                            {
                                FlyToNewPerch();
                            }
                        }
                        break;
                    }
                case ESeagullState.Flying:
                    {
                        // A Sardine target is eaten on contact and the bird flies to a new perch;
                        // any other target is only followed.
                        if (Target != null)
                        {
                            if (PixelCollision.CheckCollision(this, Target))
                            {
                                if (Target as Sardine != null)
                                {
                                    Room.RemoveObject(Target);
                                    Target = null;
                                    FlyToNewPerch();
                                    break;
                                }
                            }

                            flyTo = Target.MidPoint;
                        }

                        // On arrival within one pixel unit, ArriveAction runs first and is not
                        // cleared here; otherwise the bird perches or plans its next hop.
                        if (Vector2.Distance(MidPoint, flyTo) < PixGame.PixelScale)
                        {
                            if (ArriveAction != null)
                            {
                                ArriveAction();
                            }
                            else if (flyToPerch)
                            {
                                Perch();
                            }
                            else
                            {
                                FlyTowardPerch();
                            }
                        }
                        else
                        {
                            // The bird moves toward flyTo at the constant flySpeed. The arrival
                            // check above keeps this vector non-zero before Normalize.
                            var delta2 = flyTo - MidPoint;
                            delta2.Normalize();
                            delta2 *= flySpeed;
                            DX = delta2.X;
                            DY = delta2.Y;

                            if (DX > 0 && Animation.CurrentSequence.Name != "FlyRight")
                            {
                                Animation.PlaySequence("FlyRight");
                            }
                            else if (DX < 0 && Animation.CurrentSequence.Name != "FlyLeft")
                            {
                                Animation.PlaySequence("FlyLeft");
                            }
                            // Wing-beat rate follows speed; at the flySpeed of 20 pixel units it
                            // is 4.
                            Animation.CurrentSequence.AnimationSpeed = Speed / PixGame.PixelScale * .2f;
                        }
                    }
                    break;
            }
        }

    }
}
