using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// A window seen side on from inside a room: two frames, closed and open.
    /// </summary>
    public class SideWindow : Window
    {
        public SideWindow(string imageName)
        {
            PixImage image = PixGame.Instance.GetImage(imageName);
            Animation = new PixAnimation(image, image.Width / 2, image.Height);
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Open", new int[] { 1 });
        }
    }
}
