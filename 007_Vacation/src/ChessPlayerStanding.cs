/*
 * Plays the enraged standing chess player while the seagull has their piece. In Rage it makes the
 * player remark once when first present in the room, shouts random complaints, and checks pixel
 * collision with ChessPiece.Instance. On contact it removes the piece and cheers. When its line
 * ends it removes itself and calls ChessGame.Instance.ResumeGame.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;
namespace Vacation
{
    public class ChessPlayerStanding : Speaker
    {
        float speakSeconds;

        RandomBucket<string> speechBucket = new RandomBucket<string>();

        bool playerCommented = false;

        /// <summary>
        /// Also allowed to speak when the player is in the room to the left, so the shouting
        /// carries across.
        /// </summary>
        public override bool CanSpeak()
        {
            return base.CanSpeak() || AdventureGameState.Instance.CurrentRoom == Room.GetRoomToLeft();
        }

        public ChessPlayerStanding()
        {
            Animation = new PixAnimation("ChessPlayerStanding");
            Animation.AddSequence("Rage", new int[] { 0, 0, 0, 1, 0, 1 }, 1, true);
            Animation.AddSequence("Cheer", new int[] { 1 }, 1, true);

            speechBucket.Add("Give that piece back!");
            speechBucket.Add("We can't play\nwithout that piece!");
            speechBucket.Add("Blasted Seagull!");
            speechBucket.Add("Our game is ruined!");
            speechBucket.Add("$@*#&!");
            Name = "Chess Player";
            LookAtString = "The seagull stole\none of their chess pieces.";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            Animation.PlaySequence("Rage");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Once cheering, the remark, the taunts and the piece check are skipped, so the piece
            // is removed only once.
            if (Animation.CurrentSequence.Name == "Cheer")
            {
                return;
            }

            if (!playerCommented && Room == AdventureGameState.Instance.CurrentRoom)
            {
                AdventureGameState.Instance.Player.SayText("Looks like the seagull\ntook one of their pieces...");
                playerCommented = true;
            }

            speakSeconds -= secondsElapsed;
            if (speakSeconds < 0)
            {
                SayText(speechBucket.Choose(), 2);
                // speakSeconds starts at 0, so the first shout comes on the first frame. Later
                // shouts wait 2 seconds plus up to 4 more, scaled by Next().
                speakSeconds = 2 + PixGame.Random.Next() * 4;
            }

            if (PixelCollision.CheckCollision(this, ChessPiece.Instance))
            {
                ChessPiece.Instance.CollisionEnabled = false;
                Room.RemoveObject(ChessPiece.Instance);
                Animation.PlaySequence("Cheer");
                // The callback given to SayText removes this object and restarts the seated game.
                SayText("Yes!\nNow we can play!", 3, () =>
                {
                    Room.RemoveObject(this);                                        
                    ChessGame.Instance.ResumeGame();
                });
            }
        }
    }
}
