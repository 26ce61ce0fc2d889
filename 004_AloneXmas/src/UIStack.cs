using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using PixelEngine;

namespace AloneXmas
{
    /// <summary>
    /// This is a container that is always the back most element,
    /// and acts as a stack of other UIElements. Only the top
    /// UIElement, which can be obtained through the ActiveElement
    /// property, will participate in input, layout and rendering.
    /// </summary>
    public class UIStack : UIElementWrapper
    {
        #region Fields
        protected Stack<UIElement> elementStack = new Stack<UIElement>();
        #endregion



        #region Properties
        /// <summary>
        /// Throws InvalidOperationException from Stack.Peek when the stack is empty, such as after
        /// Clear.
        /// </summary>
        public UIElement ActiveElement
        {
            get
            {
                return elementStack.Peek();
            }
        }
        #endregion



        #region Methods : Clear()
        /// <summary>
        /// Clears this entire stack, removing any remaining
        /// UserInterfaceElements in the process.
        /// </summary>
        public void Clear()
        {
            elementStack.Clear();

            // The wrapper's Child always mirrors the stack top, so nothing remains displayed once
            // the stack is cleared.
            Child = null;

            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
        #endregion

        #region Methods : PushElement()
        /// <summary>
        /// Pushes a UIElement onto this stack.
        /// </summary>
        /// <param name="element">The UIElement to push.</param>
        public void PushElement(UIElement element)
        {
            elementStack.Push(element);

            Child = element;

            // Any change to the displayed child flags the user interface to redo layout on its
            // next pass.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
        #endregion


        #region Methods : PopElement()
        /// <summary>
        /// Pops the top UIElement off the top of this stack.
        /// </summary>
        public void PopElement()
        {
            // Popping an empty stack is a no-op rather than an exception.
            if (elementStack.Count > 0)
            {
                elementStack.Pop();
            }

            // Shows the element that is now on top, or nothing if the stack emptied.
            if (elementStack.Count > 0)
            {
                Child = elementStack.Peek();
            }
            else
            {
                Child = null;
            }

            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
        #endregion
    }
}
