/*
 * Runs the arcade kid, who moves from cabinet to cabinet, claiming each one's top score as "DJR",
 * and who trades game tokens for a full soda cup. PlayNewCabinet picks a target and walks there,
 * and PlayCabinet then claims that cabinet and sets a timer. Update counts the timer down and
 * starts the cycle again when it runs out. The first conversation uses the talking flag to pause
 * that cycle. Interact and ItemInteract read and write saved flags ("ArcadeKidTalk", "HaveTokens",
 * "BeatDeiter"), so his dialogue changes across play sessions.
 */
using System;
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
	public class ArcadeKid : MovingActor
	{
		/// <summary>
		/// The cabinet he is currently walking to or playing. It is null until PlayNewCabinet first
		/// runs.
		/// </summary>
		private ArcadeCabinet playingCabinet;
		/// <summary>
		/// Time left at the current cabinet. It only counts down while he is standing still and not
		/// talking.
		/// </summary>
		private float playSeconds;
		/// <summary>
		/// True during the first conversation, so Update does not send him off to another cabinet
		/// partway through it.
		/// </summary>
		private bool talking = false;

		public static ArcadeKid Instance { get; private set; }

		public ArcadeKid()
		{
			Instance = this;
			Animation = new PixAnimation("ArcadeKid");
			Animation.AddSequence("Stand", new int[]{ 0 }, 0);
			Animation.AddSequence("Play", new int[]{ 3, 4 }, 0);
			Animation.AddSequence("WalkLeft", new int[]{ 1, 2 }, 1, true);
			Animation.AddMirroredSequence("WalkRight", "WalkLeft");
			Depth = 0.35f;
			CollisionPriority = 0.6f;
			RunSpeed = 200f * PixGame.PixelScale;

			ActionString = "Talk to Deiter Jr.";
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			return item is SodaCup;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return "Give " + item.Name + " to Kid";
		}

		public override void ItemInteract(InventoryItem item)
		{
			// Freezing the player makes the reply and the unfreeze wait for the kid's three-second
			// line. The HaveTokens flag is saved straight away, even though the dialogue is still
			// running.
			SodaCup soda = item as SodaCup;
			if (!soda.Full)
			{
				AdventureGameState.Instance.Player.SayText("I should probably\nget some soda\nin it first!");
			}
			else
			{
				AdventureGameState.Instance.Player.Item = null;
				AdventureGameState.Instance.Player.Freeze();
				SayText("Thanks!\nHere are a bunch\nof game tokens.", 3, () => 
				{
					AdventureGameState.Instance.Player.SayText("Yes!\nNow I can play!");
					AdventureGameState.Instance.Player.Unfreeze();
				});
				PixSaveState.SetBool("HaveTokens", true);
				PixSaveState.Save();
			}
		}

		public override void Interact(RoomObject entity)
		{
			// Checks run from the most advanced story state to the least, so only the first match
			// speaks. For example, a player holding a soda who already has tokens hears "Thanks
			// for the soda!".
			if (entity is AdventurePlayer)
			{
				if (PixSaveState.HasKey("BeatDeiter"))
				{
					SayText("Nobody beats my\nHi Scores!");
					PlayNewCabinet();
				}
				else if (PixSaveState.HasKey("HaveTokens"))
				{
					SayText("Thanks for\nthe soda!");
					PlayNewCabinet();
				}
				else if (AdventureGameState.Instance.Player.Item is SodaCup)
				{
					SayText("Can I have\nthat soda?");
					PlayNewCabinet();
				}
				else if (PixSaveState.HasKey("ArcadeKidTalk"))
				{
					SayText("Get me a soda\nand I'll give you\nsome tokens.");
					PlayNewCabinet();
				}
				else
				{
					// The first talk sets the flag before anything else, so later talks get the
					// short reminder. The kid walks to half his width left of the player's X
					// before Talk runs.
					PixSaveState.SetBool("ArcadeKidTalk", true);
					AdventureGameState.Instance.Player.Freeze();
					GoToX(AdventureGameState.Instance.Player.X - Width / 2, Talk);
				}
			}
		}

		private void Talk()
		{
			talking = true;
			// Releases the cabinet so it is not left marked as in use while he stands and talks.
			if (playingCabinet != null)
			{
				playingCabinet.GamePlayer = null;
			}
			Stop();
			Animation.PlaySequence("Stand");
			SayText("My dad owns\nthis arcade.", 3f, () =>
			{
				SayText("Get me a soda\nand I'll give you\nsome tokens.", 3f, () =>
				{
					// After both lines the player is unfrozen, the talking pause is cleared and he
					// heads for a cabinet again.
					AdventureGameState.Instance.Player.Unfreeze();
					talking = false;
					PlayNewCabinet();
				});
			});
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (!Moving && !talking)
			{
				playSeconds -= secondsElapsed;
				if (playSeconds < 0)
				{
					PlayNewCabinet();
				}
			}
		}

		public void PlayNewCabinet()
		{
			// When leaving a cabinet whose top score is not "DJR", he forces his score onto it and
			// announces it before releasing the cabinet.
			if (playingCabinet != null)
			{
				HiScoreGameState gameState = playingCabinet.GameState as HiScoreGameState;
				if (gameState.HiScores[0].Name != "DJR")
				{
					gameState.EnsureDeiterHiScore();
					SayText("Yes!\nNew Hi Score!");
				}
				playingCabinet.GamePlayer = null;
			}
			ArcadeCabinet newCabinet = null;
			HiScoreGameState newGameState;
			// Prefers a cabinet where he is not on top. With several such cabinets, the loop keeps
			// the last one in list order.
			foreach (ArcadeCabinet cabinet in (AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeCabinets)
			{
				newGameState = cabinet.GameState as HiScoreGameState;
				if (newGameState.HiScores[0].Name != "DJR")
				{
					newCabinet = cabinet;
				}
			}
			// When he tops every cabinet, he picks one at random, redrawing until it differs from
			// the one he just left.
			if (newCabinet == null)
			{
				do
				{
					newCabinet = (AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeCabinets[PixGame.Random.Next((AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeCabinets.Count)];
				}
				while (newCabinet == playingCabinet);
			}
			playingCabinet = newCabinet;
			GoToX(newCabinet.MidX, PlayCabinet);
		}

		private void PlayCabinet()
		{
			// If someone else occupied the cabinet while he was walking there, he chooses a new
			// one instead.
			if (playingCabinet.GamePlayer != null)
			{
				PlayNewCabinet();
			}
			else
			{
				HiScoreGameState gameState = playingCabinet.GameState as HiScoreGameState;
				if (gameState.HiScores[0].Name != "DJR")
				{
					SayText("Huh? I don't have the\nHi Score!");
				}
				Animation.PlaySequence("Play");
				playingCabinet.GamePlayer = this;
				PixGame.Instance.PlaySound("CoinInsert", Volume);
				// Sets how long he stays before Update moves him on.
				playSeconds = 20.0f + PixGame.Random.Next() * 10;
			}
		}
	}
}
