/*
 * Defines bedroom furniture, with the game's ending on the player's bed. Using the bed checks an
 * ordered chain of conditions: Santa collapsed, tree lights ready, furnace running, brother ready,
 * kitchen sink off, and the neighbor episode finished. It speaks the first condition that fails.
 * The first time only the neighbor remains, it brings the neighbor and dog into the front yard.
 * When everything passes, it awards an achievement, plays the sleeping animation and ends the
 * game.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class Bed : InteractableEntity {
		public Bed ()
		{
			var img = PixGame.Instance.GetImage ("Bed");
			Animation = new PixAnimation (img, 22*PixGame.PixelScale, 14*PixGame.PixelScale);
			Animation.AddSequence ("Default", new int[]{0}, 0, false);
			Animation.AddSequence ("GirlSleep", new int[]{1,2}, 0.6f, false);
			ActionString= "Go to Bed";
		}

		public override void Interact (RoomObject entity)
		{
			base.Interact (entity);
			// Other entities only get the base interaction.
			if (!(entity is AlonePlayer))
				return;
			if (!Santa.Instance.Collapsed) {
				AdventureGameState.Instance.Player.SayText ("That stupid noisy\nSanta will drive\nme crazy!", 2);
			} else if ((AdventureGameState.Instance.GetRoom ("LivingRoom") as LivingRoom).XmasTree.Ready == false) {
				AdventureGameState.Instance.Player.SayText ("I need the tree lights\nworking for Xmas!", 2);
			} else if (Furnace.Instance.Running == false) {
				AdventureGameState.Instance.Player.SayText ("Brr...\nIt is too cold to sleep!", 2);
			} else {
				Brother brother = Brother.Instance;
				if (!brother.ReadyForBed) {
					AdventureGameState.Instance.Player.SayText ("I need to get my\nlittle brother to\nbed first.", 2);
					// If the brother is elsewhere, he is placed in the hallway, 100 pixel units
					// from its start and standing on the floor, and then sent toward the player.
					if (brother.Room != Room) {
						brother.Room = AdventureGameState.Instance.GetRoom ("Hallway");
						brother.X = brother.Room.StartX + PixGame.PixelScale * 100;	
						brother.Y = brother.Room.FloorMid - brother.Height;
					}
					brother.StartFindObject (AdventureGameState.Instance.Player);
				} else if ((AdventureGameState.Instance.GetRoom ("Kitchen") as Kitchen).Sink.On) {
					AdventureGameState.Instance.Player.SayText ("Oops - I left the\nsink running!", 2);
				} else if (!Peabody.Instance.RunOff) {
					if (!Peabody.Instance.Activated) {
						// The player stays frozen until the speech callback has added the neighbor
						// and dog and given the follow-up line.
						AdventureGameState.Instance.Player.Freeze ();
						AdventureGameState.Instance.Player.SayText ("Finally!\nI can sleep...", 2, ()=>{
							AdventureGameState.Instance.GetRoom ("FrontYard").AddObject((AdventureGameState.Instance.GetRoom ("FrontYard") as FrontYard).Neighbor);
							AdventureGameState.Instance.GetRoom ("FrontYard").AddObject((AdventureGameState.Instance.GetRoom ("FrontYard") as FrontYard).Dog);
							AdventureGameState.Instance.Player.SayText("Wait!\nWhat's that sound?", 2);
							AdventureGameState.Instance.Player.Unfreeze();
						});
						AdventureGameState.Instance.GetRoom ("FrontYard").PlayerSayText = "Mr. Peabody...\nSinging...\nWow...";
						// Marking the neighbor as activated makes later attempts show the caroling
						// complaint until he has run off.
						Peabody.Instance.Activated = true;
					} else {
						AdventureGameState.Instance.Player.SayText ("Not with that\nhorrible Xmas\ncaroling going on!", 2);
					}
				} else {
                    if (AppStore.AchievementInterface != null) {
                        // The achievement ID depends on the store type.
                        if (AppStore.StoreType == EAppStore.Amazon_Underground) {
                            AppStore.AchievementInterface.AwardAchievement("1");
                        } else {
                            AppStore.AchievementInterface.AwardAchievement("GoToBed");
                        }
                    }
					Animation.PlaySequence ("GirlSleep");
					InGame.Instance.EndGame ();
				}
			}
		}
	}

	public class BrotherBed : InteractableEntity {
		public BrotherBed ()
		{
			var img = PixGame.Instance.GetImage ("BrotherBed");
			Animation = new PixAnimation (img, 19*PixGame.PixelScale, 13*PixGame.PixelScale);
			Animation.AddSequence ("Default", new int[]{0}, 0, false);
			Animation.AddSequence ("BrotherInBed", new int[]{1,2}, 0.2f, false);
		}
	}

	public class BedParents : RoomObject {
		public BedParents ()
		{
			var img = PixGame.Instance.GetImage ("BedParents");
			Animation = new PixAnimation (img, 22*PixGame.PixelScale, 14*PixGame.PixelScale);
			Animation.AddSequence ("Default", new int[]{0}, 0, false);
			Animation.AddSequence ("MomInBed", new int[]{1}, 0, false);
		}
	}

	public class KittyBed : InteractableEntity {
		public KittyBed ()
		{
			Image = PixGame.Instance.GetImage ("KittyBed");
			LookAtString = "Whew! At least the\nkittens are asleep!";
			Name = "Kitty Bed";
		}
	}
}
