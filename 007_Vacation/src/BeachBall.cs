/*
 * Defines a kickable beach ball that floats, bounces and rolls through the outdoor rooms, with one
 * shared instance reachable through Instance. Interact sets the ball's velocity when a moving
 * actor touches it, and HitWall reverses the horizontal direction. Both pick the roll animation
 * from the sign of DX, and Update scales the animation speed from DX so the roll visibly slows as
 * the ball loses speed.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class BeachBall : FloatingObject
    {
        /// <summary>
        /// Returns null while unplaced; otherwise asks the game state which room of the same zone
        /// contains the ball's current X, so the ball counts as being in whichever room it has
        /// rolled into.
        /// </summary>
        public override Room Room
        {
            get
            {
                if (base.Room == null)
                    return null;

                return AdventureGameState.Instance.GetContainingRoom(base.Room.Zone, X, -10);
            }
            set => base.Room = value;
        }

        static BeachBall instance;
        public static BeachBall Instance { get { return instance; } private set => instance = value; }

        public BeachBall()
		{
            Animation = new PixAnimation("BeachBall");
            Animation.AddSequence("RollLeft", new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }, 2, true);
            Animation.AddSequence("RollRight", new int[] { 8, 7, 6, 5, 4, 3, 2, 1, 0 }, 2, true);
			BounceSound = "BeachBall";
			Restitution = 0.7f;
			Depth = 0.145f;
			CollisionPriority = 0.6f;
			ActionString = "Kick Beach Ball";

            // The latest constructed ball becomes the shared instance.
            Instance = this;
        }

		public override void AddedToGame()
		{
            base.AddedToGame();

        }

		public override void Interact(RoomObject entity)
		{
			base.Interact(entity);

            if (entity is MovingActor)
            {
                // A kick gives a fixed horizontal speed of 30 pixels per second in scaled units,
                // to the right unless the kicker is walking left.
                DX = PixGame.PixelScale * 30;

                if (((PixEntity)entity).Animation.CurrentSequence.Name == "WalkLeft")
                {
                    DX = -DX;
                }
                Animation.PlaySequence(DX > 0 ? "RollRight" : "RollLeft");

                // Negative DY sends the ball upward, so every kick also pops it into the air.
                DY = PixGame.PixelScale * -60;

                PixGame.Instance.PlaySound("BeachBall", Volume);
            }
        }

        public override void HitWall()
        {
            Hit();
            DX = -DX;
            Animation.PlaySequence(DX > 0 ? "RollRight" : "RollLeft");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Speed in pixels per second times 0.6; for example DX of 30 pixels gives an animation
            // speed of 18, and a stopped ball stops animating.
            Animation.CurrentSequence.AnimationSpeed = Math.Abs(DX / PixGame.PixelScale * 0.6f);
        }
    }
}
