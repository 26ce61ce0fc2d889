/*
 * A stationary arcade owner who loops the "Stand" sequence once added to the game and greets the
 * player with a fixed line when talked to.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
	public class ArcadeOwner : MovingActor
	{
		public ArcadeOwner()
		{
			Animation = new PixAnimation("ArcadeOwner");
			Animation.AddSequence("Stand", new int[] { 0 }, 1, true);

			Depth = 0.8f;
			ActionString = "Talk to Deiter";
		}

		public override void Interact(RoomObject entity)
		{
			if (entity is AdventurePlayer)
			{
				SayText("Welcome to\nDeiter's Funhaus!");
			}
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Stand");
		}
	}
}
