/*
 * Acts as a pier nail that the fishing line can be tied to. While untied and the player overlaps
 * the fishing bobber, the action offers tying; tying records TiedBobber in the save, starts Dad's
 * catch and plays a sound. While tied, Update pins the bobber beside the nail every frame.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class PierNail : InteractableEntity
    {
        private bool tied;

        public override string ActionString
        {
            get
            {
                if (!tied && PixelCollision.CheckCollision(AdventureGameState.Instance.Player, FishingBobber.Instance))
                {
                    return "Tie fishing line to nail";
                }
                return base.ActionString;
            }
        }

        public override string LookAtString
        {
            get
            {
                // The tied description shows only before act one; after that, or when untied, it
                // is a plain nail.
                return tied && PixSaveState.HasKey("ActOne") == false ?  "The fishing line\nis tied to it." : "It's a nail";
            }
        }

        public PierNail()
        {
            Image = PixGame.Instance.GetImage("Nail");
            CollisionEnabled = true;
            Name = "Nail";
            CollisionPriority = 0.9f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Restores the tied state from the save; the presence of the key is what counts.
            if (PixSaveState.HasKey("TiedBobber"))
            {
                tied = true;
            }
        }

        public override void Interact(RoomObject entity)
        {
            if (!tied && entity is AdventurePlayer && PixelCollision.CheckCollision(AdventureGameState.Instance.Player, FishingBobber.Instance))
            {
                tied = true;
                PixSaveState.SetBool("TiedBobber", true);
                PixSaveState.Save();
                Dad.Instance.StartCatch();
                PixGame.Instance.PlaySound("DefaultItem", Volume);
            }
            else
                base.Interact(entity);
        }
        
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (tied)
            {
                if (FishingBobber.Instance != null)
                {
                    // Only X is pinned, one scaled pixel right of the nail; the bobber's Y is left
                    // alone.
                    FishingBobber.Instance.X = X + PixGame.PixelScale;
                }
            }
        }
    }
}
