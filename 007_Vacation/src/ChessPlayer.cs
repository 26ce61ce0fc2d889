/*
 * Defines a seated chess player built from a given image name, with Sit and Move poses. Its
 * look-at text follows the game: while ChessGame's Player1 is visible it depends on the FixedChess
 * save flag, and otherwise it reports the stolen piece.
 */
using PixelEngine;
using AdventureLib;
namespace Vacation
{
    public class ChessPlayer : Speaker
    {
        public override string LookAtString
        {
            get
            {
                if (ChessGame.Instance.Player1.Visible)
                {
                    return PixSaveState.HasKey("FixedChess") ? "Seagull drama over.\nThey are back to their game." : "They are really\ninto the game.";
                }
                
                return "The seagull stole\none of their chess pieces.";                
            }
        }

        public ChessPlayer(string imageName)
        {
            Animation = new PixAnimation(imageName);
            Animation.AddSequence("Sit", new int[] { 0 }, 0, false);
            Animation.AddSequence("Move", new int[] { 1 }, 1, false);
            Depth = .65f;
            Name = "Chess Player";
        }
    }
}
