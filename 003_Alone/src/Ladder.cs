/*
 * Models a ladder item that can be extended only on the porch, in the backyard or in the hallway,
 * and once extended lets the player climb between its two ends. Interact does one of two things.
 * It either extends the ladder, after the hallway checks there is headroom and the attic trapdoor
 * is opened, or it moves the player to the other end. Dropping the ladder always collapses it
 * again.
 */
using AdventureLib;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Alone
{
	public class Ladder : InventoryItem
	{
        public override string ActionString
        {
            get
            {
                // An extended ladder offers climbing, an extendable one offers extending, and
                // otherwise null means no action is offered.
                return extended ? "Climb Ladder" : CanExtend ? "Extend Ladder" : null;
            }
        }

		public Ladder()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Ladder"));
			Animation.AddSequence("Collapsed", new int[] { 0 });
			Animation.AddSequence("Extended", new int[] { 1 });
			Name = "Ladder";
			// A descending player ends with feet at Y + Height, the ladder's bottom. A climbing
			// player ends with feet 8 scaled pixels below the ladder's top.
			bottomOffset = Height;
			topOffset = PixGame.PixelScale * 8;
			NPCCanPickup = false;
            CollisionPriority -= 0.01f;
			Animation.PlaySequence("Collapsed");
			extended = false;
		}

		public override void Drop(float x, float y, Room room)
		{
			base.Drop(x, y, room);
			Animation.PlaySequence("Collapsed");
			extended = false;
		}

		/// <summary>
		/// The ladder can be picked up only while the player's Y is greater than the ladder's Y.
		/// </summary>
		public override bool CanPickup()
		{
            return InGame.Instance.Player.Y > Y;
		}

		public override void Interact(RoomObject entity)
		{
			base.Interact(entity);
			if (extended)
			{
                // A player above the ladder's Y is moved to the bottom and the ladder's depth is
                // set to 0.4. Otherwise the player is moved to the top and the depth is set to
                // 0.1.
                if (InGame.Instance.Player.Y < Y)
				{
					InGame.Instance.Player.Y = Y - InGame.Instance.Player.Height + bottomOffset;
                    this.Depth = 0.4f;
                }
                else
				{
					InGame.Instance.Player.Y = Y - InGame.Instance.Player.Height + topOffset;
                    this.Depth = 0.1f;
                }
				PlaySound("Ladder");
			}
			else
			{
				if (CanExtend)
				{
                    if (this.Room is Hallway)
                    {
                        // In the hallway the room must allow the extension. If it refuses, the
                        // player comments and nothing changes. If it allows it, extending also
                        // opens the trapdoor in the AtticRight room.
                        if (!((Room as Hallway)).CanExtendLadder(this))
						{
							InGame.Instance.Player.SayText("I don't want to hit the roof\nwith it!");
							return;
						}
						(InGame.Instance.GetRoom("AtticRight") as AtticRight).OpenTrapdoor();
					}
					PlaySound("LadderExtend");
					Animation.PlaySequence("Extended");
					extended = true;
				}
			}
		}
		
		bool CanExtend
		{
			get
			{
				// Blocks a second extension and limits extension to these three room types.
				return !extended && (Room is Porch || Room is Backyard || Room is Hallway);
			}
		}

		float bottomOffset, topOffset;
		bool extended = false;
	}

}
