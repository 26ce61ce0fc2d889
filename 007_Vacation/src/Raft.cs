/*
 * Runs the inflatable raft: patching it with gum, getting in and out, and rowing it. An unpatched
 * raft turns back into a RaftItem when the player tries to board it. A patched one locks the
 * player into a rowing pose. While rowing, Update reads the left/right axis and applies a push on
 * specific animation frames, then re-aligns the player onto the raft every frame. Rightward rowing
 * is cancelled while the raft is not in water, and leaving the raft is only offered on land.
 */
using System;
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class Raft : FloatingObject
    {
        /// <summary>
        /// True while the player is seated in the raft; reset whenever the raft is added to the
        /// game.
        /// </summary>
        bool rowing = false;
        /// <summary>
        /// Last player animation frame seen, so a stroke is applied once per frame change.
        /// </summary>
        int lastFrame;
        /// <summary>
        /// Stroke strength multiplier, 1 at start, feeding both the push force and the row sound
        /// volume.
        /// </summary>
        float strength = 1f;

        public bool Patched { get; set; }

        public override string ActionString
        {
            get
            {
                if (!rowing)
                    return "Get in Raft";
                else if (!InWater)
                    return "Exit Raft";

                // While rowing on water there is no action, so the player cannot leave the raft
                // mid-water.
                return null;
            }
        }

        public Raft()
		{
            Image = PixGame.Instance.GetImage("Raft");
            Drag = 0.96f;
            Depth = 0.35f;
		}

        public override void AddedToGame()
        {
            base.AddedToGame();

            rowing = false;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is Gum;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            // The same text is returned for any item; CanItemInteract limits the action to gum.
            return "Patch Raft with Gum";
        }

        public override void ItemInteract(InventoryItem item)
        {
            Patched = true;
            // Also saved, so the patch is recorded in the save state.
            PixSaveState.SetBool("PatchedRaft", true);
            PixGame.Instance.PlaySound("DefaultItem", Volume);
            AdventureGameState.Instance.Player.Item = null;
            AdventureGameState.Instance.Player.SayText("That should hold it\nfor long enough.");
        }

		public override void Interact(RoomObject entity)
		{
			base.Interact(entity);

			if (entity is AdventurePlayer)
			{
				if (!rowing)
				{
					if (!Patched)
					{
						PixGame.Instance.PlaySound("GumBlow", Volume);
						AdventureGameState.Instance.Player.SayText("Argh!\nThere's a hole in it!");

						// Convert back to a raft item
						RaftItem raftItem = new RaftItem();
						// The RaftItem receives Patched, which is always false on this path, and
						// is placed on the floor at the raft's X before the raft is removed.
						raftItem.Patched = Patched;
						raftItem.X = X;
						raftItem.FloorLevel = Room.FloorMid;
						Room.AddObject(raftItem, Room.FloorMid);
						Room.RemoveObject(this);
					}
                    else
                    {
                        // Boarding disables normal movement and shows the rowing animation, with
                        // the player snapped into place.
                        AdventureGameState.Instance.Player.CanMove = false;
                        AdventureGameState.Instance.Player.Animation.PlaySequence("Row");
                        AlignPlayer();
                        rowing = true;
                    }
                }
                else if (!InWater)
				{
					AdventureGameState.Instance.Player.Animation.PlaySequence("WalkLeft");
					AdventureGameState.Instance.Player.CanMove = true;
					rowing = false;
					// Clears pressed input so the same press that exits the raft is not handled
					// again.
					PixGame.InputManager.ClearPressed();
				}
			}
		}

		void AlignPlayer()
		{
			AdventureGameState.Instance.Player.DX = 0;
			// Seats the player five pixels right of and five pixels above the raft's origin, with
			// no horizontal speed of their own.
			AdventureGameState.Instance.Player.X = X + PixGame.PixelScale * 5;
			AdventureGameState.Instance.Player.Y = Y - PixGame.PixelScale * 5;
		}

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // With strength 1, full left input gives -25 and full right gives 25.
            float force = PixGame.InputManager.GetAxis("MoveLeftRight") * (15 + strength * 10);

            // Rightward rowing is blocked on land, so a beached raft can only be pushed left.
            if(force>0 && !InWater)
            {
                force = 0;
            }

            if (rowing)
            {
                // The rowing animation runs faster with more input and stops when there is none.
                AdventureGameState.Instance.Player.Animation.CurrentSequence.AnimationSpeed = Math.Abs(force) / PixGame.PixelScale;

                int frame = AdventureGameState.Instance.Player.Animation.CurrentFrame;
                if (frame != lastFrame)
                {
                    // A left stroke lands on frame 0 and a right stroke on frame 1; for example a
                    // force of -25 adds -200 to DX.
                    if(force < 0 && frame == 0 || force > 0 && frame == 1)
                    {
                        DX += force * 8;

                        // Strokes on land are silent unless rowing left.
                        if(force<0 || InWater)
                        {
                            PixGame.Instance.PlaySound("Row", Volume * (0.5f + strength * 0.5f));
                        }

                        strength = PixGame.Random.Next();
                    }

                    lastFrame = frame;
                }

                // Repeated every frame so the player follows the raft as it moves.
                AlignPlayer();
            }
		}
	}
}
