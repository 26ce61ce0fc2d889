using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// An arcade machine: with tokens the player plays its game; the arcade kid plays it too.
    /// </summary>
    public class ArcadeCabinet : InteractableEntity
    {
        private string stateName;

        public ArcadeGameState GameState { get; private set; }

        /// <summary>
        /// Whoever is playing it now.
        /// </summary>
        public MovingActor GamePlayer { get; set; }

        public ArcadeCabinet(string imageName, string stateName, string name)
            : base(imageName)
        {
            this.stateName = stateName;
            GameState = PixGame.Instance.GetGameState(stateName) as ArcadeGameState;
            Name = name;
            ActionString = "Play " + name;
            Depth = 0.6f;

            // The table is read from the save each time the arcade is built.
            var hiScoreState = GameState as HiScoreGameState;
            if (hiScoreState != null)
            {
                hiScoreState.LoadScores();
            }
        }

        public override void Interact(RoomObject entity)
        {
            if (!(entity is AdventurePlayer))
            {
                return;
            }
            if (GamePlayer != null)
            {
                AdventureGameState.Instance.Player.SayText("Someone is\nplaying that one.");
            }
            else if (!PixSaveState.HasKey("HaveTokens"))
            {
                AdventureGameState.Instance.Player.SayText("I don't have\nany tokens.");
            }
            else
            {
                AdventureGameState.Instance.Player.Stop();
                PixGame.Instance.PushGameState(stateName);
            }
        }
    }

    public class CabinetFaceInvaders : ArcadeCabinet
    {
        public CabinetFaceInvaders()
            : base("CabinetFaceInvaders", "Invaders", "Face Invaders")
        {
        }
    }

    public class CabinetBadger : ArcadeCabinet
    {
        public CabinetBadger()
            : base("CabinetBadger", "Badger", "Badger")
        {
        }
    }

    public class CabinetKarate : ArcadeCabinet
    {
        public CabinetKarate()
            : base("CabinetKarate", "Karate", "Karate BATTLE!")
        {
        }
    }

    /// <summary>
    /// The claw machine; the toy mouse it holds comes out as the wind-up mouse.
    /// </summary>
    public class CabinetJaw : ArcadeCabinet
    {
        public static CabinetJaw Instance { get; private set; }

        public CabinetJaw()
            : base("CabinetJaw", "TheJaw", "The Jaw")
        {
            Instance = this;
        }

        /// <summary>
        /// Drops the won mouse out of the machine, and puts the toy back where the game first
        /// lays it, so the next opening is a new round.
        /// </summary>
        public void DisperseMouse()
        {
            MouseInJaw toy = JawGame.Instance.Mouse;
            toy.X = JawGame.Instance.ArcadeScreenRectangle.Right - JawGame.PixelScale * 40;
            toy.Y = JawGame.Instance.BaseY - toy.Height;
            var mouse = new Mouse();
            mouse.X = MidX;
            Room.AddObject(mouse, Room.FloorMid);
            AdventureGameState.Instance.Player.SayText("I won a\nwind-up mouse!");
        }
    }

    /// <summary>
    /// The wall socket a cabinet is plugged into.
    /// </summary>
    public class CabinetOutlet : InteractableEntity
    {
        public ArcadeCabinet Cabinet { get; set; }

        public CabinetOutlet()
            : base("CabinetOutlet")
        {
            Name = "Outlet";
            LookAtString = "The game is\nplugged in here.";
            Depth = 0.7f;
        }
    }
}
