/*
 * Builds the pier-side beachfront: a trash can whose contents depend on story progress, and two
 * window sills that each register a seagull perch. During act one, before the chess is fixed, the
 * seagull singleton is posed pecking on the first sill beside a chess piece.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class BeachFront_2 : PierRoom
    {
        public BeachFront_2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "BeachFront-2")
        {
            // Walking is capped 58 scaled pixels into the room.
            EndMoveX = StartX + 58 * PixGame.PixelScale;
            BackgroundColor = new PixColor(41, 147, 200);
            AddLeftExit();

            var trash = new Trashcan();
            trash.X = this.EndMoveX - trash.Width - 2 * PixGame.PixelScale;
            AddObject(trash, FloorMid);

            // The raft item sits here until the raft is patched. After that, the pizza box appears
            // only in act two before the painting is hung; otherwise the can is empty.
            if (!PixSaveState.HasKey("PatchedRaft"))
            {
                trash.AddItem(new RaftItem(), true);
            }
            else if (PixSaveState.HasKey("ActTwo") && !PixSaveState.HasKey("HungPainting"))
            {
                trash.AddItem(new PizzaBox(), true);
            }

            var topLedge = new SimpleObject("WindowSill");
            topLedge.X = StartX + 71 * PixGame.PixelScale;
            topLedge.Y = StartY + 34 * PixGame.PixelScale;

            AddObject(topLedge);

            Seagull.AddPerch(new Vector2(topLedge.X + 5 * PixGame.PixelScale, topLedge.Y + PixGame.PixelScale));

            if (PixSaveState.HasKey("ActOne") && !PixSaveState.HasKey("FixedChess"))
            {
                var gull = Seagull.Instance;
                gull.X = topLedge.X + 2 * PixGame.PixelScale;
                // Puts the gull's bottom edge one scaled pixel below the sill's top.
                gull.Y = topLedge.Y + PixGame.PixelScale - gull.Height;
                gull.Peck();

                var chessPiece = new ChessPiece();
                // The piece gets a depth just below the gull's and rests on the same line the gull
                // stands on.
                chessPiece.Depth = gull.Depth - 0.01f;
                chessPiece.X = gull.X + 6 * PixGame.PixelScale;
                chessPiece.FloorLevel = topLedge.Y + PixGame.PixelScale;

                AddObject(chessPiece, chessPiece.FloorLevel);
            }

            // The variable is reused for the second sill, since the first one has already been
            // added.
            topLedge = new SimpleObject("WindowSill");
            topLedge.X = StartX + 98 * PixGame.PixelScale;
            topLedge.Y = StartY + 34 * PixGame.PixelScale;

            AddObject(topLedge);

            Seagull.AddPerch(new Vector2(topLedge.X + 5 * PixGame.PixelScale, topLedge.Y + PixGame.PixelScale));
        }
    }
}
