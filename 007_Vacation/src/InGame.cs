/*
 * Builds and runs the main play state of a seaside adventure: it sets up the room grid, the doors
 * and the characters, and it places the player from flags in the save state. The constructor
 * registers particle types and adds the credits and kite-arrow widgets, which stay hidden. Start
 * must load the save state before CreateRooms, because room and door setup reads the same keys.
 * Later spawns need the rooms that CreateRooms registers. Update and DrawImages drive the
 * music-note particles and, while credits run, wait for the Continue button.
 */
using System;
using System.Linq;
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;
using Cloud = AloneXmas.Cloud;
using OutsideWindow = Alone.OutsideWindow;

namespace Vacation
{
    /// <summary>
    /// Game state for the vacation adventure; Start rebuilds the world from save-state keys each
    /// time the state starts.
    /// </summary>
    public class InGame : AdventureGameState
	{
		/// <summary>
		/// The `as` cast yields null if the shared state instance is not an InGame.
		/// </summary>
		public new static InGame Instance
		{
			get { return AdventureGameState.Instance as InGame; }
		}

		/// <summary>
		/// Null unless the base player was set to a VacationPlayer, which Start does.
		/// </summary>
		public new VacationPlayer Player
		{
			get { return base.Player as VacationPlayer; }
		}

		Door hotelRoomDoor;

		/// <summary>
		/// X coordinate used as the phase origin of the waves in GetWaterForce.
		/// </summary>
		public float WaterStart { get; set; }

		/// <summary>
		/// Travelling wave: the phase rises one radian per elapsed second and drops 0.1 radian per
		/// scaled pixel to the right of WaterStart, so crests move right at 10 scaled pixels a
		/// second. The sine is clamped below at -0.1, so the force ranges from -2 to 20 times
		/// PixelScale. At x = WaterStart with the sine at 1, it gives 20 * PixelScale.
		/// </summary>
		public float GetWaterForce(float x)
		{
			return PixGame.PixelScale * 20 * Math.Max((float)Math.Sin(PixGame.Instance.TotalSecondsElapsed + (WaterStart - x) / PixGame.PixelScale * 0.1f), -0.1f);
		}

		public DoorstopDoor HotelDoor { get; private set; }

		public PixParticleSystem NoteParticleSystem { get; private set; }

		public bool InCredits { get; private set; }

		public VerticalStack KiteArrows { get; private set; }

		DialogButton skipCreditsButton;


		public InGame()
		{
			// Each room spans 128 by 42 scaled pixels; CreateRooms and the cloud spread below
			// measure positions in these units.
			Room.RoomWidth = 128 * PixGame.PixelScale;
			Room.RoomHeight = 42 * PixGame.PixelScale;

			PixelParticleSystem.AddParticleType("WaterSparkle", new WaterParticle { Duration = 3, DurationRand = 0, Fade = true });
			PixelParticleSystem.AddParticleType("WaterSplash", new SimplePhysicsParticle
			{
				Frames = new[] { 0 },
				Duration = 1,
				DurationRand = 0.5f,
				DX = 0,
				DY = PixGame.PixelScale * -10,
				VelocityRand = PixGame.PixelScale * 5,
				Gravity = PixGame.PixelScale * 5 * 5,
				Fade = true
			});
			PixImage noteImage = PixGame.Instance.GetImage("MusicNote");
			// Separate particle system for notes, sized to the note image; Update and DrawImages
			// drive it by hand, and Start attaches it to the scene.
			NoteParticleSystem = new PixParticleSystem(noteImage, noteImage.Width, noteImage.Height, 10);
			NoteParticleSystem.AddParticleType("MusicNote", new SimplePhysicsParticle
			{
				Frames = new[] { 0 },
				Duration = 2,
				DurationRand = 0.5f,
				DX = PixGame.PixelScale * 2,
				DY = PixGame.PixelScale * -5,
				VelocityRand = PixGame.PixelScale * 5,
				Gravity = 0,
				Fade = true
			});

			// Hidden until ShowCredits; its "Continue" button name is what Update polls during
			// credits.
			skipCreditsButton = new DialogButton("Continue", "Skip Credits");
			skipCreditsButton.Visible = false;
			mainDock.Children.Insert(0, skipCreditsButton);


			// Kite arrow buttons start hidden and are exposed through the public property for
			// other code to show.
			KiteArrows = new VerticalStack();
			KiteArrows.HorizontalAlignment = EHorizontalAlignment.Left;
			KiteArrows.VerticalAlignment = EVerticalAlignment.Top;
			KiteArrows.Visible = false;
			mainDock.Children.Insert(0, KiteArrows);
			KiteArrows.Children.Add(new ScalableTouchButton("Up", "ArrowUp") { AllowMultiTouch = false });
			KiteArrows.Children.Add(new ScalableTouchButton("Down", "ArrowDown") { AllowMultiTouch = false });
		}

