/*
 * Sets up the neighbor man, a TreatGiver named Mr. Roberts, with a Wait pose, mirrored
 * candy-giving animations and two costume remarks.
 */
namespace Candy
{
    public class NeighborMan : TreatGiver
    {
        public NeighborMan()
            : base()
        {
            Name = "Mr. Roberts";

            // 0.31 sets him apart from the 0.3 used by Mom and the kids.
            Depth = 0.31f;

            Animation = new PixelEngine.PixAnimation("NeighborMan");
            Animation.AddSequence("Wait", new int[] { 0 }, 0, false);
            Animation.AddSequence("GiveCandyLeft", new int[] { 0, 1 }, 1, true);
            Animation.AddMirroredSequence("GiveCandyRight", "GiveCandyLeft");

            CostumeTextTemplate1 = "A #costume# - how cute!";
            CostumeTextTemplate2 = "And here's some candy\nfor the #costume#!";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // After base setup, holds the non-looping Wait frame.
            Animation.PlaySequence("Wait");
        }
    }
}
