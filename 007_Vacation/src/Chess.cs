using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The board between the two chess players; while both sit at it they take turns moving.
    /// </summary>
    public class ChessGame : InteractableEntity
    {
        public static ChessGame Instance { get; private set; }

        public ChessPlayer Player1 { get; set; }
        public ChessPlayer Player2 { get; set; }

        private float moveSeconds = 2;
        private bool player1Turn = true;

        public override string LookAtString
        {
            get { return Player1.Visible ? "Looks like a\nclose game." : "They're missing\na piece."; }
        }

        public ChessGame()
            : base("ChessGame")
        {
            Instance = this;
            Name = "Chess Game";
        }

        /// <summary>
        /// The piece is back: the seated player returns and the fix is saved.
        /// </summary>
        public void ResumeGame()
        {
            Player1.Visible = true;
            PixSaveState.SetBool("FixedChess", true);
            PixSaveState.Save();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (!Player1.Visible)
            {
                return;
            }

            moveSeconds -= secondsElapsed;
            if (moveSeconds < 0)
            {
                (player1Turn ? Player2 : Player1).Animation.PlaySequence("Sit");
                (player1Turn ? Player1 : Player2).Animation.PlaySequence("Move", 0, true);
                player1Turn = !player1Turn;
                moveSeconds = 2 + PixGame.Random.Next() * 3;
            }
        }
    }

    /// <summary>
    /// The piece the seagull took to a window sill; once the gull leaves it, it drops off the sill
    /// to the street below.
    /// </summary>
    public class ChessPiece : InventoryItem
    {
        public static ChessPiece Instance { get; private set; }

        public ChessPiece()
            : base("ChessPiece")
        {
            Instance = this;
            Name = "Chess Piece";
        }

        public override void Update(float secondsElapsed)
        {
            Room below = AdventureGameState.Instance.GetContainingRoom(Room.Zone, MidX, Room.EndY + 1);
            if (Seagull.Instance.State != ESeagullState.Pecking && below != null && FloorLevel < below.FloorMid)
            {
                FloorLevel = below.FloorMid;
            }
            base.Update(secondsElapsed);
        }
    }
}
