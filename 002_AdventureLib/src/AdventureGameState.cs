/*
 * Runs the adventure screen: it builds the on-screen layout, keeps a registry of rooms grouped by
 * zone, links rooms with doors, switches the active room and moves the camera every frame. Start
 * pushes a fresh scene and adds the fade to it. Stop pops that scene and clears the rooms, zones
 * and particles, so rooms must be registered again before the next session. SetRoom changes which
 * rooms are in the scene only when the zone changes. Each Update follows the camera focus entity
 * into its room, moves the camera, steps the particles and shows the text stored by
 * SetActionContext. Door moves a moving actor onto its paired door and, for the player, makes that
 * door's room current.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AdventureLib
{
	public class AdventureGameState : PopupGameState
	{
		public AdventurePlayer Player { get; protected set; }

		public bool MoveCameraInstantly { get; set; }

		public RoomObject CameraFocusEntity { get; set; }

		public bool CenterCameraOnEntity { get; set; }

		/// <summary>
		/// Null before the first SetRoom and again after Stop, so the next SetRoom treats the room
		/// as the first one and adds its whole zone to the scene.
		/// </summary>
		private Room currentRoom;

		/// <summary>
		/// Looked up by name. AddRoom replaces an existing name entry, but it appends to the zone
		/// list every time, so re-adding a room lists it twice in its zone.
		/// </summary>
		private Dictionary<string, Room> rooms = new Dictionary<string, Room>();
		/// <summary>
		/// Each zone's rooms in insertion order. This decides which rooms are in the scene together
		/// and which room GetContainingRoom checks first.
		/// </summary>
		private Dictionary<string, List<Room>> zones = new Dictionary<string, List<Room>>();

		protected Dock baseDock;
		protected Dock mainDock;
		protected VerticalStack upperRightStack;
		protected TextTouchButton menuButton;
		private ScreenFade screenFade;
		protected Dock inputButtonDock;

		/// <summary>
		/// Both are set to 5% of screen height only when a title-safe area is needed, for example
		/// 36 pixels on a 720-pixel screen. Only TopLetterbox sizes a bar here; BottomLetterbox is
		/// recomputed in UpdateCamera on touch devices.
		/// </summary>
		public float TopLetterbox = 0;
		public float BottomLetterbox = 0;

		/// <summary>
		/// Holds the previous frame's BottomLetterbox. Any change forces the camera to snap instead
		/// of easing.
		/// </summary>
		private float lastBottomLetterbox;

		private string interactText;
		private string itemText;

		public PixelParticleSystem PixelParticleSystem { get; private set; }

		public float FadeLevel { get { return screenFade.CurrentValue; } }

		public ActionContextDisplay ActionContextDisplay { get; private set; }

		public PixPixelScene Scene { get; private set; }

		/// <summary>
		/// Set by the constructor, so it always refers to the most recently built state. Door reads
		/// it to reach the camera and the room switch.
		/// </summary>
		protected static AdventureGameState instance;

		public static AdventureGameState Instance { get { return instance; } }

		public AdventureGameState()
			: base(PixGame.Instance.GetImage("PopupOutlineNinePatch"))
		{
			// Rooms are 128 by 48 game pixels in screen pixels. At a pixel scale of 4 that is 512
			// by 192.
			Room.RoomWidth = 128 * PixGame.PixelScale;
			Room.RoomHeight = 48 * PixGame.PixelScale;

			InventoryItem.DepthOffset = 0f;

			DrawScene = true;
			UpdateWhenPaused = false;

			instance = this;

			PixelParticleSystem = new PixelParticleSystem(PixGame.PixelScale, 256);

			if (AppStore.NeedsTitleSafeArea)
			{
				TopLetterbox = BottomLetterbox = PixGame.Instance.ScreenHeight * 0.05f;
			}

			baseDock = new Dock();
			baseDock.HorizontalAlignment = EHorizontalAlignment.Center;
			baseDock.VerticalAlignment = EVerticalAlignment.Bottom;
			Element = baseDock;

			VerticalStack content = new VerticalStack();
			content.HorizontalAlignment = EHorizontalAlignment.Center;
			content.VerticalAlignment = EVerticalAlignment.Bottom;
			baseDock.Children.Add(content);

			//top letterbox
			if (TopLetterbox > 0)
			{
				UIElement topLetterbox = new UIElement();
				topLetterbox.HorizontalAlignment = EHorizontalAlignment.Center;
				topLetterbox.Height = TopLetterbox;
				topLetterbox.BackgroundColor = PixColor.Black;
				content.Children.Add(topLetterbox);
			}

			//main dock
			mainDock = new Dock();
			mainDock.VerticalAlignment = EVerticalAlignment.Bottom;
			mainDock.VerticalPadding = PixGame.PixelScale * 2;
			// Inset by the larger of the title-safe X margin and two game pixels.
			mainDock.HorizontalPadding = Math.Max(PixGame.Instance.TitleSafeArea.X, PixGame.PixelScale * 2);
			mainDock.HorizontalAlignment = EHorizontalAlignment.Center;
			content.Children.Add(mainDock);

			EActionContextDisplayType actionDisplayType;

			// Chooses the prompt style in order: a gamepad image for "Continue" wins, then the
			// desktop stores get keyboard, and everything else gets touch.
			if (PixGame.InputManager.GetInputImage("Continue") != null)
			{
				actionDisplayType = EActionContextDisplayType.GamePad;
			}
			else if (AppStore.StoreType == EAppStore.Windows || AppStore.StoreType == EAppStore.Mac || AppStore.StoreType == EAppStore.Linux)
			{
				actionDisplayType = EActionContextDisplayType.Keyboard;
			}
			else
			{
				actionDisplayType = EActionContextDisplayType.Touch;
			}

			ActionContextDisplay = new ActionContextDisplay(PixGame.Instance.DefaultFont, PixColor.Yellow, PixColor.White, actionDisplayType);
			mainDock.Children.Add(ActionContextDisplay);

			upperRightStack = new VerticalStack() { HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Stretch };

			mainDock.Children.Add(upperRightStack);

			//menu button
			if (PixGame.IsTouchOnly)
			{
				// The assignment inside the expression also stores the button in the field.
				upperRightStack.Children.Add(menuButton = new TextTouchButton("ShowPauseMenu", "Menu") { HorizontalAlignment = EHorizontalAlignment.Right });
			}

			//input buttons
			if (PixGame.IsTouchOnly)
			{
				float moveButtonWidth = PixGame.PixelScale * 16;
				float sc = ScalableUI.Scale;
				float topBottomPadding = sc * 5;
				float leftPadding = sc * 3;

				// Touch controls. The arrow buttons sit on the left, and a greedy right-aligned
				// stack pushes Interact and Item to the right edge. UpdateCamera reads this dock's
				// laid-out height as the bottom letterbox.
				inputButtonDock = new Dock()
				{
					BackgroundColor = PixColor.Black,
					HorizontalAlignment = EHorizontalAlignment.Center,
					VerticalAlignment = EVerticalAlignment.Top,
					Children = new List<UIElement>()
					{
						new HorizontalStack()
						{
							VerticalAlignment = EVerticalAlignment.Bottom,
							Children = new List<UIElement>()
							{
								//move buttons

								new ArrowTouchButton("Left")
								{
									Child = new ImageElement() { Image = PixGame.Instance.GetImage("ArrowLeft"), Scale = sc, HorizontalAlignment = EHorizontalAlignment.Left, VerticalAlignment = EVerticalAlignment.Middle, HorizontalPadding = leftPadding },
									VerticalAlignment = EVerticalAlignment.Bottom
								},
								new ArrowTouchButton("Right")
								{
									Child = new ImageElement() { Image = PixGame.Instance.GetImage("ArrowRight"), Scale = sc, HorizontalAlignment = EHorizontalAlignment.Left, VerticalAlignment = EVerticalAlignment.Middle, HorizontalPadding = leftPadding },
									VerticalAlignment = EVerticalAlignment.Bottom
								}
							}
						},
						new HorizontalStack()
						{
							VerticalAlignment = EVerticalAlignment.Bottom,
							HorizontalAlignment = EHorizontalAlignment.Right,
							Greedy = true,
							Children = new List<UIElement>()
							{
								//interact button
								new TextTouchButton("Interact")
								{
									VerticalAlignment = EVerticalAlignment.Bottom,
									TextVerticalPadding = topBottomPadding,
									TextHorizontalPadding = leftPadding
								},
								
								//item button
								new TextTouchButton("Item")
								{
									HorizontalPadding = leftPadding,
									VerticalAlignment = EVerticalAlignment.Bottom,
									TextVerticalPadding = topBottomPadding,
									TextHorizontalPadding = leftPadding
								}
							}
						}
					}
				};

				inputButtonDock.Visible = true;
				content.Children.Add(inputButtonDock);
			}

			// touch detect area
			var touchArea = new GameTouchArea()
			{
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalAlignment = EVerticalAlignment.Bottom
			};
			mainDock.Children.Add(touchArea);

			// bottom letterbox
			if (BottomLetterbox > 0)
			{
				UIElement bottomLetterbox = new UIElement();
				bottomLetterbox.HorizontalAlignment = EHorizontalAlignment.Center;
				bottomLetterbox.VerticalAlignment = EVerticalAlignment.Top;
				bottomLetterbox.Height = TopLetterbox;
				bottomLetterbox.BackgroundColor = PixColor.Black;
				content.Children.Add(bottomLetterbox);
			}

			// for active pause interrupt
			var touchButton = new TouchButton("Interrupt")
			{
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalAlignment = EVerticalAlignment.Bottom
			};
			mainDock.Children.Add(touchButton);

			// fade effect
			screenFade = new ScreenFade(PixColor.Black, 0.01f);
			screenFade.FadeIn(0);
		}

		public override void Start()
		{
			base.Start();
			// Clears any popups left from an earlier session before the new scene is pushed.
			CloseAllPopups();

			// add scene
			Scene = new PixPixelScene();
			PixGame.Instance.PushScene(Scene);

			// add fade
			Scene.AddObject(screenFade, true);
		}

		public override void Stop()
		{
			base.Stop();

			// The room is stopped while the scene is still pushed. The maps are then cleared so
			// stale rooms from this session can't be found by name or zone later.
			if (CurrentRoom != null)
			{
				CurrentRoom.Stop();
			}

			PixGame.Instance.PopScene();
			Scene.RemoveAllObjects();
			Scene = null;

			rooms.Clear();
			zones.Clear();

			PixelParticleSystem.Clear();

			currentRoom = null;
		}

		public void FadeIn()
		{
			// One second is the default length.
			FadeIn(1f);
		}

		public void FadeIn(float seconds)
		{
			screenFade.FadeIn(seconds);
		}

		public void FadeOut(float seconds)
		{
			FadeOut(seconds, PixColor.Black);
		}

		public void FadeOut(float seconds, PixColor fadeColor)
		{
			// The colour remains set for later fades, because FadeIn does not reset it.
			screenFade.FadeColor = fadeColor;
			screenFade.FadeOut(seconds);
		}

		protected void AddRoom(string name, Room room)
		{
			rooms[name] = room;
			if (!zones.ContainsKey(room.Zone))
			{
				zones[room.Zone] = new List<Room>();
			}
			zones[room.Zone].Add(room);
		}

		public Room GetRoom(string name)
		{
			// Uses the dictionary indexer, so an unknown name throws KeyNotFoundException;
			// SetRoom(string) throws the same way.
			return rooms[name];
		}

		protected void AddSideDoor(SideDoor door, Room leftRoom, Room rightRoom)
		{
			AddSideDoor(door, leftRoom, rightRoom, 0, 0);
		}

		protected void AddSideDoor(SideDoor door, Room leftRoom, Room rightRoom, float xOffset, float yOffset)
		{
			// Puts the door's right edge one game pixel past the left room's end, shifted by
			// xOffset, with its bottom on FloorFront. Example: EndX 512, width 16, scale 4 gives X
			// = 500. Only the left room holds the door as an object; the right room just registers
			// it as its left exit.
			door.X = leftRoom.EndX - door.Width + PixGame.PixelScale + xOffset;
			door.Y = leftRoom.FloorFront + yOffset - door.Height;
			leftRoom.AddRightExit(door);
			leftRoom.AddObject(door);

			rightRoom.AddLeftExit(door);
		}

		protected void AddDoorToInterior(Room outsideRoom, Door outsideDoor, float xOffset, float yOffset, Room insideRoom, Door insideDoor)
		{
			// The outside door stands on FloorBack plus yOffset. Its DoorEntityYOffset drops an
			// arriving actor down to FloorMid. The inside door sits at the room start on
			// FloorFront and places arrivals one game pixel up and two right.
			outsideDoor.InstantTransport = true;
			outsideDoor.X = outsideRoom.StartX + xOffset;
			outsideDoor.DoorEntityYOffset = outsideRoom.FloorMid - outsideRoom.FloorBack - yOffset;
			outsideRoom.AddObject(outsideDoor, outsideRoom.FloorBack + yOffset);

			insideDoor.InstantTransport = true;
			insideDoor.Depth = 0.2f;
			insideDoor.X = insideRoom.StartX; 
			insideDoor.DoorEntityYOffset = PixGame.PixelScale * -1;
			insideDoor.DoorEntityXOffset = PixGame.PixelScale * 2;

			// Actors in the inside room start moving two game pixels past its left edge.
			insideRoom.StartMoveX = insideRoom.StartX + PixGame.PixelScale * 2;

			insideRoom.AddObject(insideDoor, insideRoom.FloorFront);
			outsideDoor.OtherDoor = insideDoor;
			insideDoor.OtherDoor = outsideDoor;
		}

		protected void AddDoorToInteriorRight(Room outsideRoom, Door outsideDoor, float xOffset, float yOffset, Room insideRoom, Door insideDoor)
		{
			outsideDoor.InstantTransport = true;
			outsideDoor.X = outsideRoom.StartX + xOffset;
			outsideDoor.DoorEntityYOffset = outsideRoom.FloorMid - outsideRoom.FloorBack - yOffset;
			outsideRoom.AddObject(outsideDoor, outsideRoom.FloorBack + yOffset);

			insideDoor.InstantTransport = true;
			insideDoor.Depth = 0.7f;
			// This matches AddDoorToInterior, except the inside door sits flush with the room's
			// right end and arrivals land four game pixels to its left. StartMoveX is still
			// measured from the left edge.
			insideDoor.X = insideRoom.EndX - insideDoor.Width;
			insideDoor.DoorEntityYOffset = PixGame.PixelScale * -1;
			insideDoor.DoorEntityXOffset = - PixGame.PixelScale * 4;

			insideRoom.StartMoveX = insideRoom.StartX + PixGame.PixelScale * 2;

			insideRoom.AddObject(insideDoor, insideRoom.FloorFront);
			outsideDoor.OtherDoor = insideDoor;
			insideDoor.OtherDoor = outsideDoor;
		}

		protected void AddDoor(Room room1, Door door1, float room1XOffset, float room1YOffset, Room room2, Door door2, float room2XOffset, float room2YOffset, string sound, string sound2)
		{
			// Doors jump instantly only between zones; within a zone they keep InstantTransport
			// false.
			bool transition = room1.Zone != room2.Zone;

			door1.DoorSound = sound;
			door1.InstantTransport = transition;
			// FloorMid - FloorBack - yOffset cancels the door's raised placement, so an actor
			// arriving here stands on the floor's middle line.
			door1.DoorEntityYOffset = room1.FloorMid - room1.FloorBack - room1YOffset;
			door1.X = room1.StartX + room1XOffset;
			room1.AddObject(door1, room1.FloorBack + room1YOffset);

			door2.DoorSound = sound2;
			door2.InstantTransport = transition;
			door2.DoorEntityYOffset = room2.FloorMid - room2.FloorBack - room2YOffset;
			door2.X = room2.StartX + room2XOffset;
			room2.AddObject(door2, room2.FloorBack + room2YOffset);
			
			// The pairing goes both ways, so each door sends actors to the other.
			door1.OtherDoor = door2;
			door2.OtherDoor = door1;
		}

		protected void AddDoorToFlipside(Room room1, Door door1, float xOffset, float yOffset, Room room2, Door door2, string sound)
		{
			// Mirrors the X position for room2 using door2's width. Example: RoomWidth 512,
			// xOffset 100, width 32 gives 380. Both doors use the same yOffset and sound.
			AddDoor(room1, door1, xOffset, yOffset, room2, door2, Room.RoomWidth - xOffset - door2.Width, yOffset, sound, sound);
		}

		public Room GetContainingRoom(RoomObject entity)
		{
			if (entity.Room == null)
				return null;
			// Tests the entity's horizontal centre and vertical middle. An entity with no room
			// gives null.
			return GetContainingRoom(entity.Room.Zone, entity.RoomXCenter, entity.MidY);
		}

		public Room GetContainingRoom(string zone, float x, float y)
		{
			// Throws if the zone was never added. The first matching room in insertion order wins.
			// The ranges are half-open, so a point on a shared edge belongs to the room that
			// starts there.
			foreach (var room in zones[zone])
			{
				if (x >= room.StartX && x < room.EndX && y >= room.StartY && y < room.EndY)
				{
					return room;
				}
			}
			return null;
		}

		public IEnumerable<Room> AllRooms
		{
			get { return rooms.Values; }
		}

		public IEnumerable<List<Room>> Zones
		{
			get { return zones.Values; }
		}

		public List<Room> GetZone(string zone)
		{
			return zones[zone];
		}

		public Room CurrentRoom
		{
			get
			{
				return currentRoom;
			}
		}

		public void SetRoom(string roomName)
		{
			SetRoom(GetRoom(roomName));
		}

		/// <summary>
		/// Needs Scene, so it only works between Start and Stop. A null room or the current room is
		/// ignored, which keeps the per-frame call from Update cheap.
		/// </summary>
		public void SetRoom(Room room)
		{
			if (room == null)
				return;

			if (currentRoom == room)
				return;

			var oldRoom = currentRoom;
			currentRoom = room;
			// On a zone change, particles are cleared, the old zone's rooms leave the scene and
			// the new zone's rooms are added. A move within the same zone leaves scene membership
			// alone.
			if (oldRoom == null || room.Zone != oldRoom.Zone)
			{
				if (oldRoom != null)
				{
					PixelParticleSystem.Clear();
					foreach (var old in zones[oldRoom.Zone])
					{
						var r = old;
						Scene.RemoveObject(r);
					}
				}

				foreach (var zoneRoom in zones[room.Zone])
				{
					var r = zoneRoom;
					Scene.AddObject(r, true);
				}
			}

			// The old room stops before the new one starts.
			if (oldRoom != null)
			{
				oldRoom.Stop();
			}
			currentRoom.Start();

			PixGame.Instance.BackgroundColor = currentRoom.BackgroundColor;
		}

		public void SetActionContext(string interactText, string itemText)
		{
			// Only stored here; Update passes these to ActionContextDisplay every frame.
			this.interactText = interactText;
			this.itemText = itemText;
		}

		public virtual void TextWasSaid(Speaker speaker, string text)
		{
		}

		/// <summary>
		/// Trial gate: outside the trial it lets the action go on; in the trial the player is shown
		/// the message with a purchase button, and the action is refused.
		/// </summary>
		public bool ShowUpsell(PixEntity entity, string message)
		{
			if (!PixGame.Instance.IsTrialMode)
				return true;

			// Only the player gets the popup, and the game is paused while it is shown. Other
			// entities are refused silently, and every trial-mode call returns false.
			if (entity == Player)
			{
				PixGame.Instance.PauseGame();
				ShowPopup(message,
					new DialogInput[] { new DialogInput() { Text = "Continue", ButtonName = "ContinueOrBack", CloseOnInput = true, Action = PixGame.Instance.ResumeGame },
						new DialogInput() { Text = "Purchase", ButtonName = "PurchaseGame", CloseOnInput = true, Action = PurchaseFromUpsell } });
			}
			return false;
		}

		void PurchaseFromUpsell()
		{
			// Resumes first so the game is no longer paused when the purchase starts.
			PixGame.Instance.ResumeGame();
			PixGame.Instance.PurchaseGame();
		}

		/// <summary>
		/// The popup a game shows when its credits are interrupted: close, or open the pause menu.
		/// </summary>
		public void ShowCreditInterrupt()
		{
			// Close resumes the game. Main Menu opens the pause menu without resuming here.
			PixGame.Instance.PauseGame();
			
			string text="Thanks for playing!\n\nIf you haven't already, be sure\nto check out our other games!";
			ShowPopup(text,
			new DialogInput[]{
				new DialogInput(){Text="Close",ButtonName="ContinueOrBack",Action=PixGame.Instance.ResumeGame,CloseOnInput=true},
				new DialogInput(){Text="Main Menu",ButtonName="VisitWebsite",CloseOnInput=true,Action=AdventureGame.Instance.ShowPauseMenu}});
		}

		/// <summary>
		/// The popup a game shows when its credits end: its one button opens the pause menu.
		/// </summary>
		public void ShowGameOver()
		{
			string text="Thanks for playing!\n\nIf you haven't already, be sure\nto check out our other games!";
			// Doesn't pause. CloseOnInput is false, so the popup stays up while the pause menu
			// opens.
			ShowPopup(text,
			new DialogInput[]{
				new DialogInput(){Text="Main Menu",ButtonName="ContinueOrBack",CloseOnInput=false,Action=AdventureGame.Instance.ShowPauseMenu}});
		}

		public void UpdateCamera()
		{
			if (PixGame.IsTouchOnly)
			{
				// On touch devices the bottom letterbox tracks the visible input dock's height and
				// is 0 when the dock is hidden.
				BottomLetterbox = inputButtonDock != null && inputButtonDock.Visible ? inputButtonDock.ContentLayout.Height : 0;
			}

			if (lastBottomLetterbox != BottomLetterbox)
			{
				MoveCameraInstantly = true;
			}
			lastBottomLetterbox = BottomLetterbox;

			// A snap also re-resolves the focus entity's room from its position, so a teleport
			// lands the camera in the right room.
			if (MoveCameraInstantly && CameraFocusEntity != null)
			{
				CameraFocusEntity.Room = GetContainingRoom(CameraFocusEntity);
			}

			if ((CameraFocusEntity != null && CameraFocusEntity.Room != null) || CenterCameraOnEntity)
			{
				float camX, camY;

				if (CenterCameraOnEntity)
				{
					camX = CameraFocusEntity.MidX - PixGame.Instance.ScreenWidth / 2;
					camY = CameraFocusEntity.MidY - PixGame.Instance.ScreenHeight / 2;
				}
				else
				{
					camX = CameraFocusEntity.MidX - PixGame.Instance.ScreenWidth / 2;
					// Places the room's FloorMid at the screen height minus the bottom letterbox
					// and FloorMidOffset, then adds CameraYOffset. Example: screen 720, letterbox
					// 0, offset 0, FloorMid 300 gives camY = -420.
					camY = CameraFocusEntity.Room.FloorMid - (PixGame.Instance.ScreenHeight - BottomLetterbox - CameraFocusEntity.Room.FloorMidOffset) + CameraFocusEntity.Room.CameraYOffset;

					// A room narrower than the screen is centred. A wider room lets the camera
					// pass its edges by at most 10 game pixels. Example: scale 4, EndX 1000,
					// screen 800 gives camX at most 240.
					if (CameraFocusEntity.Room.Width < PixGame.Instance.ScreenWidth)
					{
						camX = CameraFocusEntity.Room.StartX + CameraFocusEntity.Room.Width / 2f - PixGame.Instance.ScreenWidth / 2;
					}
					else
					{
						float dist = PixGame.PixelScale * 10;

						if (camX + PixGame.Instance.ScreenWidth > CameraFocusEntity.Room.EndX + dist)
						{
							camX = CameraFocusEntity.Room.EndX + dist - PixGame.Instance.ScreenWidth;
						}
						else if (camX < CameraFocusEntity.Room.StartX - dist)
						{
							camX = CameraFocusEntity.Room.StartX - dist;
						}
					}
				}

				if (MoveCameraInstantly)
				{
					MoveCameraInstantly = false;
					Scene.CameraX = camX;
					Scene.CameraY = camY;
				}
				else
				{
					// Each frame eases 5% of the gap horizontally and 10% vertically, regardless
					// of elapsed time. It snaps once within one pixel so the approach ends.
					if (Math.Abs(Scene.CameraX - camX) < 1)
					{
						Scene.CameraX = camX;
					}
					else
					{
						Scene.CameraX = PixUtil.Lerp(Scene.CameraX, camX, 0.05f);
					}

					if (Math.Abs(Scene.CameraY - camY) < 1)
					{
						Scene.CameraY = camY;
					}
					else
					{
						Scene.CameraY = PixUtil.Lerp(Scene.CameraY, camY, 0.1f);
					}
				}
			}
		}

		public void CenterCameraOnRoom()
		{
			// Ignores the focus entity and centres on the current room horizontally, using the
			// same vertical formula as UpdateCamera.
			Scene.CameraX = (CurrentRoom.EndX + CurrentRoom.StartX) / 2f - PixGame.Instance.ScreenWidth / 2;
			Scene.CameraY = CurrentRoom.FloorMid - (PixGame.Instance.ScreenHeight - BottomLetterbox - CurrentRoom.FloorMidOffset) + CurrentRoom.CameraYOffset;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (PixGame.InputManager.WasClicked("ShowPauseMenu"))
			{
				PixGame.Instance.PlaySound("MenuSelect");
				AdventureGame.Instance.ShowPauseMenu();
			}

			if (CameraFocusEntity != null)
			{
				// Follows the focus entity across rooms. SetRoom ignores a null or unchanged room.
				SetRoom(CameraFocusEntity.Room);
			}

			if (CurrentRoom != null && CameraFocusEntity != null)
			{
				PixGame.Instance.BackgroundColor = CurrentRoom.BackgroundColor;
			}
			UpdateCamera();

			PixelParticleSystem.Update(secondsElapsed);

			// Pushes the latest SetActionContext text every frame.
			ActionContextDisplay.SetText(interactText, itemText);
		}

		public override void DrawImages()
		{
			base.DrawImages();
			PixelParticleSystem.Draw();
		}
	}

	public class ArrowTouchButton : TouchButton
	{
		/// <summary>
		/// Drawn at 0.8 alpha while idle and full alpha while pressed; the layout is refreshed
		/// after each change.
		/// </summary>
		public ArrowTouchButton(string name) : base(name)
		{
			Alpha = 0.8f;
		}

		protected override void PressedChanged()
		{
			base.PressedChanged();
			Alpha = Pressed ? 1f : 0.8f;
			UpdateContentLayout();
		}
	}

	public class Door : InteractableEntity
	{
		/// <summary>
		/// The destination for Transport. Without it the door does nothing but the base
		/// interaction.
		/// </summary>
		public Door OtherDoor { get; set; }

		/// <summary>
		/// When set, a false result cancels the open before any transport.
		/// </summary>
		public Func<PixEntity, bool> OpenAction { get; set; }

		/// <summary>
		/// Don't slide onto the next room, just jump there.
		/// </summary>
		public bool InstantTransport { get; set; }

		public string DoorSound { get; set; }

		/// <summary>
		/// This offset will be added onto the Y position of this door when
		/// other actors transport to it.
		/// </summary>
		public float DoorEntityYOffset { get; set; }

		/// <summary>
		/// This offset will be added onto the X position of this door when
		/// other actors transport to it.
		/// </summary>
		public float DoorEntityXOffset { get; set; }

		/// <summary>
		/// Defaults to float.MinValue and float.MaxValue. Transport copies both onto an arriving
		/// actor.
		/// </summary>
		public float ForceStartMoveX { get; set; }

		public float ForceEndMoveX { get; set; }

		public Door() : this("Door")
		{
		}

		public Door(string doorImage)
		{
			Image = PixGame.Instance.GetImage(doorImage);
			ActionString = "Open Door";
			DoorSound = "OpenDoor";
			CollisionPriority = 0.4f;
			Depth = 0.9f;
			ForceStartMoveX = float.MinValue;
			ForceEndMoveX = float.MaxValue;
		}

		public virtual Room GetOtherRoom(Room fromRoom)
		{
			// fromRoom is unused here; the result is the paired door's room.
			if (OtherDoor == null)
				return null;
			return OtherDoor.Room;
		}

		public override void Interact(RoomObject entity)
		{
			base.Interact(entity);

			if (OpenAction != null && !OpenAction(entity))
			{
				return;
			}

			// Transport only succeeds when OtherDoor is set, so OtherDoor.Volume is safe below.
			// The sound plays at the louder of the two doors.
			float volume = Volume;

			if (entity is MovingActor && Transport(entity as MovingActor))
			{
				if (entity is MovingActor)
				{
					(entity as MovingActor).Stop();
				}

				// An instant jump by the camera's focus entity snaps the camera now instead of
				// easing across the rooms.
				if (InstantTransport && entity == AdventureGameState.Instance.CameraFocusEntity)
				{
					AdventureGameState.Instance.MoveCameraInstantly = true;
					AdventureGameState.Instance.UpdateCamera();
				}

				if (DoorSound != null)
				{
					PixGame.Instance.PlaySound(DoorSound, Math.Max(volume, OtherDoor.Volume));
				}
			}
		}

		protected virtual bool Transport(MovingActor entity)
		{
			if (OtherDoor != null)
			{
				entity.Room = OtherDoor.Room;
				entity.X = OtherDoor.X + OtherDoor.DoorEntityXOffset;
				// Aligns the actor's bottom with the door's bottom, then applies the door's
				// offset. Example: door height 96, actor height 64 puts the actor at door Y + 32.
				entity.Y = OtherDoor.Y + (OtherDoor.Height - entity.Height) + OtherDoor.DoorEntityYOffset;

				entity.ForceStartMoveX = OtherDoor.ForceStartMoveX;
				entity.ForceEndMoveX = OtherDoor.ForceEndMoveX;

				// Only the player changes the current room; other actors just move into the other
				// door's room.
				if (entity is AdventurePlayer)
				{
					AdventureGameState.Instance.SetRoom(OtherDoor.Room);
				}

				return true;
			}
			return false;
		}
	}
}
