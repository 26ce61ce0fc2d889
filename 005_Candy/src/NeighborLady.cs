/*
 * Sets up the neighbor lady, a TreatGiver named Ms. Sarah, with a still Wait pose, mirrored
 * candy-giving animations and two costume remarks.
 */
namespace Candy
{
    public class NeighborLady : TreatGiver
    {
        public NeighborLady()
            : base()
        {
            Name = "Ms. Sarah";

            Animation = new PixelEngine.PixAnimation("NeighborLady");
            Animation.AddSequence("Wait", new int[] { 0 }, 0, false);
            Animation.AddSequence("GiveCandyLeft", new int[] { 0, 1 }, 1, true);
            Animation.AddMirroredSequence("GiveCandyRight", "GiveCandyLeft");

            // Both templates hold a #costume# token; \n breaks the line.
            CostumeTextTemplate1 = "What a darling #costume# costume!\nHave some candy!";
            CostumeTextTemplate2 = "And a sweet little #costume#!";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // Runs after base setup so she starts in the one-frame Wait pose.
            Animation.PlaySequence("Wait");
        }
    }
}
