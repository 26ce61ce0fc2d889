/*
 * Menu item that carries a text alignment and builds an ImageMenuButton as its control.
 */
using PixelEngine;

namespace QuietCollection
{
    public class ImageMenuItem : GameMenuItem
    {
        public EHorizontalAlignment TextHorizontalAlignment { get; set; }

        public override GameMenuButton CreateUI(GameMenu menu)
        {
            return new ImageMenuButton(menu, this);
        }
    }
}
