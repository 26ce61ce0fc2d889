// Working replacement for the engine library PixelEngine (written from its callers in this
// project): UI elements, their layout, buttons, menus, dialogs and the states that show them.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using UnityEngine;

namespace PixelEngine
{
	public enum EHorizontalAlignment
	{
		Left, Right, Center, Fill, Stretch
	}

	public enum EVerticalAlignment
	{
		Top, Bottom, Center, Middle, Fill, Stretch
	}

	/// <summary>Where an element was laid out, in screen pixels.</summary>
	public class PixRect
	{
		public float X, Y, Width, Height;
	}

	public class UIElement
	{
		protected float horizontalPadding, verticalPadding;
		bool visible = true;

		public EHorizontalAlignment HorizontalAlignment { get; set; } = EHorizontalAlignment.Center;
		public EVerticalAlignment VerticalAlignment { get; set; } = EVerticalAlignment.Center;
		/// <summary>A fixed size; 0 takes the size of the contents.</summary>
		public float Width { get; set; }
		public float Height { get; set; }
		public float HorizontalPadding { get { return horizontalPadding; } set { horizontalPadding = value; } }
		public float VerticalPadding { get { return verticalPadding; } set { verticalPadding = value; } }
		public PixColor BackgroundColor { get; set; } = PixColor.Transparent;
		public float Alpha { get; set; } = 1f;
		/// <summary>In a stack, takes the space the others leave.</summary>
		public bool Greedy { get; set; }
		public PixRect ContentLayout { get; private set; } = new PixRect();
		PixRect area = new PixRect();

