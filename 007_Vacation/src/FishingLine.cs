/*
 * A line links two entities, and both are cast to IFishingLineEndpoint for their Offset. Update
 * pulls the controlled entity's horizontal speed toward the controlling endpoint with a force that
 * grows with the cube of the gap. It also snaps the controlled entity back if the gap exceeds
 * MaxDist. Draw stamps one scaled pixel block per row, from the endpoint with the larger Y toward
 * the smaller. Sideways steps thin out along the way, which bends the line.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class FishingLine : RoomObject
    {
        PixEntity controllingObject;
        PixEntity controlledObject;
        PixImage image;
        Microsoft.Xna.Framework.Rectangle rect;
        int pixelScale;

        public float MaxDist { get; set; }
        public float SkipFactor { get; set; }

        public FishingLine(PixEntity controllingObject, PixEntity controlledObject)
            : this(controllingObject, controlledObject, PixGame.PixelScale)
        {
            // Color gets an alpha of 0.4, which the three-argument constructor does not set.
            Color = new PixColor(1, 1, 1, 0.4f);
        }

        public FishingLine(PixEntity controllingObject, PixEntity controlledObject, int pixelScale)
        {
            this.controllingObject = controllingObject;
            this.controlledObject = controlledObject;
            this.pixelScale = pixelScale;
            // The image is a single white pixel, and rect is one pixelScale square, so each draw
            // call is one scaled block.
            rect = new Microsoft.Xna.Framework.Rectangle(0, 0, pixelScale, pixelScale);
            image = PixGame.Instance.SingleWhitePixelImage;
            MaxDist = pixelScale * 10;
            SkipFactor = 0.2f;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // Positive when the controlling endpoint has the greater X.
            float diff = controllingObject.X + (controllingObject as IFishingLineEndpoint).Offset.X - (controlledObject.X + (controlledObject as IFishingLineEndpoint).Offset.X);
            // Example: a gap of 4 scaled pixels over 1/60 s gives 4³ = 64, times 0.3 and 1/60, so
            // about 0.32 is added to DX.
            float change = (float)Math.Pow(Math.Abs(diff) / pixelScale, 3) * secondsElapsed * 0.3f;


            if (diff > 0)
            {
                controlledObject.DX += change;
            }
            else
            {
                controlledObject.DX -= change;
            }

            // Clamping moves X only and leaves DX alone, so the gap never exceeds MaxDist after
            // Update.
            if (diff > MaxDist)
            {
                controlledObject.X = controllingObject.X + (controllingObject as IFishingLineEndpoint).Offset.X - MaxDist - (controlledObject as IFishingLineEndpoint).Offset.X;
            }
            else if (diff < -MaxDist)
            {
                controlledObject.X = controllingObject.X + (controllingObject as IFishingLineEndpoint).Offset.X + MaxDist - (controlledObject as IFishingLineEndpoint).Offset.X;
            }
        }

        public override void Draw()
        {
            PixEntity from = controllingObject;
            PixEntity to = controlledObject;

            // The swap leaves `to` as the endpoint with the larger Y, and drawing starts from it.
            if (from.Y > to.Y)
            {
                from = controlledObject;
                to = controllingObject;
            }

            float y = to.Y + (to as IFishingLineEndpoint).Offset.Y;
            float toY = from.Y + (from as IFishingLineEndpoint).Offset.Y;
            float x = to.X + (to as IFishingLineEndpoint).Offset.X;
            float toX = from.X + (from as IFishingLineEndpoint).Offset.X;

            float dist = toX - x;
            // xFactor is the vertical-to-horizontal span ratio times SkipFactor. Example: a
            // vertical span of 100 and a horizontal span of 20 with factor 0.2 give 1. Then skip
            // grows 1, 2, 3, and the sideways steps come every row, then every 2 rows, then every
            // 3, which forms a curve.
            float xFactor = Math.Abs(toY - y) / Math.Abs(dist) * SkipFactor;
            float skip = 0;
            float skipCounter = 1;

            while (y >= toY)
            {
                // Positions are snapped to the pixel grid so the blocks line up.
                float newX = (float)Math.Round(x / pixelScale) * pixelScale;
                float newY = (float)Math.Round(y / pixelScale) * pixelScale;

                scene.DrawImage(image, newX, newY, (float)0.19f, ref rect, Color);

                if (skipCounter >= skip)
                {
                    skipCounter = 1;
                    skip += xFactor;

                    if (dist > 0)
                    {
                        // Sideways steps stop once newX reaches toX, so the line never passes the
                        // far endpoint horizontally.
                        if (newX < toX)
                        {
                            x += pixelScale;
                        }
                    }
                    else
                    {
                        if (newX > toX)
                        {
                            x -= pixelScale;
                        }
                    }
                }
                else
                {
                    skipCounter++;
                }

                y -= pixelScale;
            }
        }
    }
}
