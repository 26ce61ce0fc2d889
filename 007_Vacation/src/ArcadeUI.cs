/*
 * Supplies arcade-styled UI pieces: text in the arcade pixel font, an initials entry for hi-score
 * tables, and touch buttons whose transparency follows their pressed state. The initials entry
 * keeps one letter index per slot plus the selected slot. Each accepted input redraws it, and the
 * third confirm hands control to FinishAction.
 */
using System;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// Text in the arcade screens' pixel font.
    /// </summary>
    public class ArcadeTextBlock : TextBlock
    {
        public ArcadeTextBlock()
            : this(null)
        {
        }

        public ArcadeTextBlock(string text)
            : base(text)
        {
            Font = PixGame.Instance.GetFont("Bitfont");
        }
    }

    /// <summary>
    /// Three initials for the hi-score table: up and down change the letter, the first arcade
    /// button moves to the next one; after the third FinishAction runs.
    /// </summary>
    public class HiScoreEntryUI : UIElementWrapper
    {
        /// <summary>
        /// Each slot stores an index 0 to 25 into this string.
        /// </summary>
        const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        private int[] letters = new int[3];
        private int position;
        private ArcadeTextBlock text = new ArcadeTextBlock();

        public Action FinishAction { get; set; }

        public string Initials
        {
            get { return "" + Letters[letters[0]] + Letters[letters[1]] + Letters[letters[2]]; }
        }

        public HiScoreEntryUI()
        {
            text.HorizontalAlignment = EHorizontalAlignment.Center;
            Child = text;
        }

        public void Start()
        {
            // Resets to AAA on the first slot; call before each new entry.
            letters = new int[3];
            position = 0;
            UpdateText();
        }

        private void UpdateText()
        {
            string shown = "";
            for (int i = 0; i < letters.Length; i++)
            {
                // The current slot is bracketed: slot 1 holding A, B, A shows " A [B] A ".
                shown += i == position ? "[" + Letters[letters[i]] + "]" : " " + Letters[letters[i]] + " ";
            }
            text.Text = "Enter Initials\n" + shown;
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            if (inputManager.WasClicked("MenuUp"))
            {
                // Wraps around: Z (25) goes to (25+1)%26 = 0, which is A.
                letters[position] = (letters[position] + 1) % Letters.Length;
            }
            else if (inputManager.WasClicked("MenuDown"))
            {
                // Adding the length first keeps the value non-negative: A (0) becomes (0+26-1)%26
                // = 25, which is Z.
                letters[position] = (letters[position] + Letters.Length - 1) % Letters.Length;
            }
            else if (inputManager.WasClicked("ArcadeButton1"))
            {
                position++;
                if (position == letters.Length)
                {
                    // The position is pulled back to the last slot so later input still indexes
                    // inside the array. FinishAction has to be assigned before entry begins.
                    position = letters.Length - 1;
                    FinishAction();
                    return;
                }
            }
            else
            {
                // Any other input leaves the display unchanged with no sound.
                return;
            }
            PixGame.Instance.PlaySound("MenuMove");
            UpdateText();
        }
    }

    /// <summary>
    /// An on-screen button showing an image at the UI scale, see-through while not pressed.
    /// </summary>
    public class ScalableTouchButton : TouchButton
    {
        /// <summary>
        /// Static, so it applies to every button, both at construction and whenever a button is
        /// released.
        /// </summary>
        public static float UnpressedAlpha { get; set; } = 1f;

        public ScalableTouchButton(string inputName, string imageName)
            : base(inputName)
        {
            Child = new ImageElement(imageName) { Scale = ScalableUI.Scale };
            Alpha = UnpressedAlpha;
        }

        protected override void PressedChanged()
        {
            base.PressedChanged();
            Alpha = Pressed ? 1f : UnpressedAlpha;
        }
    }
}
