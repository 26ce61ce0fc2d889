/*
 * Lets the player phone the front desk from the hotel room. After a one-second dial pause the call
 * is answered only if act three has not started or the game is already beaten, and only while the
 * clerk is in the bustle animation. When answered, the player asks for the clerk, who is then sent
 * after the paired door of the room's first door. Otherwise the player hears no answer.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class RoomTelephone : InteractableEntity
	{
		public RoomTelephone() : base("Telephone")
		{
			ActionString = "Call front desk";
            Depth = 0.9f;
            
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);
            if (entity is AdventurePlayer)
            {
                AdventureGameState.Instance.Player.Freeze();
                PixGame.Instance.PlaySound("PhoneDial", Volume);
                // An empty one-second line is used as a timer so the dial sound plays before the
                // outcome.
                AdventureGameState.Instance.Player.SayText("", 1, delegate
                {
                    // The call only goes through before act three or after the game is beaten, and
                    // only while the clerk is idle.
                    if ((!PixSaveState.HasKey("ActThree") || PixSaveState.HasKey("BeatGame"))
                        && HotelClerk.Instance.Animation.CurrentSequence.Name == "Bustle")
                    {
                        AdventureGameState.Instance.Player.Stop();
                        AdventureGameState.Instance.Player.SayText("Can you please come up\nto my room? Thanks.", 3, delegate
                        {
                            // Done talking
                            AdventureGameState.Instance.Player.Unfreeze();
                            // Sends the clerk to the other side of the room's first door, the
                            // hotel-side entrance.
                            HotelClerk.Instance.StartFindObject(Room.Doors[0].OtherDoor);
                        });
                    }
                    else
                    {
                        // The player is unfrozen before speaking, so they can move while "No
                        // answer..." is shown.
                        AdventureGameState.Instance.Player.Unfreeze();
                        AdventureGameState.Instance.Player.SayText("No answer...");
                        
                    }
                });
            }
            
        }

	}
}
