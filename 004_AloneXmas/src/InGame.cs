/*
 * Game state that builds the house, spawns the player and snow, and hosts the intro and ending
 * sequences. The first Start only hides the button dock and menu and adds the intro sequence.
 * Later starts call StartGame and then ReallyStartGame directly. StartGame builds the rooms,
 * doors, brother and clouds; ReallyStartGame places the player in the bedroom, shows the buttons
 * again and snaps the camera. Update and DrawImages run a separate snow particle system after the
 * base state.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class InGame:AdventureGameState
	{
		IntroSequence introSequence;
		EndingSequence endingSequence;
		private List<Kitten> kittens = new List<Kitten>();
		
		/// <summary>
		/// Set on the first Start and never cleared, so the intro is shown once per InGame object.
		/// </summary>
		private bool showedIntro=false;
        public bool InCredits { get; set; }

		/// <summary>
		/// Uses an as-cast, so this is null whenever the current AdventureGameState is not an
		/// InGame.
		/// </summary>
		public static new InGame Instance
		{
			get { return AdventureGameState.Instance as InGame; }
		}

		/// <summary>
		/// Also uses an as-cast, so it is null if the base player is not an AlonePlayer.
		/// </summary>
		public new AlonePlayer Player
		{
			get { return base.Player as AlonePlayer; }
			protected set { base.Player = value; }
		}
		
        public List<Kitten> Kittens
		{
			get { return kittens; }
		}
   	   public PixelParticleSystem SnowParticleSystem
		{
			get;
			private set;
		}
		public SimplePhysicsParticle SnowballParticle
		{
			get;
			private set;
		}

		public InGame () : base()
		{
			SnowParticleSystem=new PixelParticleSystem(PixGame.PixelScale,256);
			
			// Kept as a property so that Snowball.Explode can set BaseY before emitting. It is
			// registered as "Snowball" in the base PixelParticleSystem, the system Explode emits
			// from.
			this.SnowballParticle=new SimplePhysicsParticle()
			{
				Duration=1,
				DurationRand=0.3f,
				DX=0,
				DY=0,
				VelocityRand=PixGame.PixelScale*20,
				Gravity=PixGame.PixelScale*90,
				Fade=true
			};
			PixelParticleSystem.AddParticleType("Snowball",SnowballParticle);
			
			// Snow lives in its own system, which only this class updates and draws.
			this.SnowParticleSystem.AddParticleType("Snow",new SnowParticle()
			{
				Depth=0.99f,
				DriftDelta=PixGame.PixelScale*2
			});
			
			introSequence=new IntroSequence();
			endingSequence = new EndingSequence();
		}
		public override void Start ()
		{
			base.Start();
			InCredits=false;
			// The first Start ends here, with the game world not yet built.
			if(!showedIntro)
			{
				showedIntro=true;
				if(inputButtonDock != null) inputButtonDock.Visible=false;
				if(menuButton!=null) menuButton.Visible=false;
				
				PixGame.Instance.AddObject(introSequence);
			}
			else {
				StartGame();
				ReallyStartGame();
			}
		}
		/// <summary>
		/// Clears the kittens and creates a fresh player, then adds each room before the doors that
		/// join it. The brother and the clouds are placed last, and the view is set to the front
		/// yard.
		/// </summary>
		public void StartGame()
		{
			kittens.Clear();
			Player=new AlonePlayer();
			
			int snowParticles=100;
			// Amazon store builds emit 50 snow particles instead of 100.
			if(AppStore.StoreType==EAppStore.Amazon)
			{
				snowParticles=50;
			}
			for(int i=0;i<snowParticles;i++)
			{
				// Each flake starts at a random point on the visible screen, offset by the current
				// camera position.
				SnowParticleSystem.Emit("Snow",Scene.CameraX+PixGame.Random.Next(PixGame.Instance.ScreenWidth),Scene.CameraY+PixGame.Random.Next(PixGame.Instance.ScreenHeight),0,PixColor.White);
			}
			
			FrontStreet frontStreet=new FrontStreet();
			AddRoom("FrontStreet",frontStreet);
			// Scenery rooms are plain Room objects placed in whole RoomWidth and RoomHeight steps.
			// The HouseBack ones sit at Y offsets of -10000, well apart from the HouseFront rooms.
			AddRoom("LeftStreet",new Room("HouseFront",-Room.RoomWidth*3,0,"LeftStreet"));
			
			FrontYard frontYard=new FrontYard();
			AddRoom("FrontYard",frontYard);
			LivingRoom livingRoom=new LivingRoom();
			AddRoom("LivingRoom",livingRoom);
			AddSideDoor(new SideDoor(),frontYard,livingRoom,PixGame.PixelScale*2,0);
			
			Kitchen kitchen=new Kitchen();
			AddRoom("Kitchen",kitchen);
			AddSideDoor(new SideDoor(),livingRoom,kitchen);
			Hallway hallway=new Hallway();
			AddRoom("Hallway",hallway);
			
			AddDoor(kitchen,new StairsUp(),PixGame.PixelScale*11,0,hallway,new StairsDown(),PixGame.PixelScale*25,0,"Ladder","Ladder");
			
			DiningRoom diningRoom=new DiningRoom();
			AddRoom("DiningRoom",diningRoom);
			AddSideDoor(new SideDoor(),kitchen,diningRoom);
			
			RoofRight roofRight=new RoofRight();
			AddRoom("RoofRight",roofRight);
			RoofLeft roofLeft=new RoofLeft();
			AddRoom("RoofLeft",roofLeft);
			
			Porch porch=new Porch();
			AddRoom("Porch",porch);
			AddDoorToFlipside(livingRoom,new Door(),PixGame.PixelScale*100,0,porch,new Door(),"OpenDoor");
			
			Garage garage=new Garage();
			AddRoom("Garage",garage);
			// In trial mode, opening this door calls ShowUpsell; in the full game OpenAction stays
			// null. The brother's and parents' bedroom doors follow the same rule.
			AddSideDoor(new SideDoor(){OpenAction=PixGame.Instance.IsTrialMode?new Func<PixEntity,bool>(Instance.ShowUpsell):null},garage,porch);
			
			Backyard backyard=new Backyard();
			AddRoom("Backyard",backyard);

			Bedroom bedroom=new Bedroom();
			AddRoom("Bedroom",bedroom);
			AddSideDoor(new SideDoor(),bedroom,hallway);

			BedroomBrother bedroomBrother=new BedroomBrother();
			AddRoom("BedroomBrother",bedroomBrother);
			AddDoorToFlipside(hallway,new Door(){OpenAction=PixGame.Instance.IsTrialMode?new Func<PixEntity,bool>(Instance.ShowUpsell):null},PixGame.PixelScale*45,0,bedroomBrother,new Door(),"OpenDoor");
			
			// The brother stands 40 scaled pixels from the start of his bedroom, with his feet on
			// the floor line.
			Brother brother=new Brother();
			brother.Room=bedroomBrother;
			brother.X=bedroomBrother.StartX+PixGame.PixelScale*40;
			brother.Y=bedroomBrother.FloorMid-brother.Height;
			Scene.AddObject(brother);

			BedroomParents bedroomParents=new BedroomParents();
			AddRoom("BedroomParents",bedroomParents);
			AddSideDoor(new SideDoor(){OpenAction=PixGame.Instance.IsTrialMode?new Func<PixEntity,bool>(Instance.ShowUpsell):null},hallway,bedroomParents);
			
			WallOutsideBack outsideWallBack=new WallOutsideBack();
			AddRoom("WallOutsideBack",outsideWallBack);
			AddRoom("WallOutsideFront",new Room("HouseBack",0,-10000-Room.RoomHeight,"HouseWallFront"));
			AddRoom("FrontFromBehind",new Room("HouseBack",Room.RoomWidth,-10000,"FrontYard"));
			
			AddRoom("RoofOutsideBack",new Room("HouseBack",-Room.RoomWidth,-10000-Room.RoomHeight*2,"RoofOutsideBack"));
			AddRoom("RoofOutsideFront",new Room("HouseBack",0,-10000-Room.RoomHeight*2,"RoofOutsideFront"));

			BackRoomFront backRoomFront=new BackRoomFront();
			AddRoom("BackRoomFront",backRoomFront);
			AddSideDoor(new SideDoor(),diningRoom,backRoomFront);

			AddRoom("BackerYardFront",new BackerYardFront());
			AddRoom("BackerYardUnderground",new Room("HouseFront",Room.RoomWidth*4,Room.RoomHeight,"Underground"));

			BackRoomBack backRoomBack=new BackRoomBack();
			AddRoom("BackRoomBack",backRoomBack);
			AddRoom("BackerYardBack",new Room("HouseBack",-Room.RoomWidth*4,-10000,"FrontYard"));

			AddDoorToFlipside(backRoomFront,new Door(),PixGame.PixelScale*10,0,backRoomBack,new Door(),"OpenDoor");

			BackRoomBasement backRoomBasement=new BackRoomBasement();
			AddRoom("BackRoomBasement",backRoomBasement);
			AddDoor(backRoomFront,new StairsDown(),PixGame.PixelScale*30,0,backRoomBasement,new StairsUp(),PixGame.PixelScale*10,0,"Ladder","Ladder");
			LaundryRoom laundryRoom=new LaundryRoom();
			AddRoom("LaundryRoom",laundryRoom);
			AddSideDoor(new SideDoor(),laundryRoom,backRoomBasement);
			
			AddRoom("Underground",new Room("HouseFront",Room.RoomWidth,Room.RoomHeight,"Underground"));
			
			// Clouds cover from one room width left of the front street to one room width right of
			// the dining room. Each cloud keeps these bounds as its MinX and MaxX.
			float minCloudX=frontStreet.StartX-Room.RoomWidth;
			float maxCloudX=diningRoom.EndX+Room.RoomWidth;
			
			float x=minCloudX;
			float depth=0.99f;
			while(x < maxCloudX)
			{
				Cloud cloud=new Cloud();
				cloud.Depth=depth;
				cloud.X=x;
				cloud.MinX=minCloudX;
				cloud.MaxX=maxCloudX;
				cloud.Y=(-15+PixGame.Random.Next(20))*PixGame.PixelScale;
				cloud.DX=(float)2+PixGame.Random.Next()*2.5f*PixGame.PixelScale;
				Scene.AddObject(cloud);
				
				// Each step adds RoomWidth times (0.5 + 0.5 × the random value). Each cloud's
				// depth rises by 0.0001, so no two clouds share a depth.
				x+=Room.RoomWidth*(0.5f+PixGame.Random.Next()*0.5f);
				depth+=0.0001f;
			}
			
			SetRoom(GetRoom("FrontYard"));
		}
		
		/// <summary>
		/// Fades in, drops the intro sequence, adds the player to the scene and shows the buttons.
		/// It then puts the player in the bedroom and moves the camera there at once.
		/// </summary>
		public void ReallyStartGame()
		{
			this.FadeIn(1);
			Scene.RemoveObject(introSequence);
            
			Scene.CameraDY=0;
			
			// The player is only added to the scene here, so a player from StartGame alone is not
			// in the scene.
			Scene.AddObject(Player);

			if(inputButtonDock != null) inputButtonDock.Visible=true;
			if(menuButton!=null) menuButton.Visible=true;

			// The player's room must be set before SetRoom, because the position below uses
			// CurrentRoom.
			Player.Room = GetRoom("Bedroom");
			
			SetRoom(Player.Room);
			Player.X=CurrentRoom.StartX+PixGame.PixelScale*85;
			Player.Y=CurrentRoom.FloorMid-Player.Height;
			
			PixGame.Instance.UserInterface.NeedLayoutUpdate=true;
			
			CameraFocusEntity=Player;
			MoveCameraInstantly=true;
			UpdateCamera();
		}
		/// <summary>
		/// Clears pressed input, so presses made before the stop are not read afterwards.
		/// </summary>
		public void StopGame()
		{
			PixGame.InputManager.ClearPressed();
		}
		
		/// <summary>
		/// Hides the buttons and releases the camera from the player before adding the ending
		/// sequence.
		/// </summary>
		public void EndGame()
		{
			StopGame();
            if(inputButtonDock != null) inputButtonDock.Visible=false;
            if(menuButton!=null) menuButton.Visible=false;
			
			CameraFocusEntity=null;
			
			Scene.AddObject(endingSequence);
		}
		
        /// <summary>
        /// Both overloads pass the entity to the base ShowUpsell with their own message and return
        /// its result, which lets them serve as a door's OpenAction.
        /// </summary>
        public bool ShowDownstairsUpsell(PixEntity entity)
        {
            return ShowUpsell(entity,"Uh oh - you can't go downstairs");
        }
        public bool ShowUpsell(PixEntity entity)
        {
            return ShowUpsell(entity,"Uh oh - you can't go in there");
        }
        
		/// <summary>
		/// The snow updates after the base state on every frame.
		/// </summary>
		public override void Update (float secondsElapsed)
		{
			base.Update(secondsElapsed);
			SnowParticleSystem.Update(secondsElapsed);
		}
		/// <summary>
		/// Snow is drawn after the base images.
		/// </summary>
		public override void DrawImages ()
		{
			base.DrawImages();
			SnowParticleSystem.Draw();
		}
	}
}
