/*
 * Builds a sleepy, wandering child actor who nags the player about unfinished Christmas chores and
 * goes to bed once they are done. Tickling him through Interact calls StartWander, which checks
 * the living room's stocking, presents and end-table flags. When all three hold, GoToBed sets
 * ReadyForBed and sends him toward his bed, and Update then waits for the collision with that bed
 * to finish the job. The static Instance refers to the most recently built Brother.
 */
using AdventureLib;
using PixelEngine;
using System;

namespace AloneXmas
{
    public class Brother : BehavingActor
    {
        public static Brother Instance { get; private set; }
        public bool InBed { get; private set; }

        public bool ReadyForBed { get; private set; }

		public Brother()
		{
			Instance = this;

            Animation = new PixAnimation("BrotherPyjamas");
            Animation.AddSequence("Stand", new int[] { 0, 1 }, 0f, false);
            Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 0f, true, Step);
            Animation.AddMirroredSequence("WalkRight", "WalkLeft");
            // The speed is taken from DX once, at construction, so later changes in DX do not
            // alter it here.
            Animation.CurrentSequence.AnimationSpeed = Math.Abs(DX) * .02f;
            Depth = .19f;
            RunSpeed=600 * PixGame.PixelScale;
            ObeyObjectBounds = true;
            SayTextBucket = new RandomBucket<String>();
			SayTextBucket.Add("I love Xmas!", 1);
            SayTextBucket.Add("What did you buy me\nfor Xmas?",1);
            SayTextBucket.Add("When is Santa coming?", 1);
            SayTextBucket.Add("I was a good boy\nthis year!", 1);
            SayTextBucket.Add("Ho ho ho!",1);
            SayTextBucket.Add("Merry Xmas, Sis!", 1);
            // Starts with a line break because SaySomething puts the player's item name in front
            // of it, so the break falls right after the name.
            SayTextBucket.Add("\nmy Xmas present?",1);
            Behavior = EActorBehavior.Sleepy;
            ActionString = "Tickle Brother";
            FollowSpeakProbability = .01f;
            CollisionPriority = .5f; // just below the player!
		}

		public void Activate()
		{
			StartFindObject(AdventureGameState.Instance.Player);
		}


        private void Step()
        {
        }
        public override void Interact(RoomObject entity)
        {
            SayText("Hee hee!", 2f);

            StartWander();
        }

        public override void StartWander()
        {
                
                base.StartWander();

                // This is checked on every wander start, so he heads to bed on the first wander
                // after the stockings, presents and end table are all ready.
                if (((LivingRoom)AdventureGameState.Instance.GetRoom("LivingRoom")).Stockings.HasBrother && ((LivingRoom)AdventureGameState.Instance.GetRoom("LivingRoom")).XmasTree.XmasPresents.HasBrother && ((LivingRoom)AdventureGameState.Instance.GetRoom("LivingRoom")).EndTable.ReadyForSanta)
                {
                    GoToBed();
                }
        }

        private void GoToBed()
        {

            ReadyForBed = true;

            SayText("I'm going to bed!",2f);

            // He drops whatever he carries before heading for the bed object in the BedroomBrother
            // room.
            Item = null;
            StartFindObject(((BedroomBrother)AdventureGameState.Instance.GetRoom("BedroomBrother")).BrotherBed);
        }

        protected override void SaySomething()
        {
            // He stays quiet while the player is talking, so their speech does not overlap.
            if (AdventureGameState.Instance.Player.Speaking)
                return;


            String speakText=null;
            // Unmet chores are tried in the order stocking, presents, Santa's table, and each is
            // used only when its own PixGame.Random.Next() draw is below 0.25. If none is picked,
            // a line comes from the bucket.
            if (!((LivingRoom)AdventureGameState.Instance.GetRoom("LivingRoom")).Stockings.HasBrother && PixGame.Random.Next()<0.25f)
            {
                if (PixGame.Random.Next() < .5f)
                {
                    speakText = "Where is my\nXmas Stocking?";
                }
                else
                {
                    speakText = "Have you seen\nmy Xmas Stocking?";
                }

            }

            else if (!((LivingRoom)AdventureGameState.Instance.GetRoom("LivingRoom")).XmasTree.XmasPresents.HasBrother && PixGame.Random.Next() < 0.25f)
            {
                speakText = "I don't think all\nof my presents are\nunder the tree!";

            }
            else if (!((LivingRoom)AdventureGameState.Instance.GetRoom("LivingRoom")).EndTable.ReadyForSanta && PixGame.Random.Next() < 0.25f)
            {
                speakText = "Are we going to\nleave milk and\ncookies for Santa?";
            }

            if (speakText == null)
            {
                speakText = SayTextBucket.Choose();

                if (speakText.EndsWith("present?"))
                {

                    // The present line needs an item name, so with empty hands he says nothing
                    // this time.
                    if (AdventureGameState.Instance.Player.Item == null)
                    {
                        return;
                    }
                    // "Are those " is used only for items that are both plural-named and
                    // divisible; every other item gets "Is that ".
                    speakText = (AdventureGameState.Instance.Player.Item.IsNamePlural && AdventureGameState.Instance.Player.Item.IsDivisible ? "Are those " : "Is that ")
                        + AdventureGameState.Instance.Player.Item.Name + speakText;
                }
            }
            SayText(speakText, 2f);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // ok, now we are colliding with our BroBed
            if (collidingEntity is BrotherBed && ReadyForBed )
            {
                collidingEntity.Animation.PlaySequence("BrotherInBed");

                (collidingEntity as BrotherBed).LookAtString = "He's finally in bed!";
                // After he is taken out of the game, InBed records that he reached the bed.
                PixGame.Instance.RemoveObject(this);
                InBed = true;
            }
        }
    }
}
