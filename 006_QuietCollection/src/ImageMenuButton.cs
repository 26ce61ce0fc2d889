/*
 * Wraps a menu item in an image-and-text touch button that fills its row horizontally and hands
 * its release back to the owning menu as a selection. The constructor builds that button from the
 * item's name, image and text alignment and makes it the only child. It then gives the button the
 * shared pressed and unpressed nine-patches, so LoadContent must assign them first. SetTextColor
 * reaches through that child.
 */
using PixelEngine;

namespace QuietCollection
{
    public class ImageMenuButton : GameMenuButton
    {
        public ImageMenuButton(GameMenu menu, ImageMenuItem item) :
            base(menu, item)
        {
            ImageTextTouchButton button = new ImageTextTouchButton("Blah", item.Name, item.Image, item.TextHorizontalAlignment);
            // Releasing the button selects this button's item through the owning menu.
            button.ReleaseAction = OnClick;
            button.VerticalAlignment = EVerticalAlignment.Center;
            button.HorizontalAlignment = EHorizontalAlignment.Fill;
            button.VerticalPadding = PixGame.PixelScale * 0;
            button.HorizontalPadding = PixGame.PixelScale * 2;
            button.PressedNinePatch = PressedNinePatch;
            button.UnpressedNinePatch = UnpressedNinePatch;
            this.Child = button;
        }

        public override void SetTextColor(PixColor color)
        {
            (Child as ImageTextTouchButton).TextColor = color;
        }

        private void OnClick()
        {
            Menu.DoSelect(MenuItem);
        }

        protected override void DrawContents()
        {
            base.DrawContents();
        }
    }
}
