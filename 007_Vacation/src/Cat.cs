/*
 * Drives the bookshop cat. It sleeps on the room's Cushion until SetTarget wakes it, then hops in
 * timed lunges under gravity, steered toward its Target when it has one. When the target is the
 * cushion and the cat gets close enough, it goes back to sleep. When the room's first door is open
 * and the cat reaches StartMoveX, it escapes: a save flag is written, the clerk runs after it, and
 * a SciFiBook is put on the Bookshop counter. Mouse calls SetTarget to lure the cat and to send it
 * home.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;

namespace Vacation
{
    public class Cat : MovingRoomObject
    {
        public static Cat Instance { get; private set; }
        /// <summary>
        /// Both meow sounds are added with equal weight.
        /// </summary>
        static RandomBucket<string> meowBucket = new RandomBucket<string>(PixGame.Random).Add("Meow1", 1).Add("Meow2", 1);

        public bool Sleeping { get; private set; }

        public RoomObject Target { get; private set; }

        float lungeSeconds;
        bool onGround = true;

        /// <summary>
        /// Only a sleeping cat offers an action; while awake this is null.
        /// </summary>
        public override string ActionString
        {
            get
            {
                return Sleeping ? "Pet cat" : null;
            }
        }

        /// <summary>
        /// Gravity is applied only while awake, because Sleep sets Gravity to zero so the cat rests
        /// on the cushion.
        /// </summary>
        float baseGravity = PixGame.PixelScale * 11 * 11;

        public Cat()
        {
            Animation = new PixAnimation("Cat");
            Animation.AddSequence("StandLeft", new int[] { 0 }, 0, false);
            Animation.AddMirroredSequence("StandRight", "StandLeft");
            Animation.AddSequence("DuckLeft", new int[] { 1 }, 2, false);
            Animation.AddMirroredSequence("DuckRight", "DuckLeft");
            Animation.AddSequence("JumpUpLeft", new int[] { 2 }, 0, false);
            Animation.AddMirroredSequence("JumpUpRight", "JumpUpLeft");
            Animation.AddSequence("JumpDownLeft", new int[] { 3 }, 0, false);
            Animation.AddMirroredSequence("JumpDownRight", "JumpDownLeft");
            Animation.AddSequence("LoungeLeft", new int[] { 1, 1, 1, 1, 0, 0, 1, 1, 1, 1, 1, 0, 1 }, 1, true);
            Animation.AddMirroredSequence("LoungeRight", "LoungeLeft");
            Depth = .4f;
            Instance = this;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // A newly added cat starts asleep. Sleep casts Room to Bookshop, so the cat has to be
            // added to a Bookshop room.
            Sleep();
        }

        public void SetTarget(RoomObject target)
        {
            PixGame.Instance.PlaySound(meowBucket.Choose());
            // Waking restores gravity, so the lunges in Update fall back to the floor.
            Gravity = baseGravity;
            Target = target;
            Sleeping = false;
        }

        public void Sleep()
        {
            // Places the cat one pixel unit right of the cushion's left edge, with its bottom one
            // pixel unit below the cushion's top, so it sinks slightly into it.
            X = (Room as Bookshop).Cushion.X + PixGame.PixelScale;
            Y = (Room as Bookshop).Cushion.Y - Height + PixGame.PixelScale;
            DX = 0;
            DY = 0;
            Gravity = 0;
            Sleeping = true;
            Animation.PlaySequence("LoungeLeft");
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            if (Sleeping)
            {
                // Petting reacts only from the lounge pose; while the cat is already ducking,
                // further clicks do nothing.
                if (Animation.CurrentSequence.Name == "LoungeLeft")
                {
                    PixGame.Instance.PlaySound(meowBucket.Choose());
                    Animation.PlaySequence("DuckLeft", 0, true);
                }
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The cushion is checked before landing, so a returning cat snaps straight to sleep.
            // The cat's left X is compared with the cushion's MidX: with PixelScale 4, the gap
            // must be under 8.
            if (Target == (Room as Bookshop).Cushion)
            {
                if (Math.Abs((Room as Bookshop).Cushion.MidX - X) < PixGame.PixelScale * 2)
                {
                    Sleep();
                    return;
                }
            }

            // Landing clamps the cat onto FloorMid, stops it, changes any jump-up pose to
            // standing, and makes it ready for the next lunge.
            if (Y + height >= Room.FloorMid)
            {
                DX = 0;
                DY = 0;
                Y = Room.FloorMid - height;

                if (Animation.CurrentSequence.Name == "JumpUpRight")
                    Animation.PlaySequence("StandRight");
                else if (Animation.CurrentSequence.Name == "JumpUpLeft")
                    Animation.PlaySequence("StandLeft");

                onGround = true;
            }

            if (!Sleeping && onGround)
            {
                // lungeSeconds counts down only while grounded and awake, so it is the rest time
                // after each landing. It starts at 0, so the first hop comes right after waking.
                lungeSeconds -= secondsElapsed;
                if (lungeSeconds < 0)
                {
                    onGround = false;

                    if (PixGame.Random.Next() < .5f)
                    {
                        PixGame.Instance.PlaySound(meowBucket.Choose(), Volume);
                    }

                    // Direction is random unless there is a Target that is in the same room, to
                    // the left at any distance, or under 40 pixel units to the right. In those
                    // cases the cat heads toward it.
                    bool dirRight = PixGame.Random.Next() < .5f;
                    if (Target != null)
                    {
                        var targetDir = Target.MidX - MidX;
                        if (targetDir < PixGame.PixelScale*40 || Room == Target.Room)
                        {
                            dirRight = targetDir > 0;
                        }
                    }

                    if (dirRight)
                    {
                        // Horizontal speed is 30 plus Next(20) pixel units; for example an offset
                        // of 5 with PixelScale 4 gives DX = 140.
                        DX = (30 + PixGame.Random.Next(20)) * PixGame.PixelScale;
                        Animation.PlaySequence("JumpUpRight");
                    }
                    else
                    {
                        DX = -(30 + PixGame.Random.Next(20)) * PixGame.PixelScale;
                        Animation.PlaySequence("JumpUpLeft");
                    }
                    // Negative DY is upward. The next rest after landing is .25 seconds plus up to
                    // another quarter second, scaled by Next().
                    DY = -(13 + PixGame.Random.Next(20)) * PixGame.PixelScale;
                    lungeSeconds = .25f + PixGame.Random.Next() * .25f;
                }
            }

            // Escape requires the room's first door, a DoorstopDoor, to be open while the cat is
            // at the left edge.
            var door = Room.Doors[0] as DoorstopDoor;
            if (door.Open && X <= Room.StartMoveX)
            {
                // The ReleasedCat flag is saved at once, so the escape persists.
                PixSaveState.SetBool("ReleasedCat", true);
                PixSaveState.Save();

                // The clerk chases to the same edge, and her own Update removes her there. The
                // book is placed on the counter here, so it stays after she leaves.
                Room.RemoveObject(this);                
                (BookstoreClerk.Instance).GoToX(Room.StartMoveX);
                (BookstoreClerk.Instance).Animation.PlaySequence("WalkLeft");
                BookstoreClerk.Instance.SayText("Gingersnap!", 3);

                (AdventureGameState.Instance.GetRoom("Bookshop") as Bookshop).Counter.AddItem(new SciFiBook(), true);
            }
        }        
    }
}
