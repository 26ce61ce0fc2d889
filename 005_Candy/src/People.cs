/*
 * Player and Brother are the two costume wearers. Each one's Costume setter rebuilds the animation
 * from the costume's image and replays the sequence that was running, so changing a costume keeps
 * the walk or stand state. Brother also publishes itself as a static singleton when constructed.
 */
using System;
using AdventureLib;
using PixelEngine;

namespace Candy
{
	/// <summary>The girl: she looks like the costume she wears.</summary>
	public class Player : AdventurePlayer
	{
		Costume costume;
		public Costume Costume
		{
			get { return costume; }
			set
			{
				costume = value;
				// On the first assignment, from the constructor, Animation is still null, so the
				// sequence falls back to WalkRight.
				string sequence = Animation != null ? Animation.CurrentSequence.Name : "WalkRight";
				Animation = new PixAnimation(costume.ImageName);
				Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 0, true, Step);
				Animation.AddMirroredSequence("WalkRight", "WalkLeft");
				Animation.PlaySequence(sequence);
			}
		}

		public Player()
		{
			Costume = Costume.GetCostume("Girl");
			RunSpeed = 500 * PixGame.PixelScale;
			Depth = 0.3f;
		}
	}

	/// <summary>
	/// The little brother: wanders the house and follows his sister around; he wears the costume
	/// she picks for him.
	/// </summary>
	public class Brother : BehavingActor
	{
		/// <summary>
		/// Each new Brother replaces this, so it points at the most recently constructed one.
		/// </summary>
		public static Brother Instance { get; private set; }

		Costume costume;
		public Costume Costume
		{
			get { return costume; }
			set
			{
				costume = value;
				string sequence = Animation != null ? Animation.CurrentSequence.Name : "Stand";
				Animation = new PixAnimation(costume.ImageName);
				Animation.AddSequence("Stand", new int[] { 0, 1 }, 0f, false);
				Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 0f, true);
				Animation.AddMirroredSequence("WalkRight", "WalkLeft");
				Animation.PlaySequence(sequence);
			}
		}

		public Brother()
		{
			Instance = this;
			Costume = Costume.GetCostume("Brother");
			Name = "Brother";
			Depth = .19f;
			RunSpeed = 600 * PixGame.PixelScale;
			ObeyObjectBounds = true;
			// Four lines, each with weight 1, so each is equally likely.
			SayTextBucket = new RandomBucket<string>();
			SayTextBucket.Add("Trick or treat!", 1);
			SayTextBucket.Add("I want ALL the candy!", 1);
			SayTextBucket.Add("Happy Halloween, Sis!", 1);
			SayTextBucket.Add("Can we go trick-or-\ntreating now?", 1);
			Behavior = EActorBehavior.Wander;
			CollisionPriority = .5f;
		}
	}
}
