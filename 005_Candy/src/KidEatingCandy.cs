/*
 * Animates a kid eating candy. The looping eat sequence uses ThrowWrapper as its callback, and
 * that method throws a colored wrapper particle whenever the shown frame index is 1. Sleep poses
 * are single, non-looping frames. Two subclasses fix the image name and eat speed and record their
 * latest instance. All kids share one static color bucket and one wrapper depth counter.
 */
using AdventureLib;
using PixelEngine;

namespace Candy
{
    public class KidEatingCandy : RoomObject
    {
        public KidEatingCandy(string imageName, float eatSpeed)
            : base()
        {
            this.Animation = new PixAnimation(imageName);
            // ThrowWrapper is passed as this sequence's callback and checks the frame itself, so
            // the 0/1 pattern decides when wrappers fly.
            this.Animation.AddSequence(
                "EatCandyLeft",
                new int[] { 0, 1, 0, 1, 0, 0, 0, 1 },
                eatSpeed,
                true,
                this.ThrowWrapper);
            this.Animation.AddMirroredSequence("EatCandyRight", "EatCandyLeft");

            this.Animation.AddSequence("SleepLeft", new int[] { 2 }, 0, false);
            this.Animation.AddMirroredSequence("SleepRight", "SleepLeft");

            this.Depth = 0.3f;
        }

        private void ThrowWrapper()
        {
            // Only frame value 1 throws: three of the eight entries in the eat sequence.
            if (this.Animation.CurrentSequence.Frames[this.Animation.CurrentFrame] == 1)
            {
                InGame.Instance.PixelParticleSystem.Emit(
                    "CandyWrapper",
                    this.MidX,
                    this.MidY,
                    particleDepth,
                    colorBucket.Choose());

                // Successive wrappers get distinct depths (0.299, 0.298, 0.297…), shared across
                // every kid and never reset here.
                particleDepth -= 0.001f;
            }
        }

        private static RandomBucket<PixColor> colorBucket = new RandomBucket<PixColor>()
            .Add(new PixColor(31, 176, 33))
            .Add(new PixColor(205, 20, 20))
            .Add(new PixColor(239, 233, 63));

        /// <summary>
        /// Starts just under the kids' Depth of 0.3.
        /// </summary>
        private static float particleDepth = 0.299f;
    }

    public class BrotherEatingCandy : KidEatingCandy
    {
        static BrotherEatingCandy instance;
        public static BrotherEatingCandy Instance { get => instance; private set => instance = value; }

        /// <summary>
        /// Brother eats at speed 4; the girl uses 2.
        /// </summary>
        public BrotherEatingCandy()
            : base("BrotherEatingCandy", 4)
        {
            // Each construction replaces the stored instance, so Instance is the most recently
            // built brother.
            Instance = this;
        }
    }

    public class GirlEatingCandy : KidEatingCandy
    {
        static GirlEatingCandy instance;
        public static GirlEatingCandy Instance { get => instance; private set => instance = value; }

        public GirlEatingCandy()
            : base("GirlEatingCandy", 2)
        {
            Instance = this;
        }
    }
}
