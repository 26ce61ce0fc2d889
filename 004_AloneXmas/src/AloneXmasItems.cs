/*
 * Defines the game's inventory items and its stair and window doors; most items only set a display
 * name and plural or divisible flags over an InventoryItem base that is given an image name.
 * Cookie making runs through MixingBowl and IngredientItem. Combining either one with the other
 * ends in MixingBowl.AddIngredient, which records each distinct ingredient name and renames the
 * bowl once four are stored. Snowball turns a drop into a throw and removes itself when it hits a
 * character, a wall or a bounce. Ladder switches between collapsed and extended and moves the
 * player to its top or bottom. Windows open in pairs through OtherDoor and only then carry the
 * player across.
 */
using System;
using System.Collections.Generic;
using AdventureLib;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace AloneXmas
{
	public class Branch:InventoryItem
	{
		public Branch():base("Branch")
		{
			Name="Branch";
		}
	}
	
	public class Wrench : InventoryItem
	{
		public Wrench():base("Wrench")
		{
			Name="Wrench";
		}
	}
	
	public class WireCutters : InventoryItem
	{
		public WireCutters():base("WireCutters")
		{
			Name="Wire Cutters";
			IsNamePlural=true;
			IsDivisible=true;
		}
	}
	
	public class XmasLight : InventoryItem
	{
		public XmasLight():base("XmasLight")
		{
			Name="Xmas Light";
		}
	}
	
	public class BrotherPresent : InventoryItem
	{
		public BrotherPresent():base("BrotherPresent")
		{
			Name="Xmas Present";
		}
	}
	
	public class BrotherStocking : InventoryItem
	{
		public BrotherStocking():base("BrotherStocking")
		{
			Name="Stocking";
		}
	}

	public class Tape : InventoryItem
	{
		public Tape():base("Tape")
		{
			Name="Tape";
			IsNamePlural=true;
			IsDivisible=false;
		}
	}
	
	public class MixingBowl : InventoryItem
	{
		/// <summary>
		/// True only while exactly four distinct ingredient names are stored. Rice and repeated
		/// names never reach the dictionary, so neither counts.
		/// </summary>
		public bool HaveAllIngredients
		{
			get{return ingredients.Count==4;}
		}
		/// <summary>
		/// Keyed by ingredient name. The stored value is always true, so only the keys matter, for
		/// duplicate checks and for the count.
		/// </summary>
		private Dictionary<string,bool> ingredients=new Dictionary<string, bool>();
		
		public MixingBowl():base("MixingBowl")
		{
			Name="Mixing Bowl";
			IsItemInteractable=true;
		}
		/// <summary>
		/// Rice is refused with a line of speech and is not stored. A name already present gets an
		/// "already added" line. A new name is stored and confirmed with "X, check!" plus a sound.
		/// On the fourth name the bowl is also renamed.
		/// </summary>
		public void AddIngredient(string ingredientName)
		{
			if(ingredientName=="Rice")
			{
				((Speaker)AdventureGameState.Instance.Player).SayText("Rice? In cookies?\nI don't think so!",2.0f);
				return;
			}
			
			if(ingredients.ContainsKey(ingredientName))
			{
				((Speaker)AdventureGameState.Instance.Player).SayText("I've already added\nthe "+ingredientName+".",2.0f);
			}
			else{
				ingredients[ingredientName]=true;
				// This is computed after the new name is stored, so the fourth ingredient sees a
				// count of 4 and passes the completion line as the callback of the same SayText
				// call.
				Action action=HaveAllIngredients?new Action(()=>((Speaker)AdventureGameState.Instance.Player).SayText("That's all of\nthe ingredients!",2.0f)):null;
				((Speaker)AdventureGameState.Instance.Player).SayText(ingredientName+", check!",2.0f,action);
				PixGame.Instance.PlaySound("DefaultItem");
				
				// From here on the bowl shows up as "Cookie Dough", with a singular name.
				if(HaveAllIngredients)
				{
					Name="Cookie Dough";
					IsNamePlural=false;
				}
			}
		}
		
		/// <summary>
		/// The bowl accepts any IngredientItem. IngredientItem mirrors this, so combining works in
		/// either direction and both paths end in AddIngredient.
		/// </summary>
		public override bool CanItemInteract(InventoryItem item)
		{
			return item is IngredientItem;
		}
		
		public override string GetItemInteractText(InventoryItem item)
		{
			if(item is IngredientItem) return "Add "+item.Name+" to Bowl";
			return null;
		}
		
		public override void ItemInteract (InventoryItem item)
		{
			if(item is IngredientItem)
			{
                // The ingredient's display Name is the dictionary key, so two ingredients with the
                // same Name count as one.
                AddIngredient(item.Name);
				(item as IngredientItem).Animation.PlaySequence("Used");
			}
		}
	}
	
	public class IngredientItem:InventoryItem
	{
		/// <summary>
		/// The ingredient name doubles as the image name. The image holds two frames of width by
		/// height source pixels, scaled by PixelScale: frame 0 is the "Unused" look and frame 1 the
		/// "Used" look.
		/// </summary>
		public IngredientItem(string ingredient,int width,int height)
		{
			PixImage image=PixGame.Instance.GetImage(ingredient);
			Animation=new PixAnimation(image,width*PixelEngine.PixGame.PixelScale,height*PixelEngine.PixGame.PixelScale);
			Animation.AddSequence("Unused",new int[]{0},0,false);
			Animation.AddSequence("Used",new int[]{1},0,false);
			
			Name=ingredient;
            IsItemInteractable=true;
			IsNamePlural=true;
		}
		
		public override bool CanItemInteract(InventoryItem item)
		{
			return item is MixingBowl;
		}
		
		public override string GetItemInteractText(InventoryItem item)
		{
			if(item is MixingBowl) return "Add "+Name+" to Bowl";
			return null;
		}
		
		public override void ItemInteract (InventoryItem item)
		{
			if(item is MixingBowl)
			{
				(item as MixingBowl).AddIngredient(Name);
				Animation.PlaySequence("Used");
			}
		}
	}

	public class CookieDough : InventoryItem
	{
		public CookieDough():base("CookieDough")
		{
			Name="Cookie Dough";
			IsNamePlural=true;
			IsDivisible=false;
		}
	}
	
	public class Cookies : InventoryItem
	{
		public Cookies():base("Cookies")
		{
			Name="Cookies";
			IsNamePlural=true;
			IsDivisible=true;
		}
	}
	
	public class Milk : InventoryItem
	{
		public Milk():base("Milk")
		{
			Name="Milk";
			IsNamePlural=true;
			IsDivisible=false;
		}
	}
	
	public class Snowball : InventoryItem
	{
        /// <summary>
        /// Gives the drop action the label "Throw Snowball"; Drop below does the throwing.
        /// </summary>
        public override string DropActionString{
        	get{ return "Throw Snowball";}
        }
       /// <summary>
       /// Moving left in FrontStreet, or right on the Porch, reports the edge as reached without
       /// asking the base check.
       /// </summary>
       public override bool CheckLeftEdge()
		{
			if(Room is FrontStreet && DX < 0)
			{
				return true;
			}
			return base.CheckLeftEdge();
		}
		public override bool CheckRightEdge()
		{
			if(Room is Porch && DX>0)
			{
				return true;
			}
			return base.CheckRightEdge();
		}	
		
		public Snowball():base("Snowball")
		{
			Name="Snowball";
		}
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			
			// Collisions are checked only while the ball is not held. Only a Brother or a Peabody
			// reacts; any other closest Interactable is ignored.
			if(Container==null)
			{
				PixCollidableObject colObj=Scene.CheckClosestCollision(this,"Interactable");
				if(colObj != null)
				{
					if(colObj is Brother)
					{
						Explode();
						if(PixGame.Random.Next() < 0.5f)
						{
							((Brother)colObj).SayText("Ow!",1.0f);
						}
						else{
							((Brother)colObj).SayText("Hey!",1.0f);
						}
						((Brother)colObj).StartWander();
					}
					else if(colObj is Peabody)
					{
						Explode();
						((Peabody)colObj).Pelt();
					}
				}
			}
		}
		
		public override void Bounce ()
		{
			Explode();
		}
		public override void HitWall ()
		{
			Explode();
		}
		/// <summary>
		/// Plays the thump at the item's volume and bursts into nine white particles. Each particle
		/// carries a fifth of the ball's horizontal speed and a negative vertical speed. The ball
		/// is then removed from its room.
		/// </summary>
		private void Explode()
		{
			PixGame.Instance.PlaySound("Thump",Volume);
			// The shared template from InGame is adjusted before emitting, so its BaseY follows
			// the floor of the room where the ball burst.
			InGame.Instance.SnowballParticle.BaseY=Room.FloorMid;
			for(int i=0;i<9;i++)
			{
				AdventureGameState.Instance.PixelParticleSystem.Emit("Snowball",MidX,MidY,DX*0.2f,-PixGame.PixelScale*30,0.1f,new PixColor(233,233,233));
			}
			Room.RemoveObject(this);
		}
		
		/// <summary>
		/// The base drop runs first, then the velocity is overwritten with a fixed throw. For
		/// example, with PixelScale 4 that gives DX 400 and DY -120, and DX becomes -400 if the
		/// dropper's current animation is "WalkLeft".
		/// </summary>
		public override void Drop (RoomObject entity, bool useMomentum)
		{
			base.Drop (entity,useMomentum);
			DX=PixGame.PixelScale*100;
			DY=PixGame.PixelScale*-30;
			if(entity.Animation.CurrentSequence.Name=="WalkLeft") DX=-DX;
		}
		
	}	

	public class Ladder:InventoryItem
	{
		/// <summary>
		/// The label follows the extended flag, which Interact sets and Pickup clears.
		/// </summary>
		public override string ActionString{
			get{ return extended?"Climb Ladder":"Extend Ladder";}
		}
		private bool extended=false;
		private float bottomOffset;
		private float topOffset;
		/// <summary>
		/// Extending is refused in the hallway and in all three bedrooms; Interact then says there
		/// isn't room.
		/// </summary>
		private bool CanExtend{
			get{ return !(Room is Hallway) && !(Room is Bedroom) && !(Room is BedroomBrother) && !(Room is BedroomParents);}
		}
		public Ladder():base()
		{
			Animation=new PixAnimation(PixGame.Instance.GetImage("Ladder"),7*PixGame.PixelScale,27*PixGame.PixelScale);
			Animation.AddSequence("Collapsed",new int[]{0},0,false);
			Animation.AddSequence("Extended",new int[]{1},0,false);
			Name="Ladder";
			
			// Both offsets are measured down from the ladder's Y. The bottom offset is the
			// ladder's full height, and the top offset is 8 scaled pixels.
			bottomOffset=Height;
			topOffset=PixGame.PixelScale*8;
			base.CollisionPriority-=0.01f;
			
			NPCCanPickup=false;
			
			Animation.PlaySequence("Collapsed");
			extended=false;
		}
		
		/// <summary>
		/// Pickup is allowed only while the player's Y is greater than the ladder's, which the
		/// climb code treats as not being up on the ladder.
		/// </summary>
		public override bool CanPickup ()
		{
			return AdventureGameState.Instance.Player.Y>Y;
		}
		
		/// <summary>
		/// Collapses the ladder before the base pickup, so it is always carried collapsed and must
		/// be extended again after the next drop.
		/// </summary>
		public override InventoryItem Pickup (PixEntity entity)
		{
			Animation.PlaySequence("Collapsed");
			extended=false;
			
			return base.Pickup (entity);
		}
		
		public override void Interact (RoomObject entity)
		{
			base.Interact (entity);
			
			if(extended)
			{
				// A player whose Y is less than the ladder's is on top, so this branch takes them
				// down: their bottom is placed at Y plus the ladder height, and OnLadder is
				// cleared.
				if(AdventureGameState.Instance.Player.Y<Y)
				{
					AdventureGameState.Instance.Player.Y=Y-AdventureGameState.Instance.Player.Height+bottomOffset;
                    InGame.Instance.Player.OnLadder=false;
				}
				else {
					// Puts the player's bottom 8 scaled pixels below the ladder top, centred on
					// it. For example, with a ladder at X 40 and width 28 and a player width of
					// 12, the player's X becomes 40 + (28 - 12) / 2 = 48.
					AdventureGameState.Instance.Player.Y=Y-AdventureGameState.Instance.Player.Height+topOffset;
					AdventureGameState.Instance.Player.X=(int)(X+(Width-AdventureGameState.Instance.Player.Width)/2);
					
					InGame.Instance.Player.OnLadder=true;

					float playerX=AdventureGameState.Instance.Player.X;
					// In the kitchen, a player without the mixing bowl who ends up 48 to 88 scaled
					// pixels from the room start gets a hint about the ingredients.
					if(Room is Kitchen && !(AdventureGameState.Instance.Player.Item is MixingBowl) && playerX > Room.StartX+PixGame.PixelScale*48 && playerX < Room.StartX+PixGame.PixelScale*88)
					{
						((Speaker)AdventureGameState.Instance.Player).SayText("There are ingredients\nup here, but I\nneed a bowl.",2.0f);
					}
				}
				PixGame.Instance.PlaySound("Ladder");
			}
			else {
				// A collapsed ladder is only extended here; climbing needs a second interaction.
				if(CanExtend)
				{
					PixGame.Instance.PlaySound("LadderExtend");
					Animation.PlaySequence("Extended");
					extended=true;
				}
				else {
					((Speaker)AdventureGameState.Instance.Player).SayText("There isn't enough\nroom here.",2.0f);
				}
			}
			
		}
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
		}
	}
	
	public class StairsUp : Door
	{
		public StairsUp():base("StairsUp")
		{
			ActionString="Go Upstairs";
			DoorSound="Ladder";
		}
	}
	
	public class StairsDown : Door
	{
		public StairsDown():base("StairsDown")
		{
			ActionString="Go Downstairs";
			DoorSound="Ladder";
		}
	}
	
	public class Window : Door
	{
		public bool Open
		{
			get;
			set;
		}
		
		/// <summary>
		/// A window with no partner has no action label. A paired window offers to open while shut
		/// and to climb through once open.
		/// </summary>
		public override string ActionString{
			get{return OtherDoor!=null?Open?"Climb Through Window":"Open Window":null;}
		}
		
		public Window():base()
		{
			InstantTransport=true;
			DoorSound="Ladder";
		}
		/// <summary>
		/// The first use plays a click and opens this window and its partner together. The partner
		/// is cast to Window. Only a later use runs the base door transport.
		/// </summary>
		public override void Interact (RoomObject entity)
		{
			if(OtherDoor==null) return;
			
			if(!Open)
			{
				PixGame.Instance.PlaySound("Click",Volume);
				OpenWindow();
				(OtherDoor as Window).OpenWindow();
			}
			else {
				base.Interact (entity);
			}
		}
		
		/// <summary>
		/// Only sets the flag; OutsideWindow and InsideWindow override it to also show their "Open"
		/// frame.
		/// </summary>
		public virtual void OpenWindow()
		{
			Open=true;
		}
	}
	
	public class OutsideWindow: Window
	{
		PixImage backgroundImage;
		public OutsideWindow()
		{
			PixImage image=PixGame.Instance.GetImage("Window");
			
			// The sprite sheet is split into two half-width frames, closed and open.
			Animation=new PixAnimation(image,image.Width/2,image.Height);
			Animation.AddSequence("Closed",new int[]{0},0,false);
			Animation.AddSequence("Open",new int[]{1},0,false);
		
			backgroundImage=PixGame.Instance.GetImage("WindowOutsideLight");
		}
		
		public override void OpenWindow ()
		{
			base.OpenWindow ();
			Animation.PlaySequence("Open");
		}
		public override void Draw ()
		{
			base.Draw ();
			// Picks the background frame with the same index as the window's current frame and
			// draws it at a depth 0.001 lower than the window's.
			Rectangle frame=PixAnimation.GetFrameRectangle(backgroundImage,backgroundImage.SpriteWidth,backgroundImage.SpriteHeight,Animation.CurrentSequence.Frames[Animation.CurrentFrame]);
			Scene.DrawImage(backgroundImage,X,Y,Depth-0.001f,ref frame,PixColor.White);
		}
	}
	
	public class InsideWindow:Window
	{
		PixImage backgroundImage;
		public InsideWindow():base()
		{
			Animation=new PixAnimation("Window");
			Animation.AddSequence("Closed",new int[]{0},0,false);
			Animation.AddSequence("Open",new int[]{1},0,false);
			
			backgroundImage=PixGame.Instance.GetImage("WindowBackgroundSky");
		}
		
		public override void OpenWindow ()
		{
			base.OpenWindow ();
			Animation.PlaySequence("Open");
		}
		
		public override void Draw ()
		{
			base.Draw ();
			Rectangle frame=PixAnimation.GetFrameRectangle(backgroundImage,backgroundImage.SpriteWidth,backgroundImage.SpriteHeight,Animation.CurrentSequence.Frames[Animation.CurrentFrame]);
			Scene.DrawImage(backgroundImage,X,Y,Depth-0.001f,ref frame,PixColor.White);
		}
	}
	
}
