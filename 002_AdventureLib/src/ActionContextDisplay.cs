/*
 * Shows an on-screen hint with up to two buttons, one for using the current item and one for
 * interacting, each prefixed by a key label, an input image or a touch label depending on the
 * display type. Callers pass new text to SetText, which shows each button only when its text is
 * non-empty and hides the whole panel when both are empty. When the panel becomes visible it
 * starts at zero alpha, skips drawing for two frames, and DrawContents then fades it in until
 * fully opaque.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace AdventureLib
{
	public class ActionContextDisplay : VerticalStack
	{
		HorizontalStack interactDisplay;
		HorizontalStack itemDisplay;

		TextBlock interactText;
		TextBlock itemText;

		BorderedTouchButton interactButton;
		BorderedTouchButton itemButton;

		bool desiredVisible;
		/// <summary>
		/// Alpha gained per second; at 5, a fade from 0 to 1 takes 0.2 seconds.
		/// </summary>
		float fadeSpeed;
		/// <summary>
		/// Counted down by DrawContents; while above zero, nothing is drawn and the fade does not
		/// advance.
		/// </summary>
		int supressFrames;

		public ActionContextDisplay( PixFont font, PixColor labelColor, PixColor textColor, EActionContextDisplayType displayType )
		{
			fadeSpeed = 5;
			supressFrames = 0;
			this.desiredVisible = this.Visible = false;
			this.Alpha = 0;

			// The item button is added to the stack before the interact button, so it comes first
			// in child order.
			itemDisplay = new HorizontalStack();
			switch ( displayType )
			{
				case EActionContextDisplayType.Keyboard:
					itemDisplay.Children.Add( new TextBlock() { Text = "[z] ", Font = font, TextColor = labelColor } );
					break;

				case EActionContextDisplayType.GamePad:
					itemDisplay.Children.Add( new ImageElement() { Image = PixGame.InputManager.GetInputImage( "Item" ), HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center, HorizontalPadding = 5 } );
					break;

				case EActionContextDisplayType.Touch:
					itemDisplay.Children.Add( new TextBlock() { Text = "[Item] ", Font = font, TextColor = labelColor } );
					break;
			}

			itemText = new TextBlock()
			{
				Font = font,
				TextColor = textColor,
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalAlignment = EVerticalAlignment.Center,
				HorizontalPadding = 5,
			};

			itemDisplay.Children.Add( itemText );

			itemDisplay.HorizontalPadding = TextTouchButton.DefaultTextHorizontalPadding;
			itemDisplay.VerticalPadding = TextTouchButton.DefaultTextVerticalPadding;

			itemButton = new BorderedTouchButton( "Item", itemDisplay );
			itemButton.Visible = false;
			this.Children.Add( itemButton );

			interactDisplay = new HorizontalStack();
			switch ( displayType )
			{
				case EActionContextDisplayType.Keyboard:
					interactDisplay.Children.Add( new TextBlock() { Text = "[x] ", Font = font, TextColor = labelColor } );
					break;

				case EActionContextDisplayType.GamePad:
					interactDisplay.Children.Add( new ImageElement() { Image = PixGame.InputManager.GetInputImage( "Interact" ), HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center, HorizontalPadding = 5 } );
					break;

				case EActionContextDisplayType.Touch:
					interactDisplay.Children.Add( new TextBlock() { Text = "[Interact] ", Font = font, TextColor = labelColor } );
					break;
			}

			interactText = new TextBlock()
			{
				Font = font,
				TextColor = textColor,
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalAlignment = EVerticalAlignment.Center,
				HorizontalPadding = 5,
			};

			interactDisplay.Children.Add( interactText );

			interactDisplay.HorizontalPadding = TextTouchButton.DefaultTextHorizontalPadding;
			interactDisplay.VerticalPadding = TextTouchButton.DefaultTextVerticalPadding;

			interactButton = new BorderedTouchButton( "Interact", interactDisplay );
			interactButton.Visible = false;
			this.Children.Add( interactButton );
		}

		/// <summary>
		/// Treats null and empty as equal, so switching between them does not count as a change;
		/// other strings are compared with ordinal, case-sensitive equality.
		/// </summary>
		private bool CompareString( string s1, string s2 )
		{
			if ( string.IsNullOrEmpty(s1) )
				return string.IsNullOrEmpty(s2);

			return string.Equals( s1, s2 );
		}

		public void SetText( string interact, string item )
		{
			// Acts only when either string changed, so repeated calls with the same text neither
			// reset the fade nor request a new layout.
			if ( !CompareString( interact, interactText.Text ) || !CompareString( item, itemText.Text ) )
			{
				interactText.Text = interact;
				itemText.Text = item;

				interactButton.Visible = !string.IsNullOrEmpty( interactText.Text );
				itemButton.Visible = !string.IsNullOrEmpty( itemText.Text );
				desiredVisible = interactButton.Visible || itemButton.Visible;

				if ( desiredVisible )
				{
					if ( !this.Visible )
					{
						// Alpha resets only on a change from hidden to visible; if the panel is
						// already visible, a text change keeps the current alpha.
						this.Alpha = 0;
						this.Visible = true;
						supressFrames = 2;
					}
				}
				else
				{
					// Hiding takes effect at once, with no fade out.
					this.Visible = false;
				}

				PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
			}
		}


		protected override void DrawContents()
		{
			if ( supressFrames > 0 )
			{
				-- supressFrames;
				return;
			}

			if ( desiredVisible )
			{
				if ( this.Alpha < 1 )
				{
					// Example: at 60 frames per second, each frame adds about 0.083, so alpha
					// reaches 1 after 12 frames; Math.Min keeps the last step from overshooting 1.
					this.Alpha = Math.Min( this.Alpha + PixGame.Instance.SecondsElapsed * fadeSpeed, 1 );
					this.UpdateContentLayout();
				}
			}

			base.DrawContents();
		}
	}
}
