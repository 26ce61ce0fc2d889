/*
 * Defines the bookshop salesperson, a moving actor kept in a static Instance, whose look-at text
 * depends on saved progress flags. After base movement each frame, once she reaches the room's
 * StartMoveX edge she removes herself from the room, and the player claims the book and is
 * unfrozen.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;

namespace Vacation
{
    public class BookstoreClerk : MovingActor
    {
        public static BookstoreClerk Instance { get; private set; }

        public BookstoreClerk()
        {
            Animation = new PixAnimation("BookstoreClerk");
            Animation.AddSequence("Stand", new int[] { 0, 0, 0, 1, 0, 0, 1 }, .5f, true);
            Animation.AddSequence("WalkLeft", new int[] { 2, 3 }, 0, true);

            RunSpeed = 8 * 50 * PixGame.PixelScale;
            Depth = .8f;
            // Each new clerk replaces Instance, and Cat's Update reaches the current clerk through
            // it.
            Instance = this;

            Name = "Salesperson";
            if (PixSaveState.HasKey("ActOne") || PixSaveState.HasKey("BookInPlace"))
            {
                LookAtString = "Now she's reading a\nvampire mystery...";
            }
            else
            {
                LookAtString = "She's reading a Sci-Fi novel\nby one of my favorite authors!";
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Cat's Update sends her to this edge with GoToX(Room.StartMoveX), so reaching it ends
            // her chase.
            if (X <= Room.StartMoveX)
            {
                Room.RemoveObject(this);
                AdventureGameState.Instance.Player.SayText("That Sci-Fi book\nis mine!");
                AdventureGameState.Instance.Player.Unfreeze();
            }
        }
    }
}
