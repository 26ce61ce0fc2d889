/*
 * Draws a cloud image with one black line of text centred on it. SetScene hands the scene to the
 * text as well, and each Draw re-centres the text on the cloud's midpoint, so the text follows the
 * cloud as it moves.
 */
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// A cloud in the sky carrying one line of the credits.
    /// </summary>
    public class TextCloud : PixEntity
    {
        private PixText text;

        public TextCloud(string line)
        {
            Image = PixGame.Instance.GetImage("TextCloud");
            Depth = 0.5f;
            text = new PixText() { Text = line, Depth = 0.49f, Color = PixColor.Black };
        }

        public override void SetScene(PixScene scene)
        {
            base.SetScene(scene);
            text.SetScene(scene);
        }

        public override void Draw()
        {
            // A hidden cloud draws neither its image nor its text.
            if (!Visible)
            {
                return;
            }
            base.Draw();
            text.X = MidX - text.Width / 2;
            text.Y = MidY - text.Height / 2;
            text.Draw();
        }
    }
}
