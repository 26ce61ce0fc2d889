/*
 * Shuttles the truck between LeftStopX and RightStopX, waiting fifteen seconds at each stop, while
 * a looping song plays unless the save holds IceCreamTruckSpeakerSilenced. Interacting while
 * PlayerOnTop is set and the song is not silenced writes that key and stops the song. PlayerOnTop
 * also pauses the waiting countdown.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// Drives between its stop on the beach front and its stop under the hotel balcony, waiting at
    /// each, its song playing until the player disconnects the speaker on its roof.
    /// </summary>
    public class IceCreamTruck : MovingActor
    {
        public static IceCreamTruck Instance { get; private set; }

        public float LeftStopX { get; set; }
        public float RightStopX { get; set; }

        /// <summary>
        /// Set while the player stands on the roof; the truck waits until the player is off.
        /// </summary>
        public bool PlayerOnTop { get; set; }

        private PixSoundInstance song;
        /// <summary>
        /// The first departure comes after fifteen seconds of standing still.
        /// </summary>
        private float waitSeconds = 15;

        private static bool Silenced
        {
            // Read from the save state on each use, so once silenced the truck stays quiet, and a
            // truck added later never starts the song.
            get { return PixSaveState.HasKey("IceCreamTruckSpeakerSilenced"); }
        }

        public override string ActionString
        {
            get { return PlayerOnTop && !Silenced ? "Disconnect Speaker" : base.ActionString; }
        }

        public override string LookAtString
        {
            get { return Silenced ? "Blissful silence." : "That song is\ndriving me crazy!"; }
        }

        public IceCreamTruck()
        {
            Instance = this;
            Animation = new PixAnimation("IceCreamTruck");
            Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 0, true);
            Animation.AddMirroredSequence("WalkRight", "WalkLeft");
            Name = "Ice Cream Truck";
            RunSpeed = 250 * PixGame.PixelScale;
            IgnoreBounds = true;
            Depth = 0.5f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            if (!Silenced)
            {
                song = PixGame.Instance.StartSound("IceCream", true, 0);
            }
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            StopSong();
        }

        private void StopSong()
        {
            if (song != null)
            {
                song.Stop();
                song = null;
            }
        }

        public override void Interact(RoomObject entity)
        {
            // These are the same two conditions that ActionString checks, so any other use falls
            // through to the base behaviour.
            if (entity is AdventurePlayer && PlayerOnTop && !Silenced)
            {
                PixSaveState.SetBool("IceCreamTruckSpeakerSilenced", true);
                PixSaveState.Save();
                StopSong();
                PlaySound("DefaultItem");
                AdventureGameState.Instance.Player.SayText("Ahhh...\nSweet silence.");
            }
            else
            {
                base.Interact(entity);
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (song != null)
            {
                // Keeps the song's volume matched to the truck's Volume each frame.
                song.SetVolume(Volume);
            }

            // The countdown pauses rather than resets while the player is on the roof, and resumes
            // where it was once they step off.
            if (!Moving && !PlayerOnTop)
            {
                waitSeconds -= secondsElapsed;
                if (waitSeconds < 0)
                {
                    // Alternates stops by the last destination: after heading to RightStopX it
                    // goes to LeftStopX, and from any other destination, such as LeftStopX, it
                    // goes to RightStopX.
                    GoToX(DestinationX == RightStopX ? LeftStopX : RightStopX);
                    waitSeconds = 15;
                }
            }
        }
    }
}
