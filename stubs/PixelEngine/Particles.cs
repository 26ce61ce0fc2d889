// Working replacement for the engine library PixelEngine (written from its callers in this
// project): particles and object pools.
using System;
using System.Collections.Generic;

namespace PixelEngine
{
	public class PixParticle
	{
		public float X { get; set; }
		public float Y { get; set; }
		public float DX { get; set; }
		public float DY { get; set; }
		public float Depth { get; set; }
		public PixColor Color { get; set; }
		public float Alpha { get; set; } = 1f;
		public float Age { get; set; }
		public float Life { get; set; }
		public int Frame { get; set; }
		public PixParticleType Type { get; internal set; }
	}

	/// <summary>How a kind of particle lives: Duration 0 lives until UpdateParticle ends it.</summary>
	public class PixParticleType
	{
		public float Duration { get; set; }
		public float DurationRand { get; set; }
		public bool Fade { get; set; }
		public int[] Frames { get; set; }

		public virtual void InitParticle(PixParticle particle)
		{
			particle.Life = Duration + PixGame.Random.Next() * DurationRand;
			if (Frames != null && Frames.Length > 0)
			{
				particle.Frame = Frames[PixGame.Random.Next(Frames.Length)];
			}
		}

		/// <summary>Moves the particle; false ends it.</summary>
		public virtual bool UpdateParticle(PixParticle particle, float secondsElapsed)
		{
			particle.X += particle.DX * secondsElapsed;
			particle.Y += particle.DY * secondsElapsed;
			return true;
		}
	}

	/// <summary>Particles thrown with a velocity that fall by gravity and stop on the BaseY floor.</summary>
	public class SimplePhysicsParticle : PixParticleType
	{
		public float DX { get; set; }
		public float DY { get; set; }
		public float VelocityRand { get; set; }
		public float Gravity { get; set; }
		public float BaseY { get; set; } = float.MaxValue;

		public override void InitParticle(PixParticle particle)
		{
			base.InitParticle(particle);
			particle.DX += DX + (PixGame.Random.Next() * 2 - 1) * VelocityRand;
			particle.DY += DY + (PixGame.Random.Next() * 2 - 1) * VelocityRand;
		}

		public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
		{
			particle.DY += Gravity * secondsElapsed;
			base.UpdateParticle(particle, secondsElapsed);
			if (particle.Y > BaseY)
			{
				particle.Y = BaseY;
				particle.DX = particle.DY = 0;
			}
			return true;
		}
	}

	/// <summary>Particles that drift down, swaying side to side, until the BaseY floor.</summary>
	public class DriftParticle : PixParticleType
	{
		public float DriftDX { get; set; }
		public float DriftDY { get; set; }
		/// <summary>How fast the sway turns, in radians a second.</summary>
		public float DriftDelta { get; set; }
		public float BaseY { get; set; } = float.MaxValue;

		public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
		{
			particle.DX = DriftDX * (float)Math.Sin(particle.Age * DriftDelta + particle.Frame);
			particle.DY = DriftDY;
			base.UpdateParticle(particle, secondsElapsed);
			if (particle.Y > BaseY)
			{
				particle.Y = BaseY;
			}
			return true;
		}
	}

	/// <summary>Particles drawn as frames of an image.</summary>
	public class PixParticleSystem
	{
		readonly Dictionary<string, PixParticleType> types = new Dictionary<string, PixParticleType>();
		protected readonly List<PixParticle> particles = new List<PixParticle>();
		readonly int maxParticles;
		PixScene scene;

		public PixImage Image { get; private set; }
		public int FrameWidth { get; private set; }
		public int FrameHeight { get; private set; }

		public PixParticleSystem(PixImage image, int frameWidth, int frameHeight, int maxParticles)
		{
			Image = image;
			FrameWidth = frameWidth;
			FrameHeight = frameHeight;
			this.maxParticles = maxParticles;
		}

		public int Count
		{
			get { return particles.Count; }
		}

