/*
 * Bordered touch button whose content is a padded dock holding an image element and then a text
 * label. The constructor builds the dock and adds both elements in that order. TextColor reads and
 * writes the label's colour directly, so it works as soon as construction finishes.
 */
using PixelEngine;

namespace QuietCollection
{
    public class ImageTextTouchButton : BorderedTouchButton
    {
        private Dock dock;
        private TextBlock textBlock;
        private ImageElement imageElement;

        public PixColor TextColor
        {
            get
            {
                return this.textBlock.TextColor;
            }
            set
            {
                this.textBlock.TextColor = value;
            }
        }

        public ImageTextTouchButton(string name, string text, PixImage image, EHorizontalAlignment textHorizontalAlignment) :
            base(name)
        {
            this.dock = new Dock();
            this.dock.HorizontalPadding = dock.VerticalPadding = 6;
            this.Child = this.dock;

            imageElement = new ImageElement(image);
            this.dock.Children.Add(imageElement);

            // The "SmallFont" font must already be registered, which LoadContent does before any
            // game state is built.
            textBlock = new TextBlock(text)
                {
                    Font = PixGame.Instance.GetFont("SmallFont"),
                };
            textBlock.HorizontalAlignment = textHorizontalAlignment;
            textBlock.HorizontalPadding = 15;
            textBlock.VerticalPadding = 3;
            this.dock.Children.Add(textBlock);
        }

        protected override void DrawContents()
        {
            (this.Child as NinePatch).Color = Pressed ? PixColor.Yellow : PixColor.White;
            base.DrawContents();
        }
    }
}
