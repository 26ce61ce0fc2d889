using System;
using System.Linq;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace AdventureLib
{
	/// <summary>
	/// A speaker is a type of entity that is capable of saying things (i.e. the player, NPCs, but not things like a locket or a mask or whatever)
	/// </summary>

	public class Speaker : InteractableEntity
	{
		/// <summary>
		/// How long the text should display for. 
		/// </summary>
		private float textSeconds;

		/// <summary>
		/// How long the text has displayed for so far. 
		/// </summary>
		private float textSecondsSoFar;

		/// <summary>
		/// The action that gets played when the text is done. 
		/// </summary>

		private Action endAction;

		/// <summary>
		/// Does saying text cause the player to freeze? 
		/// </summary>

		private bool frozeSpeaker;

		/// <summary>
		/// True while the speaker is saying something. 
		/// </summary>

		public bool Speaking { get; private set; }

		/// <summary>
		/// The text bubble that displays this speakers text. 
		/// </summary>

		public TextBubble TextBubble { get; private set; }

		public float SpeechXOffset { get; set; }
		public float SpeechYOffset { get; set; }

		public Speaker()
		{
			this.TextBubble = new TextBubble();

			this.TextBubble.Text.Color = PixColor.White;

			this.Speaking = false;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			this.TextBubble.Text.SetScene( this.Scene );
		}

		/// <summary>
		/// Freeze this speaker while they're saying something. 
		/// </summary>

		public virtual void Freeze()
		{
		}

		/// <summary>
		/// Unfreeze a speaker after they're done saying something. 
		/// </summary>

		public virtual void Unfreeze()
		{
		}

		/// <summary>
		/// Say some text for default amount of time. 
		/// </summary>
		/// <param name="text"></param>

		public void SayText( string text )
		{
			// Shows about one second per 12 characters, with a minimum of 3 seconds. A
			// 60-character line gets 5 seconds.
			SayText( text, text == null ? 3 : Math.Max( 3, text.Length / 12f ), null );
		}

		/// <summary>
		/// Say Some specified text. 
		/// </summary>

		public void SayText( string text, float seconds )
		{
			SayText( text, seconds, null );
		}

		/// <summary>
		/// Say some text for the specified amount of time, then play an action. 
		/// </summary>

		public void SayText( string text, float seconds, Action endAction )
		{
			this.SayText( text, seconds, false, endAction );
		}


		/// <summary>
		/// Say some text for the required amount of time, and play an action when done. 
		/// </summary>

		public virtual void SayText( string text, float seconds, bool freezeSpeaker, Action endAction )
		{
			// Replaces whatever the speaker was saying. The earlier end action is dropped and
			// never called.
			this.endAction = endAction;
			this.TextBubble.SetText( text );
			this.frozeSpeaker = freezeSpeaker;

			if ( freezeSpeaker )
			{
				this.Freeze();
			}

			this.Speaking = true;
			this.textSeconds = seconds;
			this.textSecondsSoFar = 0;
		}

		public virtual bool CanSpeak()
		{
			// The player can always speak. Anyone else must be in the current zone and in the room
			// that contains the player's height at the speaker's X.
			if ( this is AdventurePlayer )
				return true;

			if ( AdventureGameState.Instance.CurrentRoom == null )
				return false;

			if ( this.Room == null || this.Room.Zone != AdventureGameState.Instance.CurrentRoom.Zone )
				return false;

			if ( AdventureGameState.Instance.GetContainingRoom( this.Room.Zone, this.MidX, AdventureGameState.Instance.Player.MidY ) != AdventureGameState.Instance.CurrentRoom )
				return false;

			return true;
		}

		/// <summary>
		/// Update the text on this speaker if needed, and stop saying things when needed. 
		/// </summary>
		/// <param name="secondsElapsed"></param>

		public override void Update( float secondsElapsed )
		{
			base.Update( secondsElapsed );

			if ( this.Speaking )
			{
				if ( this.Room != null )
				{
					// Stamps the room on every frame of speech, not just when speaking starts.
					this.Room.LastSpeechTime = DateTime.Now;
				}

				this.textSecondsSoFar += secondsElapsed;

				// Strictly greater, so a 0-second line still lasts one update.
				if ( this.textSecondsSoFar > this.textSeconds )
				{
					this.Speaking = false;
					string saidText = this.TextBubble.Text.Text;

					if ( this.frozeSpeaker )
					{
						this.Unfreeze();
					}

					// End action runs after unfreezing, so it may start new speech or freeze
					// again.
					if ( endAction != null )
						endAction();

					// Reports the line once, after it ends, even when the end action has started
					// a new one.
					AdventureGameState.Instance.TextWasSaid( this, saidText );
				}
			}
		}

		/// <summary>
		/// Draw any text. 
		/// </summary>

		public override void Draw()
		{
			base.Draw();

			// The line keeps timing even when it is not drawn because the speaker cannot currently
			// speak.
			if ( this.Speaking && this.CanSpeak() )
			{
				this.TextBubble.XCenter = this.MidX + this.SpeechXOffset;
				this.TextBubble.YBottom = this.Y - PixGame.PixelScale + SpeechYOffset;
				this.TextBubble.Draw();
			}
		}
	}
}
