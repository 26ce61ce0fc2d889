/*
 * Plays a looping wave sound from an invisible object, starting silent when added to the game.
 * Each Update sets the loop's volume to the object's Volume, and the loop is stopped and released
 * when the object is removed.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class OceanSound : RoomObject
    {
        PixSoundInstance oceanSound;

        public OceanSound()
        {
            Visible = false;

            // Larger decay factor, presumably so the volume falls off more gradually over distance
            // than for ordinary objects.
            VolumeDecayFactor = 500;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // Starts at volume zero; the first Update sets the real level.
            oceanSound = PixGame.Instance.StartSound("BeachWaves", true, 0);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            // The null check allows removal before AddedToGame or a repeated removal.
            if (oceanSound != null)
            {
                oceanSound.Stop();
                oceanSound = null;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (oceanSound != null)
            {
                oceanSound.SetVolume(Volume);
            }
        }
    }
}
