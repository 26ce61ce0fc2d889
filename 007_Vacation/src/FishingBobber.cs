/*
 * Provides the floating bobber at the end of a fishing line, keeping the latest instance in a
 * shared static so it can be found from elsewhere.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    // A FloatingObject that represents the end of a fishing line
	public class FishingBobber : FloatingObject, IFishingLineEndpoint
	{
        /// <summary>
        /// The line attaches two pixels to the right of the bobber's position.
        /// </summary>
        public Vector2 Offset
        {
            get
            {
                return new Vector2(PixGame.PixelScale * 2, 0);
            }
        }

        static FishingBobber instance;
        public static FishingBobber Instance { get { return instance; } private set => instance = value; }

        public FishingBobber()
        {
            Image = PixGame.Instance.GetImage("FishingBobber");
            Depth = 0.2f;

            Instance = this;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
        }
    }
}
