/*
 * Defines the Mom actor, which walks, stands and gives candy. She can open doors but doesn't mess
 * with stuff. She can speak only while the player is in the FrontYard or LivingRoom. A static
 * TreatusInterruptus flag is shared by all Mom instances.
 */
using AdventureLib;

namespace Candy
{
    public class Mom : BehavingActor
    {
        private static bool treatusInterruptus = false;
        public static bool TreatusInterruptus
        {
            get => treatusInterruptus;
            set => treatusInterruptus = value;
        }

        public Mom()
            : base()
        {
            this.Animation = new PixelEngine.PixAnimation("Mom");
            this.Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 0, true);
            this.Animation.AddMirroredSequence("WalkRight", "WalkLeft");
            // Stand loops frame 1 twice, holding one pose.
            this.Animation.AddSequence("Stand", new int[] { 1, 1 }, 0, true);
            this.Animation.AddSequence("GiveCandy", new int[] { 2, 3 }, 1, true);

            this.CanOpenDoors = true;

            this.MessesWithStuff = false;

            Depth = 0.3f;
        }

        public override bool CanSpeak()
        {
            return InGame.Instance.Player.Room is FrontYard || InGame.Instance.Player.Room is LivingRoom;
        }

        public override void Update(float secondsElapsed)
        {
            // Adds nothing beyond the base update.
            base.Update(secondsElapsed);
        }
    }
}
