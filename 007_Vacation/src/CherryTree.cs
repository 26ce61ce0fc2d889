/*
 * Scenery tree that stands on the floor in a foreground or background layer and now and then sheds
 * a petal particle from one of its flower spots. A pooled tree picks its layer in Initialize
 * through the IsForeground setter, which sets both height and depth. Update emits the petals and
 * asks the game to remove the tree once it has scrolled off the left edge, and RemovedFromGame
 * then returns it to Pool.
 */
using System;
using PixelEngine;
using PixelEngine.Particles;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class CherryTree : PixEntity
    {
        public static PixelEngine.PixObjectPool<CherryTree> Pool = new PixelEngine.PixObjectPool<CherryTree>(5);

        /// <summary>
        /// Weights 1 and 2, so about one tree in three is foreground.
        /// </summary>
        private static RandomBucket<bool> foregroundBucket = new RandomBucket<bool>().Add(true, 1).Add(false, 2);
        /// <summary>
        /// Petal spawn points in unscaled image pixels; Update multiplies them by PixelScale.
        /// </summary>
        private static Vector2[] flowerOffsets = new Vector2[]{ new Vector2(2, 7), new Vector2(9, 10), new Vector2(12, 2), new Vector2(4, 3)};
        /// <summary>
        /// Equal weights, so each of the four offsets is as likely as the others.
        /// </summary>
        private static RandomBucket<int> flowerBucket = new RandomBucket<int>().Add(0, 2).Add(1, 2).Add(2, 2).Add(3, 2);

        private bool isForeground;
        public bool IsForeground
        {
            get
            {
                return this.isForeground;
            }
            // Reads Image.Height, so the image must already be set, as the constructor does. A
            // foreground tree sits 11 scaled pixels lower than a floor-aligned image at depth .25;
            // a background tree sits 6 higher at .75.
            set
            {
                this.isForeground = value;

                if (this.isForeground)
                {
                    this.Y = KarateGame.Instance.FloorOffset - this.Image.Height + KarateGame.PixelScale * 11;
                    this.Depth = .25f;
                }
                else 
                {
                    this.Y = KarateGame.Instance.FloorOffset - this.Image.Height - KarateGame.PixelScale * 6;
                    this.Depth = .75f;
                }
            }
        }

        public CherryTree()
        {
            this.Image = PixGame.Instance.GetImage("CherryBlossom");

            this.Gravity = 0;
        }

        public override void Initialize()
        {
            base.Initialize();

            this.IsForeground = foregroundBucket.Choose();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // A fresh roll every frame, so how often petals fall depends on the frame rate.
            if (PixGame.Random.Next() < .02f)
            {
                Vector2 flowerOffset = flowerOffsets[flowerBucket.Choose()];

                // Depth minus .001 keeps the petal off the tree's exact depth value.
                KarateGame.Instance.KarateParticleSystem.Emit(this.IsForeground ? "PetalForeground" : "PetalBackground", this.X + flowerOffset.X * KarateGame.PixelScale, this.Y + flowerOffset.Y * KarateGame.PixelScale, this.Depth - .001f, new PixColor(224, 169, 192, 255));
            }

            // True only once the whole image is past the camera's left edge.
            if (this.X < PixGame2D.Instance.CameraX - this.Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
