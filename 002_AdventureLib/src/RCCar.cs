using PixelEngine;

namespace AdventureLib
{
	/// <summary>
	/// The remote controlled car while it is driven. Its item (CarAsItem) puts it in the scene; the
	/// player then stands holding the control, the walking keys drive the car and the camera follows
	/// it. Interact or Item stops it, and it turns back into its item where it stands.
	/// </summary>
	public class RCCar : MovingRoomObject
	{
		public InventoryItem CarAsItem { get; set; }

		public RCCar()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("RCCar"));
			Animation.AddSequence("DriveRight", new int[] { 0 });
			Animation.AddMirroredSequence("DriveLeft", "DriveRight");
			Name = "Remote Controlled Car";
			// It runs on the floor line it is put on.
			Gravity = 0;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			AdventureGameState.Instance.Player.Freeze();
			AdventureGameState.Instance.CameraFocusEntity = this;
		}

		public override void Update(float secondsElapsed)
		{
			float move = PixGame.InputManager.GetAxis("MoveLeftRight");
			DX = move * PixGame.PixelScale * 60;
			if (move < 0)
			{
				Animation.PlaySequence("DriveLeft");
			}
			else if (move > 0)
			{
				Animation.PlaySequence("DriveRight");
			}

			base.Update(secondsElapsed);

			AdventureGameState.Instance.SetActionContext("Stop Car", null);
			if (PixGame.InputManager.WasClicked("Interact") || PixGame.InputManager.WasClicked("Item"))
			{
				PixGame.InputManager.ClearPressed();
				Scene.RemoveObject(this);
				CarAsItem.Drop(X, Y, Room);
				AdventureGameState.Instance.CameraFocusEntity = AdventureGameState.Instance.Player;
				AdventureGameState.Instance.Player.Unfreeze();
			}
		}
	}
}
