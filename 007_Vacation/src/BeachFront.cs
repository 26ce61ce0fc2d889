/*
 * Builds the café-and-chess scene on the beachfront: a beach ball, a locked door, and two chairs
 * on either side of a table. Each chair and the table are placed from the previous object's
 * bounding box so they overlap by one scaled pixel. Save flags decide whether the two chess
 * players and their game appear, and whether the first player stands instead of sitting.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class BeachFront : MainStreetRoom
    {
        public BeachFront(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "BeachFront")
        {
            AddLeftExit();
            AddRightExit();

            var ball = new BeachBall();
            ball.X = StartX + 20 * PixGame.PixelScale;
            ball.FloorLevel = FloorMid;
            AddObject(ball, FloorMid);

            var door = new LockedDoor();
            door.X = StartX + 108 * PixGame.PixelScale;
            AddObject(door, FloorBack - 2 * PixGame.PixelScale);

            // The chairs and table share the back floor, and the players sit one scaled pixel
            // above it.
            float floor = FloorBack;

            var chair1 = new SimpleObject("ChairLeft");
            chair1.X = StartX + 76 * PixGame.PixelScale;
            AddObject(chair1, floor);

            // This stays null when the chess players are skipped. The game below uses the same
            // condition, so it only ever receives a non-null player.
            ChessPlayer chess1 = null;

            // The players are absent during act three until the game is beaten.
            if (!PixSaveState.HasKey("ActThree") || PixSaveState.HasKey("BeatGame"))
            {
                chess1 = new ChessPlayer("ChessPlayer1");
                chess1.X = chair1.X;
                AddObject(chess1, floor - PixGame.PixelScale);

                // In act one, before the chess is fixed, the seated player is hidden and a
                // standing figure is drawn in his place.
                if (PixSaveState.HasKey("ActOne") && !PixSaveState.HasKey("FixedChess"))
                {
                    chess1.Visible = false;

                    var standingChess = new ChessPlayerStanding();
                    standingChess.Depth = 0.7f;
                    standingChess.X = chair1.X - PixGame.PixelScale;
                    AddObject(standingChess, floor - 4 * PixGame.PixelScale);
                }
            }

            var table = new SimpleObject("CafeTable");
            // chair1 must be positioned and added first, because its bounding box sets the table's
            // X.
            table.X = chair1.BoundingBox.Right - PixGame.PixelScale;
            AddObject(table, floor);

            var chair2 = new SimpleObject("ChairRight");
            chair2.X = table.BoundingBox.Right - PixGame.PixelScale;
            AddObject(chair2, floor);

            if (!PixSaveState.HasKey("ActThree") || PixSaveState.HasKey("BeatGame"))
            {
                ChessPlayer chess2 = new ChessPlayer("ChessPlayer2");
                chess2.X = chair2.X - 3 * PixGame.PixelScale;
                AddObject(chess2, floor - PixGame.PixelScale);

                var chess = new ChessGame();
                chess.Depth = 0.6f;
                chess.Player1 = chess1;
                chess.Player2 = chess2;
                chess.X = table.X + PixGame.PixelScale;
                AddObject(chess, table.Y + PixGame.PixelScale);
            }
        }
    }
}
