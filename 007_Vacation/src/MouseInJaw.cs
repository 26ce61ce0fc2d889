/*
 * The prize mouse falls under gravity and is stopped on the floor line BaseY. A bounce sound plays
 * once its impact speed, divided by 20 PixGame pixel-scale units and capped at 1, exceeds a
 * quarter. Landing within 15 scaled pixels of the left edge pops the game state and tells
 * CabinetJaw to disperse the mouse.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using PixelEngine.Utility;

namespace Vacation
{
    public class MouseInJaw : PixEntity
    {
        public MouseInJaw()
        {
            Image = PixGame.Instance.GetImage("MouseInJaw");

            Gravity = JawGame.PixelScale * 11 * 11;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if(Y > JawGame.Instance.BaseY - this.Height)
            {
                Y = JawGame.Instance.BaseY - this.Height;

                float val = System.Math.Min(Speed / (PixGame.PixelScale * 20), 1);
                if (val > .25f)
                {
                    PixGame.Instance.PlaySound("Bounce", val);
                }

                DY = 0;

                if(X < JawGame.Instance.ArcadeScreenRectangle.X + JawGame.PixelScale * 15)
                {
                    PixGame.Instance.PopGameState();
                    CabinetJaw.Instance.DisperseMouse();
                }
            }
        }
    }
}
