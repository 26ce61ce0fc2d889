using System;
using PixelEngine;

namespace AdventureLib
{
	public class InteractableEntity : RoomObject
	{
		/// <summary>
		/// The basic description of how to interact with this item. 
		/// </summary>
		private string actionString;

		/// <summary>
		/// An explicit action string wins; otherwise it falls back to "Look at" plus the name, but
		/// only when there is look-at text. Null means no action.
		/// </summary>
		public virtual string ActionString 
		{ 
			get 
			{ 
				if ( !string.IsNullOrEmpty( actionString ) )
				{
					return actionString;
				}
				else if ( !string.IsNullOrEmpty( LookAtString ) )
				{
					return "Look at " + Name;
				}
				else
					return null;
			} 
			set
			{
				this.actionString = value;
			}
		}

		/// <summary>
		/// What the player says when interacting with this item. 
		/// </summary>

		private string lookAtString;

		public virtual string LookAtString { get { return this.lookAtString; } set { this.lookAtString = value; } }

		public InteractableEntity()
		{
			this.SetCollisionGroup( "Interactable" );
		}

		public InteractableEntity( string imageName ) : this()
		{
			this.Image = PixGame.Instance.GetImage(imageName);
		}

					  
		/// <summary>
		/// Returns true if this entity can do something with the given item. 
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>

		public virtual bool CanItemInteract( InventoryItem item )
		{
			return false;
		}

		/// <summary>
		/// What's written when this is used with a given item. 
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>

		public virtual string GetItemInteractText( InventoryItem item )
		{
			return null;
		}

		/// <summary>
		/// Action played when the given item is applied to this entity. 
		/// </summary>
		/// <param name="item"></param>

		public virtual void ItemInteract( InventoryItem item )
		{
		}

		/// <summary>
		/// Action played when the player touches the interactive entity. By default, this just has the player say LookAtString. 
		/// </summary>

		public virtual void Interact( RoomObject entity )
		{
			// Only the player triggers the default look-at line, and it is spoken by the game's
			// player.
			if ( entity is AdventurePlayer )
			{
				if (!String.IsNullOrEmpty( LookAtString ))
				{
					AdventureGameState.Instance.Player.SayText( LookAtString );
				}
			}
		}									
	}
}