		public IList<PixParticle> Particles
		{
			get { return particles.AsReadOnly(); }
		}

		public void SetScene(PixScene scene)
		{
			this.scene = scene;
		}

		protected PixScene Scene
		{
			get { return scene ?? PixGame.Instance.Scene; }
		}

		public void AddParticleType(string name, PixParticleType type)
		{
			types[name] = type;
		}

		public PixParticleType GetParticleType(string name)
		{
			return types[name];
		}

		public void Emit(string type, float x, float y, float depth, PixColor color)
		{
			Emit(type, x, y, 0, 0, depth, color);
		}

		public PixParticle Emit(string type, float x, float y, float dx, float dy, float depth, PixColor color)
		{
			if (particles.Count >= maxParticles)
			{
				particles.RemoveAt(0);
			}
			var particle = new PixParticle { X = x, Y = y, DX = dx, DY = dy, Depth = depth, Color = color, Type = types[type] };
			particle.Type.InitParticle(particle);
			particles.Add(particle);
			return particle;
		}

		/// <summary>One particle for each solid pixel of a mask, each pixelScale screen pixels big.</summary>
		public void EmitFromMask(string type, float x, float y, float depth, PixMask mask, int pixelScale, int width, int height)
		{
			for (int j = 0; j < height; j += pixelScale)
			{
				for (int i = 0; i < width; i += pixelScale)
				{
					if (mask.IsSolid(i, j))
					{
						Emit(type, x + i, y + j, 0, 0, depth, mask.Image.GetPixel(i + mask.MaskOffsetX, j + mask.MaskOffsetY));
					}
				}
			}
		}

		public void Update(float secondsElapsed)
		{
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				PixParticle particle = particles[i];
				particle.Age += secondsElapsed;
				bool alive = particle.Type.UpdateParticle(particle, secondsElapsed) && (particle.Life <= 0 || particle.Age < particle.Life);
				if (particle.Type.Fade && particle.Life > 0)
				{
					particle.Alpha = Math.Max(0, 1 - particle.Age / particle.Life);
				}
				if (!alive)
				{
					particles.RemoveAt(i);
				}
			}
		}

		public virtual void Draw()
		{
			if (Image == null)
			{
				return;
			}
			foreach (PixParticle particle in particles)
			{
				Scene.DrawImage(Image.Name, particle.X, particle.Y, FrameWidth, FrameHeight, particle.Depth, particle.Color * particle.Alpha, false);
			}
		}

		public void Clear()
		{
			particles.Clear();
		}
	}

	/// <summary>Particles of single art pixels, pixelScale screen pixels square (too small for the text screen).</summary>
	public class PixelParticleSystem : PixParticleSystem
	{
		public int PixelScale { get; private set; }

		public PixelParticleSystem(int pixelScale, int maxParticles) : base(null, pixelScale, pixelScale, maxParticles)
		{
			PixelScale = pixelScale;
		}
	}

	public interface IPixObjectPool
	{
		PixObject ObtainPixObject();
		void ReleasePixObject(PixObject obj);
	}

	/// <summary>Objects made once and handed out again: Obtain initializes the object it gives.</summary>
	public class PixObjectPool<T> : IPixObjectPool where T : PixObject, new()
	{
		readonly Stack<T> free = new Stack<T>();

		public PixObjectPool(int initialSize)
		{
			for (int i = 0; i < initialSize; i++)
			{
				free.Push(new T());
			}
		}

		public T ObtainObject()
		{
			T obj = free.Count > 0 ? free.Pop() : new T();
			obj.Initialize();
			return obj;
		}

		public void ReleaseObject(T obj)
		{
			if (!free.Contains(obj))
			{
				free.Push(obj);
			}
		}

		public PixObject ObtainPixObject()
		{
			return ObtainObject();
		}

		public void ReleasePixObject(PixObject obj)
		{
			ReleaseObject((T)obj);
		}
	}
}