		public void ShowCredits()
		{
			skipCreditsButton.Visible = true;

			// During credits the camera follows the seagull instead of the player, centred on it.
			AdventureGameState.Instance.CameraFocusEntity = Seagull.Instance;
			AdventureGameState.Instance.CenterCameraOnEntity = true;

			Scene.AddObject(new Credits());
			// Set after the credits object is added; Update checks this flag to accept Continue as
			// a skip.
			InCredits = true;

			// update layout after the changes above
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;			
		}

		public override void Start()
		{
			base.Start();

			// Reset because the same instance can be started again, such as when the credits skip
			// re-enters "InGame".
			InCredits = false;
			skipCreditsButton.Visible = false;

			// Must load before any HasKey check here and before CreateRooms, which also reads
			// saved keys.
			PixSaveState.Load();

			if (PixSaveState.HasKey("BeatGame"))
			{
				// Paused so the world waits behind the popup; each popup button resumes or leaves
				// via the menu.
				PixGame.Instance.PauseGame();

				// The More Games button is offered only when the store says it can show more
				// games.
				if (!AppStore.CanShowMoreGames)
				{
					ShowPopup("Thanks for playing!\n\n" +
							"Feel free to wander around and\n" +
							"play the arcade mini-games.\n\n" +
							"You can start over from the menu.",
							new DialogInput
							{
								Text = "Continue",
								ButtonName = "Continue",
								Action = PixGame.Instance.ResumeGame,
								CloseOnInput = true
							});
				}
				else
				{
					ShowPopup("Thanks for playing!\n\n" +
							"Feel free to wander around and\n" +
							"play the arcade mini-games.\n\n" +
							"You can start over from the menu.",
							new DialogInput
							{
								Text = "Continue",
								ButtonName = "Continue",
								Action = PixGame.Instance.ResumeGame,
								CloseOnInput = true
							},
							new DialogInput
							{
								Text = "More Games",
								ButtonName = "MoreGames",
								Action = () => {
									AdventureGame.Instance.ShowPauseMenu();
									AdventureGame.Instance.ShowMoreGames();
								},
								CloseOnInput = true
							});
				}
			}

			// The seagull is created before the rooms exist but is added to BeachFront only after
			// CreateRooms.
			Seagull seagull = new Seagull();

			// The player goes into the scene before the rooms are built, and is placed in a room
			// further down.
			base.Player = new VacationPlayer();
			Scene.AddObject(Player);

			CreateRooms();

			GetRoom("BeachFront").AddObject(seagull);

			// No "Intro" key means a first run: the player starts frozen in MainStreet2 behind the
			// auto-save notice.
			if (!PixSaveState.HasKey("Intro"))
			{
				SetRoom(GetRoom("MainStreet2"));
				Player.Room = CurrentRoom;
				Player.X = CurrentRoom.StartX + PixGame.PixelScale * 65;
				Player.Y = CurrentRoom.FloorMid - Player.Height;

				Player.Freeze();

				PixGame.Instance.PauseGame();
				ShowPopup("Note: Your progress is auto-saved\nafter puzzles are solved.",
						new DialogInput
						{
							Text = "Continue",
							ButtonName = "ContinueOrBack",
							Action = PixGame.Instance.ResumeGame,
							CloseOnInput = true
						});
			}
			else
			{
				// Gallery owner appears from act two on: inside the gallery once the painting is
				// hung, otherwise at the right end of the beach.
				if (PixSaveState.HasKey("ActTwo"))
				{
					var artGuy = new ArtGalleryOwner();

					if (PixSaveState.HasKey("HungPainting"))
					{
						artGuy.Room = GetRoom("Gallery");
						artGuy.X = artGuy.Room.EndX - PixGame.PixelScale * 15;
						artGuy.Room.AddObject(artGuy, artGuy.Room.FloorMid);
					}
					else
					{
						artGuy.Room = GetRoom("Beach");
						artGuy.X = artGuy.Room.EndX - PixGame.PixelScale * 15;
						artGuy.Y = artGuy.Room.FloorMid - artGuy.Height;
						Scene.AddObject(artGuy);
					}
				}

				// The ice-cream brother is used only during act three before the game is won; in
				// every other case the plain Brother branch runs.
				if (PixSaveState.HasKey("ActThree") && !PixSaveState.HasKey("BeatGame"))
				{
					var brother = new BrotherIceCream();
					if (!PixSaveState.HasKey("BrotherDroppedIceCream"))
					{
						brother.Room = GetRoom("BeachFront");
						brother.X = brother.Room.EndX;
						brother.Y = brother.Room.FloorMid - brother.Height;
						Scene.AddObject(brother);
					}
					else
					{
						brother.Room = GetRoom("Beach");
						brother.X = brother.Room.EndX - PixGame.PixelScale * 20;
						brother.Y = brother.Room.FloorMid - brother.Height;
						Scene.AddObject(brother);

						// After the drop, the saved key picks the animation: crying until the
						// brother has ice cream again, then eating.
						if (!PixSaveState.HasKey("BrotherHasIceCream"))
						{
							brother.Animation.PlaySequence("Cry");
						}
						else
						{
							brother.Animation.PlaySequence("EatIceCream");
						}
					}
				}
				else
				{
					Brother brother = new Brother();
					brother.Room = GetRoom("BeachFront");
					brother.X = brother.Room.StartX + PixGame.PixelScale * 25;
					brother.Y = brother.Room.FloorMid - brother.Height;
				}

				// The truck spans two rooms: its left stop is 77 scaled pixels into BeachFront and
				// its right stop 15 into MainStreet2.
				if (PixSaveState.HasKey("ActThree") && !PixSaveState.HasKey("BeatGame"))
				{
					var truck = new IceCreamTruck();
					truck.Room = GetRoom("BeachFront");
					truck.LeftStopX = truck.Room.StartX + PixGame.PixelScale * 77;
					truck.RightStopX = GetRoom("MainStreet2").StartX + PixGame.PixelScale * 15;
					// Before the ice cream is dropped the truck starts at the right stop and
					// drives to the left one; after, it starts half its width left of the right
					// stop and moves back to it.
					if (!PixSaveState.HasKey("BrotherDroppedIceCream"))
					{
						truck.X = truck.RightStopX;
						truck.GoToX(truck.LeftStopX);
					}
					else
					{
						truck.X = truck.RightStopX - truck.Width / 2f;
						truck.GoToX(truck.RightStopX);
					}
					truck.Room.AddObject(truck, truck.Room.FloorBack);
				}

				// From act one on, the player starts 85 scaled pixels into the arcade once the
				// game is beaten, else into the beach.
				if (PixSaveState.HasKey("ActOne"))
				{
					if (PixSaveState.HasKey("BeatGame"))
					{
						SetRoom(GetRoom("Arcade"));
					}
					else
					{
						SetRoom(GetRoom("Beach"));
					}
					Player.Room = CurrentRoom;
					Player.X = CurrentRoom.StartX + PixGame.PixelScale * 85;
					Player.Y = CurrentRoom.FloorMid - Player.Height;

					// Until the chess is fixed, the player stays frozen through a 5-second SayText
					// whose callback unfreezes them and shows the sigh line.
					if (!PixSaveState.HasKey("FixedChess"))
					{
						Player.Freeze();
						Player.SayText("",
							5,
							() => {
								Player.Unfreeze();
								Player.SayText("<sigh>\nWhat's that ruckus?");
							});
					}
				}
				else
				{
					// "Intro2" gates the one-time opening monologue in MainStreet2; later runs
					// start at BeachFront.
					if (!PixSaveState.HasKey("Intro2"))
					{
						SetRoom(GetRoom("MainStreet2"));
						Player.Room = CurrentRoom;
						Player.X = CurrentRoom.StartX + PixGame.PixelScale * 30;
						Player.Y = CurrentRoom.FloorMid - Player.Height;

						Player.Freeze();
						// Each callback starts the next line after the previous one's duration (4,
						// 3, then 2 seconds), and only the last unfreezes the player.
						Player.SayText("Everyone took off to\ndo their own thing.",
							4,
							() => {
								Player.SayText("Maybe I'll find a\ngood spot by the beach.",
								3,
								() => {
									Player.SayText("And something to read.",
									2,
									() => { 
										Player.Unfreeze();
									});
								});
							});

						// Saved at once, so restarting before the monologue ends does not replay
						// it.
						PixSaveState.SetBool("Intro2", true);
						PixSaveState.Save();
					}
					else
					{
						SetRoom(GetRoom("BeachFront"));
						Player.Room = CurrentRoom;
						Player.X = CurrentRoom.StartX + PixGame.PixelScale * 55;
						Player.Y = CurrentRoom.FloorMid - Player.Height;
					}
				}
			}

			// The clerk is absent only while act three is in progress; otherwise it stands 40
			// scaled pixels into the lobby.
			if (!PixSaveState.HasKey("ActThree") || PixSaveState.HasKey("BeatGame"))
			{
				var clerk = new HotelClerk();
				clerk.Room = GetRoom("HotelLobby");
				clerk.X = clerk.Room.StartX + PixGame.PixelScale * 40;
				clerk.Y = clerk.Room.FloorMid - clerk.Height;
				PixGame.Instance.AddObject(clerk);
			}

			// Clouds cover the whole street plus one room width beyond the Ocean start and the
			// MainStreetEnd end, and each cloud is bounded by that range.
			float cloudStartX = GetRoom("Ocean").StartX - Room.RoomWidth;
			float cloudEndX = GetRoom("MainStreetEnd").EndX + Room.RoomWidth;
			float cloudX = cloudStartX;
			// Starting at 0.99, each later cloud is 0.001 deeper, so no two clouds share a depth.
			float cloudDepth = 0.99f;
			while (cloudX < cloudEndX)
			{
				var cloud = new Cloud();
				
				cloud.Depth = cloudDepth;
				cloud.X = cloudX;
				cloud.MinX = cloudStartX;
				cloud.MaxX = cloudEndX;
				// Negative Y: 60 scaled pixels plus a random offset from Next(40).
				cloud.Y = (-60 - PixGame.Random.Next(40)) * PixGame.PixelScale;
				// Random.Next() with no bound returns a fraction from 0 to 1: the speed gains up to
				// 2.5 scaled pixels a second, and the size up to half again.
				cloud.DX = 2 + PixGame.Random.Next() * 2.5f * PixGame.PixelScale;
				cloud.Width *= 1 + PixGame.Random.Next() * 0.5f;
				cloud.Height *= 1 + PixGame.Random.Next() * 0.5f;
				Scene.AddObject(cloud);

				// The gap to the next cloud is between half and one room width.
				cloudX += Room.RoomWidth * (0.5f + PixGame.Random.Next() * 0.5f);
				cloudDepth += 0.001f;
			}

			// Attaches the note particles to the scene that was populated above.
			NoteParticleSystem.SetScene(Scene);


			// The camera follows the player without centring and jumps straight there, so the
			// first frame shows no pan from the old position.
			CameraFocusEntity = Player;
			CenterCameraOnEntity = false;
			MoveCameraInstantly = true;
			UpdateCamera();

			// The fade-in runs last, after the player, rooms and camera are in place.
			FadeIn();
		}

