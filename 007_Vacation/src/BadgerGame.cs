using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The Badger cabinet's game.
    /// </summary>
    public class BadgerGame : HiScoreGameState
    {
        public BadgerGame()
            : base("Badger", "Badger", 200, 200)
        {
        }
    }
}
