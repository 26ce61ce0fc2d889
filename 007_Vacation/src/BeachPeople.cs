/*
 * Sets up the beach and boardwalk characters and props, several of which expose a static Instance
 * set by their constructor so other objects can reach them. The neighbour's timer loop checks
 * whether his container holds SuntanLotion; when it does not, he saves NeighborGone and swaps
 * himself for a BeachSpot. The bait seller reaches Radio.Instance to switch its looping sound from
 * static to music, and the bucket hands out a Sardine on every use. A dropped sardine calls
 * Seagull.Instance over, while picking it back up sends the gull to a new perch.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The neighbour tanning on the best spot of the beach, his lotion beside him. Every so often
    /// he puts some on; the time he finds it gone he packs up, and the spot is free.
    /// </summary>
    public class NeighborTanning : ItemContainer
    {
        public static NeighborTanning Instance { get; private set; }

        public bool GettingLotion { get; private set; }

        /// <summary>
        /// Counts down the current phase; the first check comes five seconds after he is created.
        /// </summary>
        private float lotionSeconds = 5;

        public NeighborTanning()
        {
            Instance = this;
            Animation = new PixAnimation("NeighborTanning");
            Animation.AddSequence("Tan", new int[] { 0 });
            Animation.AddSequence("Lotion", new int[] { 1, 2 }, 2, true);
            Name = "Neighbor";
            LookAtString = "He's really working\non that tan.";
            Open = true;
            CenterItemX = false;
            Depth = 0.5f;
            ItemDepth = 0.45f;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            lotionSeconds -= secondsElapsed;
            // The lotion is only looked at when a tan phase ends. With it in place the cycle runs
            // 5 s tan, then 3 s lotion, then 6 + Random.Next() × 4 s tan, and so on. If it is
            // taken while he is applying it, he first goes back to tanning for that random time
            // and leaves at the next check.
            if (lotionSeconds < 0)
            {
                if (GettingLotion)
                {
                    GettingLotion = false;
                    Animation.PlaySequence("Tan");
                    lotionSeconds = 6 + PixGame.Random.Next() * 4;
                }
                else if (Item is SuntanLotion)
                {
                    GettingLotion = true;
                    Animation.PlaySequence("Lotion");
                    PlaySound("Lotion");
                    lotionSeconds = 3;
                }
                else
                {
                    Leave();
                }
            }
        }

        /// <summary>
        /// He goes home, and the beach spot takes his place.
        /// </summary>
        private void Leave()
        {
            AdventureGameState.Instance.Player.SayText("No lotion, no tan.\nHe's leaving!", 3);
            PixSaveState.SetBool("NeighborGone", true);
            PixSaveState.Save();

            var spot = new BeachSpot();
            spot.X = X;
            // The room is held in a local so the spot is added to the same room he was removed
            // from, at its front floor and at his X.
            Room room = Room;
            room.RemoveObject(this);
            room.AddObject(spot, room.FloorFront);
        }
    }

    /// <summary>
    /// Sells bait on the boardwalk next to his radio.
    /// </summary>
    public class BaitSeller : Speaker
    {
        public static BaitSeller Instance { get; private set; }

        public BaitSeller()
        {
            Instance = this;
            Image = PixGame.Instance.GetImage("BaitSeller");
            Name = "Bait Seller";
            LookAtString = "He sells bait\nto the fishermen.";
            Depth = 0.7f;
        }

        public void FixRadio()
        {
            // Relies on a Radio having been constructed, since Radio.Instance is only set in its
            // constructor.
            Radio.Instance.Fix();
            SayText("There we go!", 2);
        }
    }

    /// <summary>
    /// Sardines for bait, free for the taking.
    /// </summary>
    public class BaitBucket : InteractableEntity
    {
        public BaitBucket()
            : base("BaitBucket")
        {
            Name = "Bait Bucket";
            ActionString = "Take Sardine from bucket";
            Depth = 0.6f;
        }

        public override void Interact(RoomObject entity)
        {
            // Each use creates a new Sardine straight into the player's hand, so the bucket never
            // runs out; nothing happens when CanPickup(null) refuses.
            if (entity is AdventurePlayer && AdventureGameState.Instance.Player.CanPickup(null))
            {
                PlaySound("DefaultItem");
                AdventureGameState.Instance.Player.Item = new Sardine();
            }
        }
    }

    /// <summary>
    /// Plays static until the bait seller fixes it, then music.
    /// </summary>
    public class Radio : InteractableEntity
    {
        public static Radio Instance { get; private set; }

        public bool Fixed { get; private set; }

        private PixSoundInstance sound;

        public override string LookAtString
        {
            get { return Fixed ? "Nice music." : "Nothing but static."; }
        }

        public Radio()
            : base("Radio")
        {
            Instance = this;
            Name = "Radio";
            Depth = 0.65f;
            // A save that already has the ActOne key starts the radio fixed, so it plays music
            // from the start.
            Fixed = PixSaveState.HasKey("ActOne");
        }

        public void Fix()
        {
            Fixed = true;
            // Only a radio whose sound is running is restarted; otherwise StartSound picks the
            // music when AddedToGame runs, because it reads Fixed.
            if (sound != null)
            {
                StopSound();
                StartSound();
            }
        }

        private void StartSound()
        {
            sound = PixGame.Instance.StartSound(Fixed ? "Bomba" : "Static", true, 0);
        }

        private void StopSound()
        {
            if (sound != null)
            {
                sound.Stop();
                // Clearing the field lets Fix and Update tell that nothing is playing.
                sound = null;
            }
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            StartSound();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            StopSound();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (sound != null)
            {
                // Copies the entity's Volume to the looping sound each frame.
                sound.SetVolume(Volume);
            }
        }
    }

    public class Parrot : Speaker
    {
        public Parrot()
        {
            Animation = new PixAnimation("Parrot");
            Animation.AddSequence("Sit", new int[] { 0, 0, 1, 0 }, 1, true);
            Name = "Parrot";
            ActionString = "Talk to Parrot";
        }

        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                PlaySound("Parrot");
                SayText("Squawk!", 2);
            }
        }
    }

    /// <summary>
    /// Bait: the seagull cannot resist one left on the ground outside.
    /// </summary>
    public class Sardine : InventoryItem
    {
        public Sardine()
            : base("Sardine")
        {
            Name = "Sardine";
        }

        public override void Drop(float x, float y, Room room)
        {
            base.Drop(x, y, room);
            // Drop runs first so the sardine is in the room before the gull is sent, and the gull
            // only reacts when that room shares its zone.
            if (room.Zone == Seagull.Instance.Room.Zone)
            {
                Seagull.Instance.FlyToTarget(this);
            }
        }

        public override InventoryItem Pickup(PixEntity entity)
        {
            // Taken back before the gull gets it: the gull looks for a perch instead.
            if (Seagull.Instance.Target == this)
            {
                Seagull.Instance.Target = null;
                Seagull.Instance.FlyToNewPerch();
            }
            return base.Pickup(entity);
        }
    }

    /// <summary>
    /// Mom, having a coffee outside the café.
    /// </summary>
    public class Mom : Speaker
    {
        public Mom()
        {
            Image = PixGame.Instance.GetImage("Mom");
            Name = "Mom";
            LookAtString = "Mom's enjoying\nher coffee.";
            Depth = 0.75f;
        }
    }
}
