// Working replacement for the engine library PixelEngine (written from its callers in this
// project): scenes and their objects, entities, animation, collision, fades and scripted
// sequences. Drawing goes to Unity's text screen: each image by name, back to front.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using UnityEngine;

namespace PixelEngine
{
	/// <summary>Anything a scene holds: it updates and draws every frame while in the scene.</summary>
	public class PixObject
	{
		public PixScene Scene { get; private set; }

		/// <summary>The scene that holds the object, set by the scene itself.</summary>
		internal PixScene Owner { get; set; }

		public virtual void SetScene(PixScene scene)
		{
			Scene = scene;
		}

		public virtual void AddedToGame()
		{
		}

		public virtual void RemovedFromGame()
		{
		}

		public virtual void Update(float secondsElapsed)
		{
		}

		public virtual void Draw()
		{
		}

		/// <summary>Called when a pool hands the object out again.</summary>
		public virtual void Initialize()
		{
		}
	}

	/// <summary>An image drawn at a place, scale and depth (lower depth is in front).</summary>
	public class PixDrawable : PixObject
	{
		public PixImage Image { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Scale { get; set; } = 1f;
		/// <summary>Midway by default: the games set 0.3 "in front of most everything".</summary>
		public float Depth { get; set; } = 0.5f;
		public PixColor Color { get; set; } = PixColor.White;
		public bool Visible { get; set; } = true;
		/// <summary>Screen coordinates: the camera does not move it.</summary>
		public bool DrawAbsolute { get; set; }

		float? fixedWidth, fixedHeight;
		protected PixScene scene;
		protected Rectangle srcRectangle;

		public PixDrawable()
		{
		}

		public PixDrawable(PixImage image)
		{
			Image = image;
		}

		public PixDrawable(string imageName) : this(PixGame.Instance.GetImage(imageName))
		{
		}

		/// <summary>The scene it draws in; subclasses may point it at another.</summary>
		public new PixScene Scene
		{
			get { return scene; }
		}

		public override void SetScene(PixScene scene)
		{
			base.SetScene(scene);
			this.scene = scene;
		}

		/// <summary>The part of the image drawn; setting it sets the drawn size.</summary>
		public Rectangle SrcRectangle
		{
			get { return srcRectangle; }
			set
			{
				srcRectangle = value;
				if (!value.IsEmpty)
				{
					Width = value.Width;
					Height = value.Height;
				}
			}
		}

		/// <summary>The image's size times the scale, unless set.</summary>
		public virtual float Width
		{
			get { return fixedWidth ?? (Image != null ? Image.Width * Scale : 0); }
			set { fixedWidth = value; }
		}

		public virtual float Height
		{
			get { return fixedHeight ?? (Image != null ? Image.Height * Scale : 0); }
			set { fixedHeight = value; }
		}

		public override void Draw()
		{
			if (Visible && Image != null && Scene != null)
			{
				Scene.DrawImage(Image.Name, X, Y, Width, Height, Depth, Color, DrawAbsolute);
			}
		}
	}

	/// <summary>A nine-patch image stretched over its Width and Height.</summary>
	public class NinePatchDrawable : PixDrawable
	{
		public NinePatchDrawable(PixImage image)
		{
			Image = image;
		}
	}

	/// <summary>A string drawn in the default font.</summary>
	public class PixText : PixDrawable
	{
		readonly System.Text.StringBuilder text = new System.Text.StringBuilder();

		public PixFont Font { get; set; }

		public PixText()
		{
		}

		public PixText(string text)
		{
			Text = text;
		}

		public string Text
		{
			get { return text.ToString(); }
			set { text.Clear().Append(value); }
		}

		public void Append(string value)
		{
			text.Append(value);
		}

		public void Append(char value)
		{
			text.Append(value);
		}

		PixFont UsedFont
		{
			get { return Font ?? PixGame.Instance.DefaultFont; }
		}

		public override float Width
		{
			get
			{
				float w, h;
				UsedFont.MeasureString(Text, out w, out h);
				return w * Scale;
			}
		}

		public override float Height
		{
			get
			{
				float w, h;
				UsedFont.MeasureString(Text, out w, out h);
				return h * Scale;
			}
		}

		public override void Draw()
		{
			if (Visible && Scene != null && text.Length > 0)
			{
				Scene.DrawString(Text, X, Y, Width, Height, Depth, Color, DrawAbsolute);
			}
		}
	}