		public override void Stop()
		{
			base.Stop();

			// Removes leftover notes so they do not carry into the next Start.
			NoteParticleSystem.Clear();

			// Saves on every exit from the state, in addition to the saves after puzzles.
			PixSaveState.Save();
		}
		
		/// <summary>
		/// Registers every room under a string key that GetRoom uses. Street rooms take (area,
		/// column, level): the column advances along the street from Ocean at 0 to MainStreetEnd at
		/// 7, and level 1 or 2 is the "-2" or "-3" room above. Interiors use their own area name.
		/// Only runs from Start, after the save state is loaded.
		/// </summary>
		private void CreateRooms()
		{
			AddRoom("Ocean", new Ocean("MainStreet", 0, 0));
			AddRoom("Ocean-2", new MainStreetRoom("MainStreet", 0, 1, "Ocean-2"));

			AddRoom("Pier", new Pier("MainStreet", 1, 0));
			AddRoom("Pier-2", new Pier_2("MainStreet", 1, 1));

			// Before act one, the dad fishes from Pier-2; the line joins him to a bobber in Pier
			// and is limited to 100 scaled pixels.
			if (!PixSaveState.HasKey("ActOne"))
			{
				var dad = new Dad();
				dad.X = GetRoom("Pier-2").StartX + PixGame.PixelScale * 60;
				GetRoom("Pier-2").AddObject(dad, GetRoom("Pier-2").FloorMid);

				var fishingBobber = new FishingBobber();
				fishingBobber.X = GetRoom("Pier").StartX + PixGame.PixelScale * 60;
				fishingBobber.FloorLevel = GetRoom("Pier").FloorMid;
				GetRoom("Pier").AddObject(fishingBobber, GetRoom("Pier").FloorMid);

				var fishingLine = new FishingLine(dad, fishingBobber);
				fishingLine.MaxDist = PixGame.PixelScale * 100;
				GetRoom("Pier").AddObject(fishingLine);
			}

			AddRoom("Beach", new Beach("MainStreet", 2, 0));
			AddRoom("Beach-2", new Beach_2("MainStreet", 2, 1));

			AddRoom("BeachFront", new BeachFront("MainStreet", 3, 0));
			AddRoom("BeachFront-2", new BeachFront_2("MainStreet", 3, 1));

			var beachFront = GetRoom("BeachFront");
			var ladderUp = new Door("StairsUp")
			{
				ActionString = "Climb Stairs"
			};
			// The beach-front stairs link BeachFront to the room above it, 41 scaled pixels in on
			// the lower side and 32 on the upper.
			AddDoor(beachFront,
				ladderUp,
				PixGame.PixelScale * 41, PixGame.PixelScale * -3,
				GetRoom("BeachFront-2"),
				new Door("StairsDown")
				{
					ActionString = "Descend Stairs"
				},
				PixGame.PixelScale * 32, 0, "Ladder", "Ladder");

			AddRoom("Arcade", new Arcade("Arcade", 0,0));
			var arcadeDoor = new DoorstopDoor("InteriorDoorArcade");
			AddDoorToInterior(
				GetRoom("BeachFront"),
				new Door("DoorArcade"),
				PixGame.PixelScale * 20, PixGame.PixelScale * -3, 
				GetRoom("Arcade"), 
				arcadeDoor);


			AddRoom("MainStreet0", new MainStreet0("MainStreet", 4, 0));
			AddRoom("MainStreet0-2", new MainStreet0_2("MainStreet", 4, 1));

			AddRoom("Cafe", new Cafe("Cafe", 0, 0));
			AddDoorToInteriorRight(
				GetRoom("MainStreet0"), 
				new Door("Door"), 
				PixGame.PixelScale * 62, PixGame.PixelScale * -2, 
				GetRoom("Cafe"), 
				new Door("InteriorDoor"));

			AddRoom("MainStreet1", new MainStreet1("MainStreet", 5, 0));
			AddRoom("MainStreet1-2", new MainStreet1_2("MainStreet", 5, 1));

			var galleryDoor = new Door();
			
			AddRoom("Gallery", new Gallery("Gallery", 0, 0));
			AddDoorToInteriorRight(
				GetRoom("MainStreet1"),
				galleryDoor,
				PixGame.PixelScale * 16, 0,
				GetRoom("Gallery"),
				new Door("InteriorDoor"));
			// Until act two the gallery door only reads its sign, and its OpenAction returns false
			// so the player stays outside.
			if (!PixSaveState.HasKey("ActTwo"))
			{
				galleryDoor.ActionString = "Read Sign";
				galleryDoor.OpenAction = (entity) =>
				{
					if (entity is AdventurePlayer)
					{
						AdventureGameState.Instance.Player.SayText("\"Abstract Art Exhibition\nOpen Later Today\"");
					}
					return false;
				};
			}


			AddRoom("Bookshop", new Bookshop("Bookshop", 0, 0));
			AddDoorToInterior(
				GetRoom("MainStreet1"),
				new Door()
				{
					OpenAction = (entity) =>
					{
						// The door opens only when ShowUpsell returns true for the entity.
						return AdventureGameState.Instance.ShowUpsell(entity, "Uh oh, you can't go into the Bookstore");
					}
				},
				PixGame.PixelScale * 85, 0,
				GetRoom("Bookshop"),
				new DoorstopDoor("InteriorDoor"));

			AddRoom("MainStreet2", new MainStreet2("MainStreet", 6, 0));
			AddRoom("MainStreet2-2", new MainStreet2_2("MainStreet", 6, 1));
			AddRoom("MainStreet2-3", new MainStreet2_3("MainStreet", 6, 2));

			AddRoom("MainStreetEnd", new MainStreetEnd("MainStreet", 7, 0));
			AddRoom("MainStreetEnd-2", new MainStreetEnd_2("MainStreet", 7, 1));

			AddRoom("HotelLobby", new HotelLobby("Hotel", 0, 0));
			HotelDoor = new DoorstopDoor("InteriorDoorHotel")
			{
				OpenAction = (entity) =>
				{
					// The hotel door refuses a player who carries a beach towel while in the
					// clerk's room, and the clerk speaks instead; any other entity or item passes.
					if(entity is AdventurePlayer && AdventureGameState.Instance.Player.Item != null && AdventureGameState.Instance.Player.Room == HotelClerk.Instance.Room && AdventureGameState.Instance.Player.Item is BeachTowel)
					{
						HotelClerk.Instance.SayText("Please do not remove\ntowels from the hotel!", 3);
						return false;
					}
					return true;
				}
			};
			AddDoorToInterior(
				GetRoom("MainStreet2"),
				new Door("DoorHotel"),
				PixGame.PixelScale * 40, 0,
				GetRoom("HotelLobby"),
				HotelDoor);
			// Once the intro is done the hotel door is propped open with a doorstop.
			if (PixSaveState.HasKey("Intro"))
			{
				HotelDoor.PropOpen(new Doorstop());
			}

			AddRoom("LostAndFound", new LostAndFound("HotelRooms", 0, 0));
			AddDoorToFlipside(
				GetRoom("HotelLobby"),
				new Door(),
				PixGame.PixelScale * 111, 0,
				GetRoom("LostAndFound"),
				new Door(),
				"OpenDoor");

			AddRoom("HotelHallway1", new HotelHallway("Hotel", 0, 1));
			AddRoom("HotelHallway2", new HotelHallway("Hotel", 0, 2));

			AddRoom("HotelRooms1", new HotelRooms1("HotelRooms", 0, 1));
			hotelRoomDoor = new NumberedDoor("DoorNo1");
			AddDoorToFlipside(
				GetRoom("HotelHallway1"),
				hotelRoomDoor,
				PixGame.PixelScale * 8, 0,
				GetRoom("HotelRooms1"),
				new Door()
				{ 
					ForceStartMoveX = GetRoom("HotelRooms1").StartX + PixGame.PixelScale * 48
				},
				"OpenDoor");
			var doorNo2 = new NumberedDoor("DoorNo2");
			// Door 2 stays locked until act three is in the save state.
			doorNo2.Locked = !PixSaveState.HasKey("ActThree");
			AddDoorToFlipside(
				GetRoom("HotelHallway1"),
				doorNo2,
				PixGame.PixelScale * 111, 0,
				GetRoom("HotelRooms1"),
				new Door()
				{
					ForceEndMoveX = GetRoom("HotelRooms1").StartX + PixGame.PixelScale * 29
				},
				"OpenDoor");

			AddRoom("HotelRooms2", new HotelRooms2("HotelRooms", 0, 2));
			hotelRoomDoor = new NumberedDoor("DoorNo3");
			((NumberedDoor)hotelRoomDoor).Locked = true;
			AddDoorToFlipside(
				GetRoom("HotelHallway2"),
				hotelRoomDoor,
				PixGame.PixelScale * 8, 0,
				GetRoom("HotelRooms2"),
				new Door()
				{
					OpenAction = (entity) =>
					{
						// Leaving hotel room 2 by this door is refused when the clerk's
						// CheckSafety fails.
						if(entity is AdventurePlayer && !HotelClerk.Instance.CheckSafety())
						{
							AdventureGameState.Instance.Player.SayText("Too late.\nThe clerk will see me\ncome out this door!", 3);
							return false;
						}
						return true;
					}
				},
				"Ladder");
			// The linen closet starts locked; it is set up with the save-state name
			// "LinenClosetDoor" and the key "Key".
			var linenDoor = new LockableDoor
			{
				Locked = true,
				SaveStateName = "LinenClosetDoor",
				Key = "Key"
			};
			AddDoorToFlipside(
				GetRoom("HotelHallway2"),
				linenDoor,
				PixGame.PixelScale * 111, 0,
				GetRoom("HotelRooms2"),
				new Door()
				{
					ForceEndMoveX = GetRoom("HotelRooms2").StartX + PixGame.PixelScale * 36
				},
				"OpenDoor");

			var lobby = GetRoom("HotelLobby");
			var stairsUp = new Door("StairsUp")
			{
				ActionString = "Climb Stairs"
			};
			AddDoor(lobby,
				stairsUp,
				PixGame.PixelScale * 65, 0,
				GetRoom("HotelHallway1"),
				new Door("StairsDown")
				{
					ActionString = "Descend Stairs"
				},
				PixGame.PixelScale * 52, 0, "Ladder", "Ladder");

			var hallway1 = GetRoom("HotelHallway1");
			var stairsUp2= new Door("StairsUp")
			{
				ActionString = "Climb Stairs"
			};
			AddDoor(hallway1,
				stairsUp2,
				PixGame.PixelScale * 65, 0,
				GetRoom("HotelHallway2"),
				new Door("StairsDown")
				{
					ActionString = "Descend Stairs"
				},
				PixGame.PixelScale * 52, 0, "Ladder", "Ladder");


			// Outside windows on the upper street levels lead into the hotel rooms; the matching
			// side window sits 7 scaled pixels inside the right edge of the room.
			AddDoor(
				GetRoom("MainStreet2-2"),
				new OutsideWindow(),
				PixGame.PixelScale * 15, PixGame.PixelScale * -3,
				GetRoom("HotelRooms1"),
				new SideWindow("WindowSideRight")
				{
					ForceStartMoveX = GetRoom("HotelRooms1").StartX + PixGame.PixelScale * 48
				},
				Room.RoomWidth - PixGame.PixelScale * 7, -PixGame.PixelScale * 5, "Ladder", "Ladder");

			AddDoorToInterior(
				GetRoom("MainStreet2-2"),
				new Door(),
				PixGame.PixelScale * 35, 0,
				GetRoom("HotelHallway1"),
				new Door("InteriorDoor"));

			AddDoor(
				GetRoom("MainStreet2-3"),
				new OutsideWindow(),
				PixGame.PixelScale * 15, PixGame.PixelScale * -3,
				GetRoom("HotelRooms2"),
				new SideWindow("WindowSideRight")
				{
					ForceStartMoveX = GetRoom("HotelRooms2").StartX + PixGame.PixelScale * 38
				},
				Room.RoomWidth - PixGame.PixelScale * 7, -PixGame.PixelScale * 5, "Ladder", "Ladder");

			AddDoorToInterior(
				GetRoom("MainStreet2-3"),
				new Door(),
				PixGame.PixelScale * 35, 0,
				GetRoom("HotelHallway2"),
				new Door("InteriorDoor"));

			// Leaderboards are set up only when the store provides an interface.
			if (AppStore.LeaderboardInterface != null)
			{
				AppStore.LeaderboardInterface.Initialize();
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// The note particles are updated here by hand.
			NoteParticleSystem.Update(secondsElapsed);

			if (InCredits)
			{
				// Clicking Continue during credits sets the game state to "InGame" again;
				// ClearPressed drops the click so it is not handled again.
				if (PixGame.InputManager.WasClicked("Continue"))
				{
					PixGame.Instance.SetGameState("InGame");
					PixGame.InputManager.ClearPressed();
				}
			}
    
  }

		public override void DrawImages()
		{
			base.DrawImages();
			// The note particles are drawn after the base images.
			NoteParticleSystem.Draw();
		}
	}
}
