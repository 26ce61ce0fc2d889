/*
 * Table obstacle drawn in two layers: a foreground image on the entity and a background drawable
 * at depth .65, which Draw renders first. Collision comes from a separate mask image. When added,
 * the table gets an ornament from GetBreakable, sets it on the tabletop at a random X and adds it
 * to the game. On removal it removes that ornament if it is still unbroken, then calls the
 * ReleaseToPool hook.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class Table : KarateObstacle
    {
        private PixDrawable background;

        public Table() : this(PixGame.Instance.GetImage("TableFG"), PixGame.Instance.GetImage("TableBG"))
        {
        }

        private SlideBreakableObstacle breakable = null;

        public Table(PixImage fgImage, PixImage bgImage)
        {
            this.Image = fgImage;
           
            this.background = new PixDrawable
            {
                Image = bgImage,
            };
            this.background.Depth = .65f;
            
            this.GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("TableMask"));

            this.Y = KarateGame.Instance.FloorOffset - this.Image.Height;
            this.Gravity = 0;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // The background joins the table's scene on each add.
            this.background.SetScene(this.scene);

            // The result is used directly below, so a subclass must return an obstacle here.
            this.breakable = this.GetBreakable();
            // Sits on the tabletop with one scaled pixel of overlap, at a depth .01 above the
            // table's.
            this.breakable.Y = this.Y - this.breakable.Image.Height + KarateGame.PixelScale;
            this.breakable.Depth = this.Depth + .01f;

            // Random X across the top. If Next returns a value in [0,1), a 40-wide table and a
            // 10-wide ornament give X from the table's X up to X plus 30.
            this.breakable.X = this.X + PixGame.Random.Next() * (this.Width - this.breakable.Width);

            PixGame.Instance.AddObject(this.breakable);
        }

        protected virtual SlideBreakableObstacle GetBreakable()
        {
            return null;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            // A smashed ornament has already removed itself; Broken prevents removing it a second
            // time.
            if (this.breakable != null && !this.breakable.Broken)
            {
                PixGame.Instance.RemoveObject(this.breakable);
            }

            this.ReleaseToPool();
        }

        protected virtual void ReleaseToPool()
        {
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (this.X < PixGame2D.Instance.CameraX - this.Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        public override void Draw()
        {
            // Keeps the background pinned to the table before drawing it.
            this.background.X = this.X;
            this.background.Y = this.Y;
            this.background.Draw();

            base.Draw();
        }
    }
}
