/*
 * Side window that opens on the first interaction. Each later interaction moves the interacting
 * entity across to the other side and reassigns the entity's room from its new position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class SideWindow : InteractableEntity
	{
		public bool Open { get; set; }

		public SideWindow()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("SideWindow"));
			Animation.AddSequence("Closed", new int[] { 0 });
			Animation.AddSequence("Open", new int[] { 1 });
			Open = false;
		}

		public override void Interact(RoomObject entity)
		{
			base.Interact(entity);
			if (Open)
			{
				// An entity left of the centre is placed at the bounding box's right edge.
				// Otherwise the entity's right edge is placed at the window's centre.
				if (entity.X < MidX)
				{
					entity.X = BoundingBox.Right;
				}
				else
				{
					entity.X = MidX - entity.Width;
				}
				entity.Room = InGame.Instance.GetContainingRoom(entity);
				PlaySound("Ladder");
			}
			else
			{
				PlaySound("Click");
				Animation.PlaySequence("Open");
				Open = true;
			}
		}

		public override string ActionString
		{
			get
			{
				return Open ? "Climb Through Window" : "Open Window";
			}
		}
	}
}
