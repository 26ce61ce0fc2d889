/*
 * Models one screen-sized room placed at a world position within a zone. It stores the backdrop,
 * floor levels, exits and room objects. Objects added through AddObject are kept in RoomObjects;
 * they enter the live scene right away when the current room shares this zone, and otherwise when
 * the room is added to the game. Exits to the sides depend on optional side doors, and
 * neighbouring rooms are found by asking the game state which room contains a point just outside
 * this room's edge. Start plays any queued player line once, and Stop clears firstStart.
 */
using System;
using System.Collections.Generic;
using PixelEngine;

namespace AdventureLib
{
	public class Room : PixObject
	{
		#region Constants

		/// <summary>
		/// Default size given to every new room. A backdrop image replaces it with the image's own
		/// size.
		/// </summary>
		public static int RoomWidth;

		public static int RoomHeight;

		/// <summary>
		/// Floor depths are measured upward from the room's bottom edge. For example, with
		/// PixelScale 4, floor 0 and Height 120, the front, mid and back floors are 112, 108 and
		/// 104.
		/// </summary>
		public int FloorFrontOffset = PixGame.PixelScale * 2;
		public int FloorMidOffset = PixGame.PixelScale * 3;
		public int FloorBackOffset = PixGame.PixelScale * 4;

		#endregion

		#region Properties

		string zone;
		public string Zone {
			get {
				return zone;
			}

			protected set {
				zone = value;
			}
		}

		float startX;
		public float StartX {
			get {
				return startX;
			}

			protected set {
				startX = value;
			}
		}

		float startY;
		public float StartY {
			get {
				return startY;
			}

			protected set {
				startY = value;
			}
		}

		float startMoveX;
		public virtual float StartMoveX {
			get {
				return startMoveX;
			}

			set {
				startMoveX = value;
			}
		}

		float endMoveX;
		public virtual float EndMoveX {
			get {
				return endMoveX;
			}

			set {
				endMoveX = value;
			}
		}

		float cameraYOffset;
		public float CameraYOffset {
			get {
				return cameraYOffset;
			}

			set {
				cameraYOffset = value;
			}
		}

		string playerSayText;
		public string PlayerSayText {
			get {
				return playerSayText;
			}

			set {
				playerSayText = value;
			}
		}

		List<Door> doors;
		public List<Door> Doors {
			get {
				return doors;
			}

			private set {
				doors = value;
			}
		}

		float floor;
		public float Floor {
			get {
				return floor;
			}

			protected set {
				floor = value;
			}
		}

		public float FloorFront {
			get {
				return floor + Height - FloorFrontOffset;
			}
		}

		public float FloorMid {
			get {
				return floor + Height - FloorMidOffset;
			}
		}

		public float FloorBack {
			get {
				return floor + Height - FloorBackOffset;
			}
		}

		PixColor backgroundColor;
		public virtual PixColor BackgroundColor {
			get {
				return backgroundColor;
			}

			set {
				backgroundColor = value;
			}
		}

		PixColor lightColor;
		public virtual PixColor LightColor {
			get {
				return lightColor;
			}

			set {
				lightColor = value;
			}
		}

		float width;
		public float Width {
			get {
				return width;
			}

			protected set {
				width = value;
			}
		}

		float height;
		public float Height {
			get {
				return height;
			}

			protected set {
				height = value;
			}
		}

		System.DateTime lastSpeechTime;
		public System.DateTime LastSpeechTime {
			get {
				return lastSpeechTime;
			}

			set {
				lastSpeechTime = value;
			}
		}

		public float SecondsSinceLastSpeech {
			get {
				// Uses the wall clock. With LastSpeechTime never set, its default value makes this
				// a very large number.
				return (float)(System.DateTime.Now - LastSpeechTime).TotalSeconds;
			}
		}

		SideDoor leftDoor;
		public virtual SideDoor LeftDoor {
			get {
				return leftDoor;
			}

			protected set {
				leftDoor = value;
			}
		}

		protected bool hasLeftExit = false;
		public virtual bool HasLeftExit {
			get {
				// The exit counts when it exists and the door is missing, open, or openable from
				// the right. HasObjectLeft is stricter and needs the door to be actually open.
				return hasLeftExit && (LeftDoor == null || LeftDoor.Open || LeftDoor.OpenableFromRight);
			}
		}

		SideDoor rightDoor;
		public virtual SideDoor RightDoor {
			get {
				return rightDoor;
			}

			protected set {
				rightDoor = value;
			}
		}

		protected bool hasRightExit = false;
		public virtual bool HasRightExit {
			get {
				return hasRightExit && (RightDoor == null || RightDoor.Open || RightDoor.OpenableFromLeft);
			}
		}

		public float EndX {
			get {
				return StartX + Width;
			}
		}

		public float EndY {
			get {
				return StartY + Height;
			}
		}

		#endregion

		protected bool firstStart = true;

		/// <summary>
		/// Stays null if SetScene receives a scene that is not a PixPixelScene.
		/// </summary>
		protected PixPixelScene scene;
		protected PixDrawable backdrop;

		protected List<RoomObject> RoomObjects = new List<RoomObject> ();

