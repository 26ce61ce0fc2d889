/*
 * A lockable door that also draws a number image over its panel.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// Door with a number on it!  *GASP*
    /// </summary>
    public class NumberedDoor : LockableDoor
    {
        PixImage numberImage;

        public NumberedDoor(string numberImage)
        {
            this.numberImage = PixGame.Instance.GetImage(numberImage);
        }

        public override void Draw()
        {
            base.Draw();

            // The number sits five scaled pixels right and four down, at a depth just below the
            // door's.
            Scene.DrawImage(numberImage, X + PixGame.PixelScale * 5, Y + PixGame.PixelScale * 4, Depth - 0.01f);
        }
    }
}