	/// <summary>The shape an entity collides with: the opaque pixels of an image.</summary>
	public class PixMask
	{
		public PixImage Image { get; private set; }
		/// <summary>Where the mask starts inside its image.</summary>
		public int MaskOffsetX { get; set; }
		public int MaskOffsetY { get; set; }

		public PixMask(PixImage image)
		{
			Image = image;
		}

		/// <summary>The size of one frame, for a mask made from an animation (0: the whole image).</summary>
		public int FrameWidth { get; set; }
		public int FrameHeight { get; set; }

		public int Width
		{
			get { return FrameWidth > 0 ? FrameWidth : Image.Width - MaskOffsetX; }
		}

		public int Height
		{
			get { return FrameHeight > 0 ? FrameHeight : Image.Height - MaskOffsetY; }
		}

		public bool IsSolid(int x, int y)
		{
			return Image.GetPixel(x + MaskOffsetX, y + MaskOffsetY).A > 0;
		}
	}

	/// <summary>An object with a bounding box that joins a collision group.</summary>
	public class PixCollidableObject : PixDrawable
	{
		protected PixMask mask;
		protected float width, height;

		public string CollisionGroup { get; private set; }
		public float CollisionPriority { get; set; } = 0.5f;
		public virtual bool CollisionEnabled { get; set; } = true;

		public void SetCollisionGroup(string group)
		{
			CollisionGroup = group;
		}

		public virtual Rectangle BoundingBox
		{
			get { return new Rectangle((int)X, (int)Y, (int)Width, (int)Height); }
		}

		public PixMask Mask
		{
			get { return mask; }
			set { mask = value; }
		}

		public override float Width
		{
			get { return width; }
			set { width = value; }
		}

		public override float Height
		{
			get { return height; }
			set { height = value; }
		}

		/// <summary>The box a mask covers on this object, or its bounding box.</summary>
		public Rectangle GetMaskBox(PixMask mask)
		{
			if (mask == null)
			{
				return BoundingBox;
			}
			return new Rectangle((int)X, (int)Y, mask.Width, mask.Height);
		}
	}

	/// <summary>A game object: an image or an animation that moves by DX, DY and gravity.</summary>
	public class PixEntity : PixCollidableObject
	{
		PixImage image;
		PixAnimation animation;
		float scale = 1f;

		public float DX { get; set; }
		public float DY { get; set; }
		public float Gravity { get; set; }
		/// <summary>Drawn flipped left to right.</summary>
		public bool Mirrored { get; set; }

		public new PixImage Image
		{
			get { return image; }
			set
			{
				image = value;
				base.Image = value;
				UpdateSize();
			}
		}

		public PixAnimation Animation
		{
			get { return animation; }
			set
			{
				animation = value;
				UpdateSize();
			}
		}

		public new float Scale
		{
			get { return scale; }
			set
			{
				scale = value;
				base.Scale = value;
				UpdateSize();
			}
		}

		/// <summary>The size of the animation's frame, or of the image, times the scale.</summary>
		void UpdateSize()
		{
			if (animation != null)
			{
				width = animation.FrameWidth * scale;
				height = animation.FrameHeight * scale;
			}
			else if (image != null)
			{
				width = image.Width * scale;
				height = image.Height * scale;
			}
		}

		public Vector2 Position
		{
			get { return new Vector2(X, Y); }
		}

		/// <summary>Collides by the solid pixels of its image, or of another image.</summary>
		public void GenerateCollisionMaskFromImage()
		{
			GenerateCollisionMaskFromImage(Image);
		}

		public void GenerateCollisionMaskFromImage(PixImage maskImage)
		{
			mask = new PixMask(maskImage);
		}

		/// <summary>Collides by the solid pixels of the animation's current frame.</summary>
		public void GenerateCollisionMaskFromAnimation()
		{
			mask = new PixMask(animation.Image) { FrameWidth = animation.FrameWidth, FrameHeight = animation.FrameHeight };
			UpdateMaskFromAnimation();
		}

		/// <summary>Points the mask at the frame the animation shows now.</summary>
		public void UpdateMaskFromAnimation()
		{
			Rectangle frame = animation.CurrentFrameRectangle;
			mask.MaskOffsetX = frame.X;
			mask.MaskOffsetY = frame.Y;
		}

