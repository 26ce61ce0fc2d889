using System;
using System.Linq;
using PixelEngine;

namespace AdventureLib
{	
	/// <summary>
	/// An actor is a generic entity class that can move around. 
	/// </summary>
	/// 
	
	public class MovingActor : Speaker
	{
		/// <summary>
		/// The running speed of this entity. 
		/// </summary>

		public float RunSpeed;

		/// <summary>
		/// The drag on the velocity of this actor. DX is multiplied by 1 - drag per frame to determine extra drag (on top of Drag)
		/// </summary>

		public float Drag { get; set; }

		/// <summary>
		/// Basically nasty copy past from drag to implement drag with physics. 
		/// </summary>

		private float previousDrag = 0;

		/// <summary>
		/// Movement limits forced on this entity on top of the room's own limits. 
		/// </summary>

		public float ForceStartMoveX = float.MinValue;
		/// <summary>
		/// Bounds for movement in room coordinates; the minimum and maximum values leave the room
		/// limits in charge.
		/// </summary>
		public float ForceEndMoveX = float.MaxValue;

		/// <summary>
		/// Move this amount continuously, and ignore typical run control. 
		/// </summary>
		public float ForceMove { get; set; }

		/// <summary>
		/// Does this entity need to obey object movement boundaries? 
		/// </summary>

		public bool ObeyObjectBounds { get; set; }

		/// <summary>
		/// Does this entity ignore start/end hard boundaries? 
		/// </summary>

		public bool IgnoreBounds { get; set; }

		/// <summary>
		/// If true, this entity can move.
		/// </summary>

		public bool CanMove { get; set; }

		/// <summary>
		/// The X location to go to. 
		/// </summary>

		public float DestinationX { get; private set; }

		/// <summary>
		/// True if this entity should automatically be moving towards DestinationX. 
		/// </summary>

		private bool moveToLocation = false;

		public bool Moving 
		{ 
			get 
			{
				return this.moveToLocation;
			} 
		}

		float fromX;

		/// <summary>
		/// Call this back once done moving to the desination. 
		/// </summary>

		Action arriveAction;

		public float StartMoveX
		{
			get
			{
				// Takes the tighter of the forced and room limits. Requires Room to be set.
				return Math.Max( ForceStartMoveX, Room.StartMoveX );
			}
		}

		public float EndMoveX
		{
			get
			{
				return Math.Min( ForceEndMoveX, Room.EndMoveX );
			}
		}


		public MovingActor()
		{
			RunSpeed = 300 * PixGame.PixelScale;

			Drag = 0.8f;

			DestinationX = 0;

			ForceMove = 0;
		}

		/// <summary>
		/// Clear the forced movement limits of this actor.
		/// </summary>

		public void ClearForceStart()
		{
			ForceStartMoveX = float.MinValue;
			ForceEndMoveX = float.MaxValue;
		}


		/// <summary>
		/// Tell this actor to move towards the given X location.
		/// </summary>

		public virtual void GoToX( float x )
		{
			GoToX( x, null );
		}

		/// <summary>
		/// Tell this actor to move towards the given X location.
		/// </summary>

		public virtual void GoToX( float x, Action arriveAction )
		{
			this.DestinationX = x;
			// Arrival is judged by the direction from this start point, so a destination equal to
			// the start is reached on the next update.
			this.fromX = MidX;
			this.moveToLocation = true;

			if ( this.DestinationX > this.MidX )
			{
				this.Animation.PlaySequence( "WalkRight" );
			}
			else
			{
				this.Animation.PlaySequence( "WalkLeft" );
			}

			this.arriveAction = arriveAction;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
		}

		public override void Update( float secondsElapsed )
		{
			base.Update( secondsElapsed );

			// Walk animation speed follows horizontal speed: 0.4 frames per pixel-scale unit of
			// speed, capped at 10.
			if ( ( this.Animation.CurrentSequence.Name == "WalkLeft" || this.Animation.CurrentSequence.Name == "WalkRight" ) )
				this.Animation.CurrentSequence.AnimationSpeed = Math.Min( (float)Math.Abs( this.DX ) / PixGame.PixelScale * 0.4f, 10 );

			// Containing room is read before movement. It is cancelled below if a bound is hit.
			Room newRoom = AdventureGameState.Instance.GetContainingRoom( this );

			float move = 0;

			if ( this.CanMove && AdventureGameState.Instance.CameraFocusEntity == this )
			{
				move = PixGame.InputManager.GetAxis( "MoveLeftRight" );
			}

			// Player input overrides both walking to a destination and forced move. The arrive
			// action is dropped without being called.
			if ( move != 0 )
			{
				this.moveToLocation = false;
				this.DestinationX = 0;
				this.ForceMove = 0;
			}
			else if ( this.ForceMove != 0 )
			{
				this.moveToLocation = false;

				move = this.ForceMove;
				// Forced move lasts one update; it must be set again each frame.
				this.ForceMove = 0;

				this.DestinationX = 0;
			}
			else
			{
				if ( moveToLocation )
				{

					if ( this.DestinationX > fromX )
					{
						if ( this.MidX >= DestinationX )
						{
							this.moveToLocation = false;
						}
						else
						{
							move = 1;
						}
					}
					else
					{
						if ( this.MidX <= DestinationX )
						{
							this.moveToLocation = false;
						}
						else
						{
							move = -1;
						}
					}

					if ( !moveToLocation )
					{
						if ( this.arriveAction != null )
							arriveAction();
					}
				}
			}

			float thrust = move * this.RunSpeed;
			// Drag is worked out from the speed before this update's thrust and is subtracted on
			// the next update. If it would flip the speed's direction, the speed is cut to zero
			// instead.
			float dragThisTime = this.DX * Drag * secondsElapsed * 15;

			if ( Math.Abs( previousDrag ) > Math.Abs( DX ) )
			{
				DX = 0;
			}
			else
			{
				DX -= previousDrag;
			}

			DX += thrust * secondsElapsed;
			previousDrag = dragThisTime;

			// Speeds under one pixel-scale unit snap to zero so the actor does not drift.
			if ( DX != 0 && Math.Abs( DX ) < PixGame.PixelScale )
			{
				DX = 0;
			}

			if ( DX != 0 && !IgnoreBounds )
			{
				// A side is a hard wall unless the limit reaches the room edge and that side has
				// an exit (or an object, when obeying object bounds).
				if ( !HasLeftExit() &&
					X < this.StartMoveX )
				{
					this.X = StartMoveX;
					Stop();
					newRoom = null;
				}

				if ( !HasRightExit() &&
					 X + this.Width > this.EndMoveX )
				{
					X = EndMoveX - this.Width;
					Stop();
					newRoom = null;
				}
			}

			if ( newRoom != null )
				Room = newRoom;
		}

		private bool HasLeftExit()
		{
			return StartMoveX <= Room.StartX && ( ObeyObjectBounds ? Room.HasObjectLeft( BoundingBox.Bottom ): Room.HasLeftExit );
		}

		private bool HasRightExit()
		{
			return ( EndMoveX >= Room.EndX && (ObeyObjectBounds ? Room.HasObjectRight( BoundingBox.Bottom ): Room.HasRightExit));
		}

		public virtual void Stop()
		{
			moveToLocation = false;
			this.DX = 0;
			this.DestinationX = 0;
		}

		public void SwitchPose()
		{
			// Only toggles between two-frame poses: frame 0 and frame 1.
			if ( this.Animation.CurrentSequence.Frames.Length == 2 )
			{
				this.Animation.SetFrame( 1 - this.Animation.CurrentFrame );
			}
		}
	}
}