		/// <summary>A hidden element takes no space and gets no input.</summary>
		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					VisibilityChanged();
				}
			}
		}

		public virtual void VisibilityChanged()
		{
		}

		/// <summary>The size the element wants, padding included.</summary>
		public virtual void GetSize(out float width, out float height)
		{
			float w, h;
			MeasureContents(out w, out h);
			width = (Width > 0 ? Width : w) + horizontalPadding * 2;
			height = (Height > 0 ? Height : h) + verticalPadding * 2;
		}

		protected virtual void MeasureContents(out float width, out float height)
		{
			width = height = 0;
		}

		/// <summary>Places the element in an area by its alignments.</summary>
		public void Layout(float x, float y, float width, float height)
		{
			area = new PixRect { X = x, Y = y, Width = width, Height = height };
			float w, h;
			GetSize(out w, out h);
			if (HorizontalAlignment == EHorizontalAlignment.Fill || HorizontalAlignment == EHorizontalAlignment.Stretch)
			{
				w = width;
			}
			if (VerticalAlignment == EVerticalAlignment.Fill || VerticalAlignment == EVerticalAlignment.Stretch)
			{
				h = height;
			}
			float left = HorizontalAlignment == EHorizontalAlignment.Right ? x + width - w
				: HorizontalAlignment == EHorizontalAlignment.Center ? x + (width - w) / 2 : x;
			float top = VerticalAlignment == EVerticalAlignment.Bottom ? y + height - h
				: VerticalAlignment == EVerticalAlignment.Center || VerticalAlignment == EVerticalAlignment.Middle ? y + (height - h) / 2 : y;
			ContentLayout = new PixRect { X = left, Y = top, Width = w, Height = h };
			LayoutContents(left + horizontalPadding, top + verticalPadding, w - horizontalPadding * 2, h - verticalPadding * 2);
		}

		protected virtual void LayoutContents(float x, float y, float width, float height)
		{
		}

		/// <summary>Lays the element out again in the area it had.</summary>
		public void UpdateContentLayout()
		{
			Layout(area.X, area.Y, area.Width, area.Height);
		}

		public bool Contains(Vector2 point)
		{
			return point.X >= ContentLayout.X && point.X < ContentLayout.X + ContentLayout.Width && point.Y >= ContentLayout.Y && point.Y < ContentLayout.Y + ContentLayout.Height;
		}

		/// <summary>Keys and buttons, for the UI that has the input.</summary>
		public virtual void HandleInput(PixInputManager inputManager)
		{
			foreach (UIElement child in VisibleChildren())
			{
				child.HandleInput(inputManager);
			}
		}

		/// <summary>A touch: true when it was used.</summary>
		public virtual bool HandleTouch(PixTouch touch)
		{
			foreach (UIElement child in VisibleChildren())
			{
				if (child.HandleTouch(touch))
				{
					return true;
				}
			}
			return false;
		}

		public virtual bool HandleGesture(PixGesture gesture)
		{
			foreach (UIElement child in VisibleChildren())
			{
				if (child.HandleGesture(gesture))
				{
					return true;
				}
			}
			return false;
		}

		public virtual void Update(float secondsElapsed)
		{
			foreach (UIElement child in VisibleChildren())
			{
				child.Update(secondsElapsed);
			}
		}

		/// <summary>The product of the alphas of the elements being drawn: what is drawn at 0 is not seen.</summary>
		protected static float DrawAlpha = 1f;

		/// <summary>A visible element draws its contents, even at alpha 0 (it may be fading in).</summary>
		public void Draw()
		{
			if (Visible)
			{
				float outer = DrawAlpha;
				DrawAlpha *= Alpha;
				DrawContents();
				DrawAlpha = outer;
			}
		}

		protected virtual void DrawContents()
		{
			foreach (UIElement child in VisibleChildren())
			{
				child.Draw();
			}
		}

		protected virtual IEnumerable<UIElement> GetChildren()
		{
			yield break;
		}

		protected IEnumerable<UIElement> VisibleChildren()
		{
			foreach (UIElement child in new List<UIElement>(GetChildren()))
			{
				if (child != null && child.Visible)
				{
					yield return child;
				}
			}
		}

		/// <summary>The first element of this tree (this one included) of a type.</summary>
		public T Find<T>() where T : UIElement
		{
			if (this is T)
			{
				return (T)this;
			}
			foreach (UIElement child in GetChildren())
			{
				T found = child != null ? child.Find<T>() : null;
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}

	/// <summary>An element holding one child.</summary>
	public class UIElementWrapper : UIElement
	{
		UIElement child;

		public virtual UIElement Child
		{
			get { return child; }
			set { child = value; }
		}

		protected override IEnumerable<UIElement> GetChildren()
		{
			if (Child != null)
			{
				yield return Child;
			}
		}

		protected override void MeasureContents(out float width, out float height)
		{
			width = height = 0;
			if (Child != null && Child.Visible)
			{
				Child.GetSize(out width, out height);
			}
		}

		protected override void LayoutContents(float x, float y, float width, float height)
		{
			if (Child != null)
			{
				Child.Layout(x, y, width, height);
			}
		}
	}

	/// <summary>Children laid over each other, each placed by its own alignments.</summary>
	public class Dock : UIElement
	{
		public List<UIElement> Children { get; set; } = new List<UIElement>();

		protected override IEnumerable<UIElement> GetChildren()
		{
			return Children;
		}

		protected override void MeasureContents(out float width, out float height)
		{
			width = height = 0;
			foreach (UIElement child in VisibleChildren())
			{
				float w, h;
				child.GetSize(out w, out h);
				width = Math.Max(width, w);
				height = Math.Max(height, h);
			}
		}

		protected override void LayoutContents(float x, float y, float width, float height)
		{
			foreach (UIElement child in VisibleChildren())
			{
				child.Layout(x, y, width, height);
			}
		}
	}

	/// <summary>Children one after another; a greedy child takes the space the others leave.</summary>
	public class StackPanel : Dock
	{
		readonly bool vertical;

		protected StackPanel(bool vertical)
		{
			this.vertical = vertical;
		}

		protected override void MeasureContents(out float width, out float height)
		{
			float along = 0, across = 0;
			foreach (UIElement child in VisibleChildren())
			{
				float w, h;
				child.GetSize(out w, out h);
				along += vertical ? h : w;
				across = Math.Max(across, vertical ? w : h);
			}
			width = vertical ? across : along;
			height = vertical ? along : across;
		}

		protected override void LayoutContents(float x, float y, float width, float height)
		{
			float used = 0;
			int greedy = 0;
			foreach (UIElement child in VisibleChildren())
			{
				float w, h;
				child.GetSize(out w, out h);
				used += child.Greedy ? 0 : (vertical ? h : w);
				greedy += child.Greedy ? 1 : 0;
			}
			float spare = greedy > 0 ? Math.Max(0, (vertical ? height : width) - used) / greedy : 0;
			foreach (UIElement child in VisibleChildren())
			{
				float w, h;
				child.GetSize(out w, out h);
				float size = child.Greedy ? spare : (vertical ? h : w);
				if (vertical)
				{
					child.Layout(x, y, width, size);
					y += size;
				}
				else
				{
					child.Layout(x, y, size, height);
					x += size;
				}
			}
		}
	}

	/// <summary>Children one under the other.</summary>
	public class VerticalStack : StackPanel
	{
		public VerticalStack() : base(true)
		{
		}
	}

	/// <summary>Children side by side.</summary>
	public class HorizontalStack : StackPanel
	{
		public HorizontalStack() : base(false)
		{
		}
	}

	public class TextBlock : UIElement
	{
		PixFont font;

		public string Text { get; set; }
		public PixColor TextColor { get; set; } = PixColor.White;

		public PixFont Font
		{
			get { return font ?? PixGame.Instance.DefaultFont; }
			set { font = value; }
		}

		public TextBlock()
		{
		}

		public TextBlock(string text)
		{
			Text = text;
		}

		protected override void MeasureContents(out float width, out float height)
		{
			width = height = 0;
			if (Font != null && !string.IsNullOrEmpty(Text))
			{
				Font.MeasureString(Text, out width, out height);
			}
		}

		protected override void DrawContents()
		{
			if (DrawAlpha > 0 && !string.IsNullOrEmpty(Text))
			{
				TextScreen.DrawString(Text, TextScreenColor.Name(TextColor));
			}
		}
	}

	/// <summary>Colour names the text screen shows beside strings that are not white.</summary>
	public static class TextScreenColor
	{
		public static string Name(PixColor color)
		{
			if (color == PixColor.White)
			{
				return null;
			}
			if (color == PixColor.Yellow)
			{
				return "yellow";
			}
			if (color == PixColor.Orange)
			{
				return "orange";
			}
			return color.R + "," + color.G + "," + color.B;
		}
	}

	public class ImageElement : UIElement
	{
		public PixImage Image { get; set; }
		public float Scale { get; set; } = 1f;
		public Rectangle SourceRectangle { get; set; }
		public PixColor Color { get; set; } = PixColor.White;

		public ImageElement()
		{
		}

		public ImageElement(PixImage image)
		{
			Image = image;
		}

		public ImageElement(string imageName) : this(PixGame.Instance.GetImage(imageName))
		{
		}

		protected override void MeasureContents(out float width, out float height)
		{
			width = height = 0;
			if (Image != null)
			{
				width = (SourceRectangle.IsEmpty ? Image.Width : SourceRectangle.Width) * Scale;
				height = (SourceRectangle.IsEmpty ? Image.Height : SourceRectangle.Height) * Scale;
			}
		}

		protected override void DrawContents()
		{
			if (Image != null && Color.A > 0 && DrawAlpha > 0)
			{
				TextScreen.DrawImage(Image.Name);
			}
		}
	}

	/// <summary>A stretchable border image around its child.</summary>
	public class NinePatch : UIElementWrapper
	{
		public PixImage Image { get; set; }
		public PixColor Color { get; set; } = PixColor.White;

		public NinePatch(PixImage image)
		{
			Image = image;
		}

		protected override void DrawContents()
		{
			if (Image != null && Color.A > 0 && DrawAlpha > 0)
			{
				TextScreen.DrawImage(Image.Name);
			}
			base.DrawContents();
		}
	}

	/// <summary>The game's user interface: default button skins; it is laid out every frame.</summary>
	public class PixUI
	{
		public static PixImage DefaultPressedNinePatch { get; set; }
		public static PixImage DefaultUnpressedNinePatch { get; set; }

		public bool NeedLayoutUpdate { get; set; }
	}

	/// <summary>
	/// A touch area: while touched it presses its input name, and it runs ReleaseAction when let go.
	/// </summary>
	public class TouchButton : UIElementWrapper
	{
		bool pressed;
		readonly HashSet<int> touches = new HashSet<int>();

		public string InputName { get; private set; }
		/// <summary>Off: a second finger does not press the button while one already does.</summary>
		public bool AllowMultiTouch { get; set; } = true;
		public Action ReleaseAction { get; set; }
		public Action PressAction { get; set; }

		public TouchButton(string inputName)
		{
			InputName = inputName;
		}

		public bool Pressed
		{
			get { return pressed; }
			protected set
			{
				if (pressed != value)
				{
					pressed = value;
					PressedChanged();
				}
			}
		}

		protected virtual void PressedChanged()
		{
		}

		public override bool HandleTouch(PixTouch touch)
		{
			bool inside = Contains(touch.Position);
			switch (touch.TouchState)
			{
				case EPixTouchState.JustDown:
				case EPixTouchState.TouchStart:
					if (!inside || (!AllowMultiTouch && touches.Count > 0))
					{
						return false;
					}
					touches.Add(touch.TouchID);
					Pressed = true;
					PixGame.InputManager.AddPressed(InputName);
					if (PressAction != null)
					{
						PressAction();
					}
					return true;
				case EPixTouchState.JustUp:
				case EPixTouchState.TouchEnd:
					if (!touches.Remove(touch.TouchID))
					{
						return false;
					}
					Pressed = touches.Count > 0;
					if (inside && ReleaseAction != null)
					{
						ReleaseAction();
					}
					return true;
				default:
					return touches.Contains(touch.TouchID);
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (Pressed)
			{
				PixGame.InputManager.AddPressed(InputName);
			}
		}
	}

	/// <summary>A touch button drawn inside a nine-patch border; Child gives the border.</summary>
	public class BorderedTouchButton : TouchButton
	{
		readonly NinePatch border = new NinePatch(PixUI.DefaultUnpressedNinePatch);

		public PixImage PressedNinePatch { get; set; } = PixUI.DefaultPressedNinePatch;
		public PixImage UnpressedNinePatch { get; set; } = PixUI.DefaultUnpressedNinePatch;

		public BorderedTouchButton(string inputName) : base(inputName)
		{
			base.Child = border;
		}

		public BorderedTouchButton(string inputName, UIElement content) : this(inputName)
		{
			Child = content;
		}

		/// <summary>Reads as the border; setting it sets what the border holds.</summary>
		public override UIElement Child
		{
			get { return base.Child; }
			set { border.Child = value; }
		}

		protected override void DrawContents()
		{
			border.Image = Pressed ? PressedNinePatch : UnpressedNinePatch;
			base.DrawContents();
		}
	}

	public class TextTouchButton : BorderedTouchButton
	{
		public static float DefaultTextHorizontalPadding { get; set; }
		public static float DefaultTextVerticalPadding { get; set; }

		readonly TextBlock label;

		public TextTouchButton(string inputName) : this(inputName, inputName)
		{
		}

		public TextTouchButton(string inputName, string text) : base(inputName)
		{
			label = new TextBlock(text)
			{
				HorizontalPadding = DefaultTextHorizontalPadding,
				VerticalPadding = DefaultTextVerticalPadding
			};
			Child = label;
		}

		public string Text
		{
			get { return label.Text; }
			set { label.Text = value; }
		}

		public PixColor TextColor
		{
			get { return label.TextColor; }
			set { label.TextColor = value; }
		}

		public PixFont Font
		{
			get { return label.Font; }
			set { label.Font = value; }
		}

		public float TextHorizontalPadding
		{
			get { return label.HorizontalPadding; }
			set { label.HorizontalPadding = value; }
		}

		public float TextVerticalPadding
		{
			get { return label.VerticalPadding; }
			set { label.VerticalPadding = value; }
		}
	}

	/// <summary>A dialog's button: its text, with the key that presses it.</summary>
	public class DialogButton : TextTouchButton
	{
		public DialogButton(string inputName, string text)
			: base(inputName, LabelFor(inputName, text))
		{
		}

		static string LabelFor(string inputName, string text)
		{
			string key = PixGame.InputManager.GetKeyName(inputName);
			return key != null ? text + " [" + key + "]" : text;
		}
	}

	/// <summary>One answer of a dialog: its button's text, the input that picks it, what it does; it closes the dialog unless told not to.</summary>
	public class DialogInput
	{
		public string Text { get; set; }
		public string ButtonName { get; set; }
		public Action Action { get; set; }
		public bool CloseOnInput { get; set; } = true;
	}

	/// <summary>A row of dialog buttons that answers their inputs.</summary>
	public class DialogInputStack : UIElementWrapper
	{
		readonly DialogInput[] inputs;

		/// <summary>Run after an input that closes the dialog.</summary>
		public Action CloseAction { get; set; }

		public DialogInputStack(Dock container, bool vertical, DialogInput[] inputs)
		{
			this.inputs = inputs ?? new DialogInput[0];
			foreach (DialogInput input in this.inputs)
			{
				DialogInput answer = input;
				container.Children.Add(new DialogButton(input.ButtonName, input.Text) { ReleaseAction = () => Answer(answer), HorizontalPadding = PixGame.PixelScale });
			}
			Child = container;
		}

		void Answer(DialogInput input)
		{
			PixGame.InputManager.ClearPressed();
			if (input.CloseOnInput && CloseAction != null)
			{
				CloseAction();
			}
			if (input.Action != null)
			{
				input.Action();
			}
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			foreach (DialogInput input in inputs)
			{
				if (input.ButtonName != null && inputManager.WasClicked(input.ButtonName))
				{
					Answer(input);
					return;
				}
			}
		}
	}

	/// <summary>A popup: content in a nine-patch border with its answers under it.</summary>
	public class InputDialog : NinePatch
	{
		readonly VerticalStack stack = new VerticalStack();
		readonly HorizontalStack buttons = new HorizontalStack();
		readonly List<DialogInput> inputs = new List<DialogInput>();
		DialogInputStack inputStack;

		public Action CloseAction { get; set; }

		public InputDialog(PixImage ninePatch, UIElement content) : base(ninePatch)
		{
			HorizontalPadding = VerticalPadding = PixGame.PixelScale * 3;
			if (content != null)
			{
				stack.Children.Add(content);
			}
			stack.Children.Add(buttons);
			Child = stack;
		}

		public void AddInput(DialogInput input)
		{
			inputs.Add(input);
			buttons.Children.Clear();
			inputStack = new DialogInputStack(buttons, false, inputs.ToArray()) { CloseAction = Close };
			stack.Children[stack.Children.Count - 1] = inputStack;
		}

		void Close()
		{
			if (CloseAction != null)
			{
				CloseAction();
			}
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			base.HandleInput(inputManager);
		}
	}

	public class AboutDialog : InputDialog
	{
		public static string NinePatchImage { get; set; } = "PopupOutlineNinePatch";
		public static string GameNameAndVersion { get; set; }

		public AboutDialog()
			: base(PixGame.Instance.GetImage(NinePatchImage), new TextBlock((GameNameAndVersion ?? "") + "\n\n" + (PixGame.WebsiteURL ?? "")))
		{
			AddInput(new DialogInput { Text = "Continue", ButtonName = "ContinueOrBack", CloseOnInput = true });
		}
	}

	public static class TextBox
	{
		/// <summary>The height of a line of the default font.</summary>
		public static float DefaultTextHeight
		{
			get
			{
				float w, h;
				PixGame.Instance.DefaultFont.MeasureString("Yy", out w, out h);
				return h;
			}
		}
	}

	public class GameMenuItem
	{
		public string Name { get; set; }
		public PixImage Image { get; set; }
		public Action SelectAction { get; set; }
		/// <summary>Acts when the select key is let go rather than when it goes down.</summary>
		public bool WaitForRelease { get; set; }
		/// <summary>The button the menu made for this item.</summary>
		public UIElement UIElement { get; set; }

		public virtual GameMenuButton CreateUI(GameMenu menu)
		{
			return new GameMenuButton(menu, this);
		}
	}

	public class GameMenuButton : UIElementWrapper
	{
		public static PixImage PressedNinePatch { get; set; }
		public static PixImage UnpressedNinePatch { get; set; }

		public GameMenu Menu { get; private set; }
		public GameMenuItem MenuItem { get; private set; }

		public GameMenuButton(GameMenu menu, GameMenuItem item)
		{
			Menu = menu;
			MenuItem = item;
			HorizontalAlignment = EHorizontalAlignment.Fill;
			Child = new TextTouchButton("MenuSelect", item.Name)
			{
				HorizontalAlignment = EHorizontalAlignment.Fill,
				ReleaseAction = () => Menu.DoSelect(MenuItem),
				PressedNinePatch = PressedNinePatch,
				UnpressedNinePatch = UnpressedNinePatch
			};
		}

		/// <summary>The highlight: yellow when selected.</summary>
		public virtual void SetTextColor(PixColor color)
		{
			var button = Child as TextTouchButton;
			if (button != null)
			{
				button.TextColor = color;
			}
		}
	}

	/// <summary>
	/// A list of items, one highlighted: MenuUp and MenuDown move the highlight over the visible
	/// items, MenuSelect picks it, MenuBack runs the back action.
	/// </summary>
	public class GameMenu : VerticalStack
	{
		readonly List<GameMenuItem> items;
		readonly Action backAction;
		bool selectHeld;

		public int SelectedIndex { get; private set; }

		public GameMenu(List<GameMenuItem> items, Action backAction)
		{
			this.items = items;
			this.backAction = backAction;
			foreach (GameMenuItem item in items)
			{
				GameMenuButton button = item.CreateUI(this);
				item.UIElement = button;
				Children.Add(button);
			}
			SelectIndex(0, false);
		}

		public List<GameMenuItem> Items
		{
			get { return items; }
		}

		public GameMenuItem SelectedItem
		{
			get { return SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] : null; }
		}

		public void SelectIndex(int index, bool playSound)
		{
			if (items.Count == 0)
			{
				return;
			}
			index = PixUtil.Mod(index, items.Count);
			for (int tries = 0; tries < items.Count && !IsShown(index); tries++)
			{
				index = PixUtil.Mod(index + 1, items.Count);
			}
			SelectedIndex = index;
			for (int i = 0; i < items.Count; i++)
			{
				((GameMenuButton)items[i].UIElement).SetTextColor(i == index ? PixColor.Yellow : PixColor.White);
			}
			if (playSound)
			{
				PixGame.Instance.PlaySound("MenuMove");
			}
		}

		bool IsShown(int index)
		{
			return items[index].UIElement == null || items[index].UIElement.Visible;
		}

		void Move(int step)
		{
			int index = SelectedIndex;
			for (int tries = 0; tries < items.Count; tries++)
			{
				index = PixUtil.Mod(index + step, items.Count);
				if (IsShown(index))
				{
					break;
				}
			}
			SelectIndex(index, true);
		}

		public void DoSelect(GameMenuItem item)
		{
			PixGame.Instance.PlaySound("MenuSelect");
			if (item.SelectAction != null)
			{
				item.SelectAction();
			}
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			if (inputManager.WasClicked("MenuUp"))
			{
				Move(-1);
			}
			else if (inputManager.WasClicked("MenuDown"))
			{
				Move(1);
			}
			else if (inputManager.WasClicked("MenuBack") && backAction != null)
			{
				PixGame.Instance.PlaySound("MenuBack");
				backAction();
			}
			else if (SelectedItem != null)
			{
				if (!SelectedItem.WaitForRelease && inputManager.WasClicked("MenuSelect"))
				{
					DoSelect(SelectedItem);
				}
				else if (SelectedItem.WaitForRelease)
				{
					bool held = inputManager.IsPressed("MenuSelect");
					if (selectHeld && !held)
					{
						DoSelect(SelectedItem);
					}
					selectHeld = held;
				}
			}
		}
	}

	/// <summary>A state whose screen is a tree of UI elements.</summary>
	public class UIGameState : PixGameState
	{
		public UIElement Element { get; set; }

		/// <summary>The UI that gets the input: the element, unless something covers it.</summary>
		protected virtual UIElement InputElement
		{
			get { return Element; }
		}

		internal override void UpdateInterface(float secondsElapsed)
		{
			UIElement input = InputElement;
			if (input != null && input.Visible)
			{
				input.HandleInput(PixGame.InputManager);
			}
			if (Element != null)
			{
				Element.Update(secondsElapsed);
			}
		}

		internal override void DrawState()
		{
			base.DrawState();
			DrawElement(Element);
		}

		internal static void DrawElement(UIElement element)
		{
			if (element != null)
			{
				element.Layout(0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight);
				element.Draw();
			}
		}

		/// <summary>Hands a touch to the UI on top.</summary>
		public bool HandleTouch(PixTouch touch)
		{
			UIElement input = InputElement;
			return input != null && input.HandleTouch(touch);
		}
	}

	/// <summary>A UI state that can show popups over its element; a popup takes the input.</summary>
	public class PopupGameState : UIGameState
	{
		readonly List<UIElement> popups = new List<UIElement>();
		readonly PixImage popupNinePatch;

		public PopupGameState() : this(null)
		{
		}

		public PopupGameState(PixImage popupNinePatch)
		{
			this.popupNinePatch = popupNinePatch ?? PixUI.DefaultUnpressedNinePatch;
			UpdateWhenPaused = true;
		}

		protected override UIElement InputElement
		{
			get { return popups.Count > 0 ? popups[popups.Count - 1] : Element; }
		}

		public void ShowPopup(string text, params DialogInput[] inputs)
		{
			ShowPopup(new TextBlock(text), inputs);
		}

		public void ShowPopup(UIElement content, params DialogInput[] inputs)
		{
			var dialog = new InputDialog(popupNinePatch, content);
			foreach (DialogInput input in inputs)
			{
				dialog.AddInput(input);
			}
			ShowPopup(dialog);
		}

		public void ShowContinuePopup(string text)
		{
			ShowPopup(text, new DialogInput { Text = "Continue", ButtonName = "ContinueOrBack", CloseOnInput = true });
		}

		public void ShowPopup(UIElement popup)
		{
			var dialog = popup as InputDialog;
			if (dialog != null && dialog.CloseAction == null)
			{
				dialog.CloseAction = () => ClosePopup(dialog);
			}
			PixGame.InputManager.ClearPressed();
			popups.Add(popup);
			popup.Visible = true;
		}

		/// <summary>Closes the popup on top.</summary>
		public void ClosePopup()
		{
			if (popups.Count > 0)
			{
				ClosePopup(popups[popups.Count - 1]);
			}
		}

		/// <summary>A popup closed is hidden.</summary>
		public void ClosePopup(UIElement popup)
		{
			popups.Remove(popup);
			popup.Visible = false;
		}

		public void CloseAllPopups()
		{
			while (popups.Count > 0)
			{
				ClosePopup();
			}
		}

		/// <summary>A state taken off the stack takes its popups with it.</summary>
		public override void Stop()
		{
			base.Stop();
			CloseAllPopups();
		}

		internal override void UpdateInterface(float secondsElapsed)
		{
			base.UpdateInterface(secondsElapsed);
			foreach (UIElement popup in popups.ToArray())
			{
				popup.Update(secondsElapsed);
			}
		}

		internal override void DrawState()
		{
			base.DrawState();
			foreach (UIElement popup in popups.ToArray())
			{
				DrawElement(popup);
			}
		}
	}
}