		public float MidX
		{
			get { return X + width / 2; }
			set { X = value - width / 2; }
		}

		public float MidY
		{
			get { return Y + height / 2; }
			set { Y = value - height / 2; }
		}

		public Vector2 MidPoint
		{
			get { return new Vector2(MidX, MidY); }
			set { MidX = value.X; MidY = value.Y; }
		}

		public float Speed
		{
			get { return (float)Math.Sqrt(DX * DX + DY * DY); }
		}

		public float GetDistance(PixEntity other)
		{
			return GetDistance(other.MidX, other.MidY);
		}

		public float GetDistance(float x, float y)
		{
			float dx = MidX - x, dy = MidY - y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>Moves by the velocity, pulls by gravity and plays the animation.</summary>
		public override void Update(float secondsElapsed)
		{
			DY += Gravity * secondsElapsed;
			X += DX * secondsElapsed;
			Y += DY * secondsElapsed;
			if (animation != null)
			{
				animation.Update(secondsElapsed);
			}
		}

		public override void Draw()
		{
			if (!Visible || Scene == null)
			{
				return;
			}
			if (animation != null && animation.Image != null)
			{
				Scene.DrawImage(animation.DrawName, X, Y, width, height, Depth, Color, DrawAbsolute);
			}
			else if (image != null)
			{
				Scene.DrawImage(image.Name, X, Y, width, height, Depth, Color, DrawAbsolute);
			}
		}
	}

	/// <summary>A named run of animation frames.</summary>
	public class PixSequence
	{
		public string Name { get; set; }
		public int[] Frames { get; set; }
		/// <summary>Frames a second; 0 holds the frame.</summary>
		public float AnimationSpeed { get; set; }
		public bool Loop { get; set; }
		public bool Mirrored { get; set; }
		public Action FrameAction { get; set; }
	}

	/// <summary>Frames of a sprite sheet played as named sequences.</summary>
	public class PixAnimation
	{
		readonly Dictionary<string, PixSequence> sequences = new Dictionary<string, PixSequence>();
		float frameTime;

		public PixImage Image { get; private set; }
		public int FrameWidth { get; private set; }
		public int FrameHeight { get; private set; }
		public PixSequence CurrentSequence { get; private set; }
		/// <summary>The index into the current sequence's frames.</summary>
		public int CurrentFrame { get; private set; }
		/// <summary>A sequence that does not loop has shown its last frame.</summary>
		public bool Finished { get; private set; }

		public PixAnimation(string imageName) : this(PixGame.Instance.GetImage(imageName))
		{
		}

		public PixAnimation(PixImage image) : this(image, image.SpriteWidth, image.SpriteHeight)
		{
		}

		public PixAnimation(PixImage image, int frameWidth, int frameHeight)
		{
			Image = image;
			FrameWidth = frameWidth;
			FrameHeight = frameHeight;
		}

		/// <summary>The size of one frame.</summary>
		public int SpriteWidth
		{
			get { return FrameWidth; }
		}

		public int SpriteHeight
		{
			get { return FrameHeight; }
		}

		/// <summary>The current frame and how far it has run to the next, e.g. 2.5.</summary>
		public float CurrentPosition
		{
			get { return CurrentFrame + frameTime; }
		}

		/// <summary>Where the current frame lies in the sheet.</summary>
		public Rectangle SpriteSubRectangle
		{
			get { return CurrentFrameRectangle; }
		}

		public PixImage SpriteSheetImage
		{
			get { return Image; }
			set { Image = value; }
		}

		/// <summary>What the text screen shows: the image and the sequence playing.</summary>
		public string DrawName
		{
			get { return CurrentSequence != null ? Image.Name + ":" + CurrentSequence.Name : Image.Name; }
		}

		public void AddSequence(string name, int[] frames)
		{
			AddSequence(name, frames, 0, false, null);
		}

		public void AddSequence(string name, int[] frames, float speed)
		{
			AddSequence(name, frames, speed, false, null);
		}

		public void AddSequence(string name, int[] frames, float speed, bool loop)
		{
			AddSequence(name, frames, speed, loop, null);
		}

		public void AddSequence(string name, int[] frames, float speed, bool loop, Action frameAction)
		{
			sequences[name] = new PixSequence { Name = name, Frames = frames, AnimationSpeed = speed, Loop = loop, FrameAction = frameAction };
			if (CurrentSequence == null)
			{
				PlaySequence(name);
			}
		}

