/*
 * Ball-of-yarn item that puts itself at the front of Kitten.Targets while it is in the game and
 * removes itself when it is taken out.
 */
using System.Collections.Generic;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class Yarn : InventoryItem
	{
		public Yarn() : base("Yarn")
		{
			Name = "Ball of Yarn";
			LookAtString = "It's pink and fuzzy.\nThe kittens love yarn.";
            Depth = 0.31f;
        }

        public override void AddedToGame()
		{
			base.AddedToGame();
			// Inserting at index 0 instead of appending places the yarn ahead of the targets
			// already in the list.
			Kitten.Targets.Insert(0, this);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Kitten.Targets.Remove(this);
        }
    }
}
