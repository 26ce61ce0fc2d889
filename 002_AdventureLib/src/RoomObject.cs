using System;
using System.Linq;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace AdventureLib
{
	/// <summary>
	/// Base for anything placed in a room: its sound fades with distance and it is tinted by the
	/// room light.
	/// </summary>
	public class RoomObject : PixEntity
	{
		public virtual Room Room { get; set; }

		public virtual string Name { get; set; }

		/// <summary>
		/// The player of the game that is running.
		/// </summary>
		protected AdventurePlayer Player { get { return AdventureGameState.Instance.Player; } }

		private string shortName;
		public virtual string ShortName { get { return this.shortName ?? this.Name; } set { this.shortName = value; } }

		public virtual float RoomXCenter { get { return MidX; } }

		/// <summary>
		/// The rate that the volume of this entity decreases with distance. 
		/// </summary>

		public float VolumeDecayFactor { get; set; }

		/// <summary>
		/// Whether this object should be lit by the room lighting. 
		/// </summary>

		public bool IsLit { get; set; }

		/// <summary>
		/// If true, just draw the image centered. 
		/// </summary>
		public bool SimpleDraw { get; set; }

		/// <summary>
		/// Return the volume for this entity based on its distance to the current player. 
		/// </summary>

		public virtual float Volume
		{
			get
			{
				// Objects outside the current room's zone are silent.
				if ( this.Room == null || this.Room.Zone != AdventureGameState.Instance.CurrentRoom.Zone )
					return 0;

				if ( this.Scene == null )
					return 0;

				float distance = 0;
				if ( AdventureGameState.Instance.CameraFocusEntity == null )
				{
					// With no focus entity, distance is measured from the middle of the screen.
					distance = GetDistance( this.Scene.CameraX + PixGame.Instance.ScreenWidth/2, this.Scene.CameraY + PixGame.Instance.ScreenHeight/2 );
				}
				else
				{
					distance = GetDistance( AdventureGameState.Instance.CameraFocusEntity );
				}

				// Volume is capped at 1 and falls off as one over distance. For example, with a
				// decay factor of 30 and a pixel scale of 2, it stays full up to 60 units away and
				// is half at 120. A distance of zero gives infinity, which the cap turns into 1.
				// The result is then scaled by the game fade level.
				return Math.Min( 1.0f, PixGame.PixelScale * this.VolumeDecayFactor / distance ) * AdventureGameState.Instance.FadeLevel;
			}
		}

		public RoomObject()
		{
			this.VolumeDecayFactor = 30;
			this.IsLit = true;
		}

		public void InitializeFromSimpleImage( string textureName )
		{
			this.Image = PixGame.Instance.GetImage(textureName);
		}

		/// <summary>
		/// A function called when a room object is added to a room. 
		/// </summary>

		public virtual void AddedToRoom()
		{
		}

		/// <summary>
		/// A function called when a room object is removed from a room. 
		/// </summary>

		public virtual void RemovedFromRoom()
		{
		}

		/// <summary>
		/// Play the named sound such that it has my volume. 
		/// </summary>

		public virtual void PlaySound( string sound )
		{
			PixGame.Instance.PlaySound( sound, this.Volume );
		}

		/// <summary>
		/// Overridden draw function - do not draw entities outside the viewable area. 
		/// </summary>

		public override void Draw()
		{
			if ( SimpleDraw )
			{
				base.Draw();
				return;
			}

			if ( this.Room == null || this.Room.Zone != AdventureGameState.Instance.CurrentRoom.Zone )
				return;

			// Skipped when off screen. X and Y are the top-left corner, checked against the camera
			// view.
			if ( X > Scene.CameraX + AdventureGame.Instance.ScreenWidth || BoundingBox.Right < Scene.CameraX || Y > Scene.CameraY + AdventureGame.Instance.ScreenHeight || BoundingBox.Bottom < Scene.CameraY )
				return;

			// The tint is applied only for this draw and then restored, so the light is not
			// multiplied into Color again each frame.
			PixColor old = this.Color;

			if ( IsLit && this.Room != null )
			{
				this.Color *= this.Room.LightColor;
			}

			base.Draw();

			this.Color = old;
		}
	}
}
