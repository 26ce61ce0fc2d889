/*
 * Models a destructible bunker whose image is split into a grid of chunks, each drawn and
 * hit-tested on its own. All chunk flags start true. Draw copies only the surviving chunks, and
 * CheckCollision clears the first surviving chunk whose pixels overlap another entity. Update runs
 * that test against the player's shot and each bomb, killing whatever hit. Against each invader it
 * runs repeatedly, so an invader wears away every chunk it touches.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class InvaderBunker : PixCollidableObject
    {
        private PixImage image;
        private bool[,] chunks;
        private int chunkWidth = ArcadeGameState.ArcadePixelScale * 2;
        private int chunkHeight = ArcadeGameState.ArcadePixelScale * 5;

        public InvaderBunker()
        {
            image = PixGame.Instance.GetImage("InvaderBunker");
            mask = new PixMask(image);
            width = image.Width;
            height = image.Height;

            // Integer division drops any remainder: with a chunkWidth of 8 and a 44-wide image
            // there are 5 columns, and the last 4 pixels are never drawn or tested.
            chunks = new bool[image.Width/chunkWidth, image.Height/chunkHeight];
            for (int y = 0; y < chunks.GetLength(1); y++)
            {
                for (int x = 0; x < chunks.GetLength(0); x++)
                {
                    chunks[x, y] = true;
                }
            }
        }

        public override void Draw()
        {
            Rectangle area = new Rectangle(0, 0, chunkWidth, chunkHeight);
            for (int y = 0; y < chunks.GetLength(1); y++)
            {
                for (int x = 0; x < chunks.GetLength(0); x++)
                {
                    if (chunks[x, y])
                    {
                        // The same rectangle is the source region in the image and, offset by the
                        // bunker position, the draw position, so each chunk lands where it sits in
                        // the image.
                        area.X = x * chunkWidth;
                        area.Y = y * chunkHeight;
                        scene.DrawImage(image, X + area.X, Y + area.Y, .5f, ref area);
                    }
                }
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            //Check collisions
            if (InvaderGame.Instance.Shot.Active && CheckCollision(InvaderGame.Instance.Shot))
            {
                InvaderGame.Instance.Shot.Die();
            }

            foreach (InvaderBomb bomb in PixGame.Instance.GetCollisionGroup("InvaderBomb"))
            {
                if (CheckCollision(bomb))
                {
                    bomb.Die();
                }
            }

            foreach (Invader invader in PixGame.Instance.GetCollisionGroup("Invader"))
            {
                // Each successful call clears one chunk and returns true, so this repeats until no
                // surviving chunk overlaps the invader; it ends because the chunks are finite.
                while (CheckCollision(invader)) { }
            }
        }

        public bool CheckCollision(PixEntity entity)
        {
            if (BoundingBox.Intersects(entity.BoundingBox))
            {
                //there's some overlap so we need to check for pixel overlap
                Rectangle area = new Rectangle(0, 0, chunkWidth, chunkHeight);
                for (int y = 0; y < chunks.GetLength(1); y++)
                {
                    for (int x = 0; x < chunks.GetLength(0); x++)
                    {
                        if (chunks[x, y])
                        {
                            area.X = (int)X + x * chunkWidth;
                            area.Y = (int)Y + y * chunkHeight;

                            // The single shared mask is pointed at this chunk's region, so the
                            // pixel test sees only this chunk's part of the image.
                            mask.MaskOffsetX = image.XOffset + x * chunkWidth;
                            mask.MaskOffsetY = image.YOffset + y * chunkHeight;

                            if (PixelCollision.IntersectPixels(area, mask, entity.BoundingBox, entity.Mask))
                            {
                                chunks[x, y] = false;
                                // Only one chunk is removed per call, even if the entity overlaps
                                // several.
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
