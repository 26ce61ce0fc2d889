using Microsoft.Xna.Framework.Input;

using PixelEngine;

namespace AloneXmas
{
    /// <summary>
    /// Pops the topmost element off the stack when the Back button
    /// is pressed, after letting the active element handle input.
    /// </summary>
    public class BackPopStack : UIStack
    {
        #region Methods : HandleInput
        public override void HandleInput(PixInputManager inputManager)
        {
            // The active element handles input first, before the stack may pop it.
            base.HandleInput(inputManager);

            if (PixGame.InputManager.WasPressed("MenuBack"))
            {
                // The bottom element is never popped by Back, so the stack keeps at least one
                // screen.
                if (elementStack.Count > 1)
                {
                    PopElement();

                    PixGame.Instance.PlaySound("MenuBack");
                }
            }
        }
        #endregion
    }
}
