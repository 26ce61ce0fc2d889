using Microsoft.Xna.Framework;
using PixelEngine;

namespace AloneXmas
{
    /// <summary>
    /// This class displays a Diaog that contains nonscrolling text.
    /// </summary>
    public class Popup : InputDialog
    {
        #region Constructors
        /// <summary>
        /// Each DialogInput is added in the order passed; with no inputs the popup shows only the
        /// text.
        /// </summary>
        public Popup(string bodyText, params DialogInput[] inputs) :
            base(PixGame.Instance.GetImage("PopupOutlineNinePatch"), new TextBlock(bodyText))
        {
            foreach (DialogInput input in inputs)
            {
                AddInput(input);
            }
        }
        #endregion 
    }
}