		/// <summary>The same frames as another sequence, drawn flipped.</summary>
		public void AddMirroredSequence(string name, string sourceName)
		{
			PixSequence source = sequences[sourceName];
			sequences[name] = new PixSequence { Name = name, Frames = source.Frames, AnimationSpeed = source.AnimationSpeed, Loop = source.Loop, Mirrored = !source.Mirrored, FrameAction = source.FrameAction };
		}

		/// <summary>Plays a sequence from its start; the one already playing goes on.</summary>
		public void PlaySequence(string name)
		{
			if (CurrentSequence == null || CurrentSequence.Name != name)
			{
				PlaySequence(name, 0, true);
			}
		}

		/// <summary>Switches to a sequence at a position (a frame and its fraction), unless it is playing.</summary>
		public void PlaySequence(string name, float startFrame)
		{
			PlaySequence(name, startFrame, false);
		}

		public void PlaySequence(string name, float startFrame, bool restart)
		{
			PixSequence sequence = sequences[name];
			if (!restart && CurrentSequence == sequence)
			{
				return;
			}
			CurrentSequence = sequence;
			CurrentFrame = Math.Min((int)startFrame, sequence.Frames.Length - 1);
			frameTime = Math.Max(0, startFrame - (int)startFrame);
			Finished = false;
		}

		public void SetFrame(int index)
		{
			if (CurrentSequence != null)
			{
				CurrentFrame = Math.Max(0, Math.Min(index, CurrentSequence.Frames.Length - 1));
				frameTime = 0;
			}
		}

		public void RandomizeFrame()
		{
			if (CurrentSequence != null)
			{
				SetFrame(PixGame.Random.Next(CurrentSequence.Frames.Length));
			}
		}

		/// <summary>A random frame, its timing kept: sprites started together go on stepping together.</summary>
		public void RandomizeFrameLocked()
		{
			if (CurrentSequence != null)
			{
				CurrentFrame = PixGame.Random.Next(CurrentSequence.Frames.Length);
			}
		}

		/// <summary>
		/// Advances by the sequence's speed. The frame action runs on each step of a looping
		/// sequence, and once when a sequence that does not loop is done (at once for one that
		/// cannot advance).
		/// </summary>
		public void Update(float secondsElapsed)
		{
			PixSequence sequence = CurrentSequence;
			if (sequence == null || sequence.Frames.Length == 0 || Finished)
			{
				return;
			}
			if (sequence.AnimationSpeed <= 0)
			{
				if (!sequence.Loop && CurrentFrame == sequence.Frames.Length - 1)
				{
					Complete(sequence);
				}
				return;
			}
			frameTime += secondsElapsed * sequence.AnimationSpeed;
			while (frameTime >= 1 && CurrentSequence == sequence && !Finished)
			{
				frameTime -= 1;
				if (CurrentFrame + 1 < sequence.Frames.Length)
				{
					CurrentFrame++;
				}
				else if (sequence.Loop)
				{
					CurrentFrame = 0;
				}
				else
				{
					Complete(sequence);
					break;
				}
				if (sequence.Loop && sequence.FrameAction != null)
				{
					sequence.FrameAction();
				}
			}
		}

		void Complete(PixSequence sequence)
		{
			Finished = true;
			if (sequence.FrameAction != null)
			{
				sequence.FrameAction();
			}
		}

		/// <summary>Where frame N of a sheet lies: frames run left to right, then down.</summary>
		public static Rectangle GetFrameRectangle(PixImage image, int frameWidth, int frameHeight, int frameIndex)
		{
			int columns = Math.Max(1, image.Width / Math.Max(1, frameWidth));
			return new Rectangle((frameIndex % columns) * frameWidth, (frameIndex / columns) * frameHeight, frameWidth, frameHeight);
		}

		public Rectangle CurrentFrameRectangle
		{
			get
			{
				int frame = CurrentSequence != null && CurrentSequence.Frames.Length > 0 ? CurrentSequence.Frames[CurrentFrame] : 0;
				return GetFrameRectangle(Image, FrameWidth, FrameHeight, frame);
			}
		}
	}

	/// <summary>
	/// The objects of a scene with a camera: they update and draw each frame. Draw calls are put
	/// in depth order (lower depth in front) and shown on the text screen if in view.
	/// </summary>
	public class PixScene
	{
		struct DrawCall
		{
			public string Text;
			public string Image;
			public string Color;
			public float Depth;
			public int Order;
			public bool Cover;
		}