		public Room (string zone, float startX, float startY, string backdropName)
		{
			Zone = zone;
			Width = RoomWidth;
			Height = RoomHeight;

			StartX = startX;
			StartY = startY;
			// The floor base starts at the room's top edge. Floor levels add Height to it, so they
			// lie near the bottom.
			Floor = StartY;

			BackgroundColor = PixColor.Black;
			LightColor = PixColor.White;

			if (backdropName != null) {
				backdrop = new PixDrawable {
					Image = PixGame.Instance.GetImage (backdropName),
					X = StartX,
					Y = StartY,
					Scale = PixGame.PixelScale,
					Depth = 0.98f
				};

				// A backdrop's size replaces the static default before StartMoveX and EndMoveX are
				// derived below.
				Width = backdrop.Width;
				Height = backdrop.Height;
			}

			StartMoveX = StartX;
			EndMoveX = EndX;

			Doors = new List<Door> ();
		}

		public override void SetScene (PixScene scene)
		{
			this.scene = scene as PixPixelScene;

			if (backdrop != null) {
				backdrop.SetScene (scene);
			}
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();

			// Requires SetScene to have been called first, because objects are added to the stored
			// scene.
			foreach (RoomObject ro in RoomObjects) {
				scene.AddObject (ro);
			}
		}

		public override void RemovedFromGame ()
		{
			base.RemovedFromGame ();

			foreach (RoomObject ro in RoomObjects) {
				scene.RemoveObject (ro);
			}
		}

		public override void Draw ()
		{
			// Drawing is skipped when the room's rectangle lies entirely outside the camera view.
			if (StartX > scene.CameraX + AdventureGame.Instance.ScreenWidth || EndX < scene.CameraX || StartY > scene.CameraY + AdventureGame.Instance.ScreenHeight || EndY < scene.CameraY) {
				return;
			}


			if (backdrop != null) {
				// The backdrop is tinted with LightColor on every draw, so changing LightColor
				// takes effect on the next frame.
				backdrop.Color = LightColor;
				backdrop.Draw ();
			}
		}

		public void AddLeftExit ()
		{
			hasLeftExit = true;
		}

		public void AddLeftExit (SideDoor door)
		{
			AddLeftExit ();
			LeftDoor = door;
		}

		public void AddRightExit ()
		{
			hasRightExit = true;
		}

		public void AddRightExit (SideDoor door)
		{
			AddRightExit ();
			RightDoor = door;
		}

		public virtual bool HasObjectLeft ()
		{
			return HasObjectLeft (FloorMid);
		}

		public virtual bool HasObjectLeft (float y)
		{
			// The base version ignores y, so all floor heights give the same answer.
			return HasLeftExit && (LeftDoor == null || LeftDoor.Open);
		}

		public virtual bool HasObjectRight ()
		{
			return HasObjectRight (FloorMid);
		}

		public virtual bool HasObjectRight (float y)
		{
			return HasRightExit && (RightDoor == null || RightDoor.Open);
		}

		public Room GetRoomToLeft ()
		{
			// Probes one unit past the left edge and one unit above the bottom, so the lookup
			// lands inside the neighbouring room's area.
			return (AdventureGameState.Instance.GetContainingRoom (Zone, StartX - 1, EndY - 1));
		}

		public Room GetRoomToRight ()
		{
			return (AdventureGameState.Instance.GetContainingRoom (Zone, EndX + 1, EndY - 1));
		}

		public void AddObject (RoomObject roomObject, float xOffset, float bottomY)
		{
			roomObject.X = StartX + xOffset;
			AddObject (roomObject, bottomY);
		}

		public void AddObject (RoomObject roomObject, float bottomY)
		{
			// The object's bottom edge is placed on bottomY. For example, bottomY 108 with Height
			// 20 gives Y 88.
			roomObject.Y = bottomY - roomObject.Height;
			AddObject (roomObject);
		}

		public void AddObject (RoomObject roomObject)
		{
			roomObject.Room = this;
			AddObject (roomObject, true);

			if (roomObject is Door) {
				Doors.Add (roomObject as Door);
			}

			// Moving objects walk on the mid floor level.
			if (roomObject is MovingRoomObject) {
				(roomObject as MovingRoomObject).FloorLevel = FloorMid;
			}
		}

		public virtual void AddObject (RoomObject roomObject, bool addToScene)
		{
			roomObject.Room = this;

			if (addToScene) {
                RoomObjects.Add (roomObject);

                // The object goes straight into the live scene only when the current room is in
                // this zone. Otherwise it waits for AddedToGame.
                if (AdventureGameState.Instance.CurrentRoom != null && AdventureGameState.Instance.CurrentRoom.Zone == Zone) {
                    PixGame.Instance.Scene.AddObject (roomObject, false);
				}
			}

			roomObject.AddedToRoom ();
		}

		public void RemoveObject (RoomObject roomObject)
		{
			RemoveObject (roomObject, true);
		}

		public void RemoveObject (RoomObject roomObject, bool removeFromScene)
		{
			RoomObjects.Remove (roomObject);

			// The scene check allows removal before the room has any scene.
			if (scene != null && removeFromScene) {
				scene.RemoveObject (roomObject);
			}

			roomObject.RemovedFromRoom ();
		}

		public virtual void AddItemToContainer (InventoryItem item, ItemContainer container)
		{
			container.AddItem (item, true);
		}


		public override void Update (float secondsElapsed)
		{
		}

		public virtual void Start ()
		{
			// The queued line is spoken only if the player is in this room, and it is then cleared
			// so it plays once.
			if (AdventureGameState.Instance.Player.Room == this && PlayerSayText != null) {
				AdventureGameState.Instance.Player.SayText (PlayerSayText);
				PlayerSayText = null;
			}
		}

		public virtual void Stop ()
		{
			firstStart = false;
		}
	}
}
