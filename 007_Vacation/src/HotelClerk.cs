using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// Bustles at the front desk. Called from a room telephone he walks up to that room's door,
    /// knocks, waits a while and goes back to the desk.
    /// </summary>
    public class HotelClerk : BehavingActor
    {
        public static HotelClerk Instance { get; private set; }

        private float waitSeconds;

        public HotelClerk()
            : this("HotelClerk")
        {
            Animation.AddSequence("Bustle", new int[] { 0, 1, 0, 0, 1, 1 }, 0.5f, true);
            Animation.AddSequence("Stand", new int[] { 0 }, 0);
            Animation.AddSequence("WalkLeft", new int[] { 2, 3 }, 0, true);
            Animation.AddMirroredSequence("WalkRight", "WalkLeft");
            Depth = 0.75f;
            LookAtString = "He looks very busy.";
        }

        protected HotelClerk(string animation)
        {
            Instance = this;
            Animation = new PixAnimation(animation);
            Behavior = EActorBehavior.Custom;
            FollowsPlayer = false;
            MessesWithStuff = false;
            RunSpeed = 300 * PixGame.PixelScale;
            Name = "Clerk";
        }

        /// <summary>
        /// False while he is in the upper hallway, where he would see the player leave room 3.
        /// </summary>
        public bool CheckSafety()
        {
            return Room != AdventureGameState.Instance.GetRoom("HotelHallway2");
        }

        protected override void FoundTarget(RoomObject target)
        {
            Behavior = EActorBehavior.Custom;
            Stop();
            if (target is Door)
            {
                Animation.PlaySequence("Stand");
                PlaySound("DoorKnock");
                SayText("Hello?\nYou called?", 3);
                waitSeconds = 8;
            }
            else
            {
                Animation.PlaySequence("Bustle");
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (waitSeconds > 0)
            {
                waitSeconds -= secondsElapsed;
                if (waitSeconds <= 0)
                {
                    SayText("Hmph.", 2);
                    StartFindObject((AdventureGameState.Instance.GetRoom("HotelLobby") as HotelLobby).Desk);
                }
            }
        }
    }

    /// <summary>
    /// The clerk on his break in the café during act three.
    /// </summary>
    public class HotelClerkInCafe : HotelClerk
    {
        public HotelClerkInCafe()
            : base("HotelClerkInCafe")
        {
            Animation.AddSequence("Sit", new int[] { 0, 0, 1 }, 0.5f, true);
            Depth = 0.65f;
            LookAtString = "The clerk is\non his break.";
        }
    }

    public class LinenClosetKey : InventoryItem
    {
        public LinenClosetKey()
            : base("LinenClosetKey")
        {
            // Doors open for the key by its name.
            Name = "Key";
        }
    }
}