		readonly List<PixObject> objects = new List<PixObject>();
		readonly List<DrawCall> drawCalls = new List<DrawCall>();

		public float CameraX { get; set; }
		public float CameraY { get; set; }
		public float CameraDX { get; set; }
		public float CameraDY { get; set; }
		/// <summary>While enabled, only what lies inside this screen rectangle is drawn.</summary>
		public Rectangle ScissorRectangle { get; set; }
		public bool ScissorEnabled { get; set; }

		public IList<PixObject> Objects
		{
			get { return objects.AsReadOnly(); }
		}

		public void AddObject(PixObject obj)
		{
			AddObject(obj, true);
		}

		public void AddObject(PixObject obj, bool addNow)
		{
			if (obj.Owner == this)
			{
				return;
			}
			if (obj.Owner != null)
			{
				obj.Owner.RemoveObject(obj);
			}
			objects.Add(obj);
			obj.Owner = this;
			obj.SetScene(this);
			obj.AddedToGame();
		}

		public void RemoveObject(PixObject obj)
		{
			if (objects.Remove(obj))
			{
				obj.Owner = null;
				obj.RemovedFromGame();
			}
		}

		public void RemoveAllObjects()
		{
			RemoveAllObjectsExcept(null);
		}

		public void RemoveAllObjectsExcept(PixObject keep)
		{
			foreach (PixObject obj in objects.ToArray())
			{
				if (obj != keep)
				{
					RemoveObject(obj);
				}
			}
		}

		public virtual void Update(float secondsElapsed)
		{
			CameraX += CameraDX * secondsElapsed;
			CameraY += CameraDY * secondsElapsed;
			foreach (PixObject obj in objects.ToArray())
			{
				if (obj.Owner == this)
				{
					obj.Update(secondsElapsed);
				}
			}
		}

		public virtual void Draw()
		{
			drawCalls.Clear();
			foreach (PixObject obj in objects.ToArray())
			{
				obj.Draw();
			}
			var calls = new List<DrawCall>(drawCalls);
			if (!PixGame.SuppressDepthSort)
			{
				calls.Sort((a, b) => a.Depth != b.Depth ? b.Depth.CompareTo(a.Depth) : a.Order.CompareTo(b.Order));
			}
			float cover = float.MaxValue;
			foreach (DrawCall call in calls)
			{
				if (call.Cover)
				{
					cover = Math.Min(cover, call.Depth);
				}
			}
			foreach (DrawCall call in calls)
			{
				if (call.Cover || call.Depth > cover)
				{
					continue;
				}
				if (call.Text != null)
				{
					TextScreen.DrawString(call.Text, call.Color);
				}
				else
				{
					TextScreen.DrawImage(call.Image);
				}
			}
		}

		bool InView(float x, float y, float width, float height, bool absolute)
		{
			if (!absolute)
			{
				x -= CameraX;
				y -= CameraY;
			}
			if (ScissorEnabled && !ScissorRectangle.Intersects(new Rectangle((int)x, (int)y, (int)Math.Max(width, 1), (int)Math.Max(height, 1))))
			{
				return false;
			}
			return x < PixGame.Instance.ScreenWidth && y < PixGame.Instance.ScreenHeight && x + Math.Max(width, 1) > 0 && y + Math.Max(height, 1) > 0;
		}

		public void DrawImage(string name, float x, float y, float width, float height, float depth, PixColor color, bool absolute)
		{
			if (color.A > 0 && InView(x, y, width, height, absolute))
			{
				drawCalls.Add(new DrawCall { Image = name, Depth = depth, Order = drawCalls.Count });
			}
		}

		public void DrawString(string text, float x, float y, float width, float height, float depth, PixColor color, bool absolute)
		{
			if (color.A > 0 && InView(x, y, width, height, absolute))
			{
				drawCalls.Add(new DrawCall { Text = text, Color = TextScreenColor.Name(color), Depth = depth, Order = drawCalls.Count });
			}
		}

		/// <summary>A colour over the whole screen: opaque, it hides what lies behind its depth.</summary>
		public void DrawCover(float depth, PixColor color)
		{
			if (color.A == 255)
			{
				drawCalls.Add(new DrawCall { Cover = true, Depth = depth, Order = drawCalls.Count });
			}
		}

		public void DrawImage(PixImage image, float x, float y, float depth)
		{
			DrawImage(image, x, y, depth, PixColor.White);
		}

		public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle source)
		{
			DrawImage(image, x, y, depth, ref source, PixColor.White);
		}

		public void DrawImage(PixImage image, float x, float y, float depth, PixColor color)
		{
			DrawImage(image.Name, x, y, image.Width, image.Height, depth, color, false);
		}

		public void DrawImage(PixImage image, float x, float y, float depth, PixColor color, float scale)
		{
			DrawImage(image.Name, x, y, image.Width * scale, image.Height * scale, depth, color, false);
		}

		public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle source, PixColor color)
		{
			DrawImage(image.Name, x, y, source.Width, source.Height, depth, color, false);
		}

		public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle source, PixColor color, float scale)
		{
			DrawImage(image.Name, x, y, source.Width * scale, source.Height * scale, depth, color, false);
		}

		/// <summary>Screen coordinates, at a scale.</summary>
		public void DrawImageAbsolute(PixImage image, float x, float y, float depth, PixColor color, float scale)
		{
			DrawImage(image.Name, x, y, image.Width * scale, image.Height * scale, depth, color, true);
		}

		/// <summary>Screen coordinates, stretched over a rectangle.</summary>
		public void DrawImageAbsolute(PixImage image, float depth, ref Rectangle destination, PixColor color)
		{
			DrawImage(image.Name, destination.X, destination.Y, destination.Width, destination.Height, depth, color, true);
		}

		/// <summary>
		/// Of the objects in a group whose boxes overlap this one's, the one with the highest
		/// collision priority, the nearest of those if several share it.
		/// </summary>
		/// <summary>An object of the group whose box overlaps this one's, or null.</summary>
		public PixCollidableObject CheckCollision(PixCollidableObject self, string group)
		{
			return CheckClosestCollision(self, null, group, null);
		}

		/// <summary>The enabled objects of a group, as they are now.</summary>
		public List<PixCollidableObject> GetCollisionGroup(string group)
		{
			var found = new List<PixCollidableObject>();
			foreach (PixObject obj in objects)
			{
				var other = obj as PixCollidableObject;
				if (other != null && other.CollisionGroup == group && other.CollisionEnabled)
				{
					found.Add(other);
				}
			}
			return found;
		}

		public PixCollidableObject CheckClosestCollision(PixCollidableObject self, string group)
		{
			return CheckClosestCollision(self, null, group, null);
		}

		public PixCollidableObject CheckClosestCollision(PixCollidableObject self, PixMask mask, string group, Func<PixCollidableObject, bool> filter)
		{
			Rectangle box = self.GetMaskBox(mask);
			PixCollidableObject best = null;
			float bestDistance = 0;
			foreach (PixObject obj in objects)
			{
				var other = obj as PixCollidableObject;
				if (other == null || other == self || other.CollisionGroup != group || !other.CollisionEnabled || other.Owner != this)
				{
					continue;
				}
				Rectangle otherBox = other.BoundingBox;
				if (!box.Intersects(otherBox) || (filter != null && !filter(other)))
				{
					continue;
				}
				float dx = (box.Center.X - otherBox.Center.X), dy = (box.Center.Y - otherBox.Center.Y);
				float distance = dx * dx + dy * dy;
				if (best == null || other.CollisionPriority > best.CollisionPriority || (other.CollisionPriority == best.CollisionPriority && distance < bestDistance))
				{
					best = other;
					bestDistance = distance;
				}
			}
			return best;
		}
	}

	/// <summary>The scene the pixel-art games use: art pixels drawn at the game's PixelScale.</summary>
	public class PixPixelScene : PixScene
	{
	}

	public static class PixelCollision
	{
		/// <summary>Whether two objects' boxes overlap; never for a missing or disabled one.</summary>
		public static bool CheckCollision(PixCollidableObject a, PixCollidableObject b)
		{
			return a != null && b != null && a.CollisionEnabled && b.CollisionEnabled && a.BoundingBox.Intersects(b.BoundingBox);
		}

		/// <summary>Whether the solid pixels of two masks overlap where the entities stand.</summary>
		public static bool CheckCollision(PixEntity a, PixMask maskA, PixEntity b, PixMask maskB)
		{
			return IntersectPixels(a.GetMaskBox(maskA), maskA, b.GetMaskBox(maskB), maskB);
		}

		/// <summary>Whether two rectangles share a pixel that is solid in both masks (no mask: all solid).</summary>
		public static bool IntersectPixels(Rectangle rectA, PixMask maskA, Rectangle rectB, PixMask maskB)
		{
			Rectangle overlap = Rectangle.Intersect(rectA, rectB);
			for (int y = overlap.Top; y < overlap.Bottom; y++)
			{
				for (int x = overlap.Left; x < overlap.Right; x++)
				{
					bool solidA = maskA == null || maskA.IsSolid(x - rectA.X, y - rectA.Y);
					bool solidB = maskB == null || maskB.IsSolid(x - rectB.X, y - rectB.Y);
					if (solidA && solidB)
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// A colour over the whole screen that fades: CurrentValue 1 is clear, 0 fully covered. A new
	/// one covers the screen until it fades in.
	/// </summary>
	public class ScreenFade : PixObject
	{
		float target, rate;

		public PixColor FadeColor { get; set; }
		public float Depth { get; set; }
		public float CurrentValue { get; private set; }

		public ScreenFade(PixColor color, float depth)
		{
			FadeColor = color;
			Depth = depth;
		}

		public bool Fading
		{
			get { return CurrentValue != target; }
		}

		public void FadeIn(float seconds)
		{
			FadeTo(1f, seconds);
		}

		public void FadeOut(float seconds)
		{
			FadeTo(0f, seconds);
		}

		void FadeTo(float value, float seconds)
		{
			target = value;
			if (seconds <= 0)
			{
				CurrentValue = value;
				rate = 0;
			}
			else
			{
				rate = 1f / seconds;
			}
		}

		public override void Update(float secondsElapsed)
		{
			if (CurrentValue < target)
			{
				CurrentValue = Math.Min(target, CurrentValue + rate * secondsElapsed);
			}
			else if (CurrentValue > target)
			{
				CurrentValue = Math.Max(target, CurrentValue - rate * secondsElapsed);
			}
		}

		public override void Draw()
		{
			if (CurrentValue < 1 && Scene != null)
			{
				Scene.DrawCover(Depth, FadeColor * (1 - CurrentValue));
			}
		}
	}

	/// <summary>One step of a scripted sequence.</summary>
	public class SequenceStep
	{
		/// <summary>The step ends after this long, unless FinishCheck ends it first.</summary>
		public float StepLengthSeconds { get; set; }
		public Action StartAction { get; set; }
		public Func<ScriptedSequence, bool> FinishCheck { get; set; }
	}

	/// <summary>Steps run one after another: each starts with its action and ends by time or check.</summary>
	public class ScriptedSequence : PixObject
	{
		int stepIndex = -1;

		public IList<SequenceStep> Steps { get; set; } = new List<SequenceStep>();
		public bool RemoveFromSceneOnFinish { get; set; }
		public float StepSeconds { get; private set; }
		public bool Started { get { return stepIndex >= 0; } }
		public bool Finished { get { return Steps != null && stepIndex >= Steps.Count; } }

		public SequenceStep CurrentStep
		{
			get { return stepIndex >= 0 && stepIndex < Steps.Count ? Steps[stepIndex] : null; }
		}

		public void Start()
		{
			stepIndex = -1;
			NextStep();
		}

		void NextStep()
		{
			stepIndex++;
			StepSeconds = 0;
			SequenceStep step = CurrentStep;
			if (step != null && step.StartAction != null)
			{
				step.StartAction();
			}
			if (Finished && RemoveFromSceneOnFinish && Scene != null)
			{
				Scene.RemoveObject(this);
			}
		}

		/// <summary>Runs the current step; a sequence not yet started starts here.</summary>
		public override void Update(float secondsElapsed)
		{
			if (!Started)
			{
				Start();
			}
			SequenceStep step = CurrentStep;
			if (step == null)
			{
				return;
			}
			StepSeconds += secondsElapsed;
			bool done;
			if (step.FinishCheck != null)
			{
				done = step.FinishCheck(this) || (step.StepLengthSeconds > 0 && StepSeconds >= step.StepLengthSeconds);
			}
			else
			{
				done = StepSeconds >= step.StepLengthSeconds;
			}
			if (done && step == CurrentStep)
			{
				NextStep();
			}
		}
	}
}
