/*
 * Gallery and beach characters plus two art items. Critics walk via MovingActor and switch to
 * admiring once they stop. The gallery owner chatters on her phone while at the beach; once
 * StartPaintingSequence runs, her own scripted steps take over her Update for good. Those steps
 * walk her into the gallery room, unfreeze the player and set the gallery's flag. The pizza box
 * takes up to two condiment layers and draws their images over its own.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// A painting hung on the gallery wall.
    /// </summary>
    public class ArtPainting : InteractableEntity
    {
        public ArtPainting(string image)
            : base(image)
        {
            Name = "Painting";
            Depth = 0.9f;
        }
    }

    /// <summary>
    /// Walks from artwork to artwork and admires each once there.
    /// </summary>
    public class ArtCritic : MovingActor
    {
        public ArtCritic(string animation)
        {
            Animation = new PixAnimation(animation);
            Animation.AddSequence("Admire", new int[] { 0 }, 0, false);
            Animation.AddSequence("WalkLeft", new int[] { 1, 2 }, 0, true);
            Animation.AddMirroredSequence("WalkRight", "WalkLeft");
            Name = "Art Critic";
            LookAtString = "They take their\nart very seriously.";
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Checking the current sequence name makes the switch happen once per stop instead of
            // restarting Admire every frame.
            if (!Moving && Animation.CurrentSequence.Name != "Admire")
            {
                Stop();
                Animation.PlaySequence("Admire");
            }
        }
    }

    /// <summary>
    /// The gallery owner: chatters on her phone at the beach until a new painting brings her back
    /// to the gallery.
    /// </summary>
    public class ArtGalleryOwner : MovingActor
    {
        /// <summary>
        /// Holds whichever owner was constructed last.
        /// </summary>
        public static ArtGalleryOwner Instance { get; private set; }

        private RandomBucket<string> phoneBucket = new RandomBucket<string>()
            .Add("Yes, darling,\nthe show is a hit!")
            .Add("No, no, NO!\nThe blue one goes\non the left!")
            .Add("Mmhmm... mmhmm...")
            .Add("Did I tell you about\nmy last exhibition?");

        /// <summary>
        /// The first phone line comes after two seconds; later gaps are set in Update.
        /// </summary>
        private float talkSeconds = 2;
        private ScriptedSequence paintingSequence;

        public override string LookAtString
        {
            // The description depends on whether she is currently in the Beach room.
            get { return Room is Beach ? "She hasn't stopped\ntalking on that phone!" : "She owns the gallery."; }
        }

        public ArtGalleryOwner()
        {
            Instance = this;
            Animation = new PixAnimation("ArtGalleryOwner");
            Animation.AddSequence("Phone", new int[] { 0, 1 }, 1, true);
            Animation.AddSequence("Stand", new int[] { 2 });
            Animation.AddSequence("WalkLeft", new int[] { 3, 4 }, 0, true);
            Animation.AddMirroredSequence("WalkRight", "WalkLeft");
            Name = "Gallery Owner";
            Depth = 0.36f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // While her painting sequence is set, re-adding her leaves its animation alone.
            if (paintingSequence == null)
            {
                Animation.PlaySequence(Room is Beach ? "Phone" : "Stand");
            }
        }

        /// <summary>
        /// She walks up to the new painting, praises it and sends the critics to it.
        /// </summary>
        public void StartPaintingSequence()
        {
            // A fresh sequence on each call. Update runs it in place of the phone chatter from
            // then on.
            paintingSequence = new ScriptedSequence();
            paintingSequence.Steps = new SequenceStep[]
            {
                new SequenceStep { StartAction = () => SayText("What's this?", 2), StepLengthSeconds = 2 },
                new SequenceStep { StartAction = () => GoToX(Room.StartX + PixGame.PixelScale * 30), FinishCheck = s => !Moving },
                new SequenceStep { StartAction = () =>
                {
                    Stop();
                    Animation.PlaySequence("Stand");
                    SayText("A masterpiece!\nThe critics must see this!", 3);
                }, StepLengthSeconds = 3 },
                new SequenceStep { StartAction = () =>
                {
                    Gallery.ForceLookAtNewPainting = true;
                    // The player, presumably frozen for the scene, regains control when the
                    // sequence ends.
                    AdventureGameState.Instance.Player.Unfreeze();
                } }
            };
            paintingSequence.Start();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // paintingSequence is never cleared, so once started the beach chatter stops for good.
            if (paintingSequence != null)
            {
                paintingSequence.Update(secondsElapsed);
            }
            else if (Room is Beach)
            {
                talkSeconds -= secondsElapsed;
                if (talkSeconds < 0)
                {
                    SayText(phoneBucket.Choose(), 3);
                    // The next line waits 4 seconds plus PixGame.Random.Next() scaled by 3.
                    talkSeconds = 4 + PixGame.Random.Next() * 3;
                }
            }
        }
    }

    public class Sculpture : InventoryItem
    {
        public Sculpture()
            : base("Sculpture")
        {
            Name = "Sculpture";
        }
    }

    /// <summary>
    /// An empty pizza box, a fine canvas for ketchup and mustard: two layers of either.
    /// </summary>
    public class PizzaBox : InventoryItem
    {
        /// <summary>
        /// Image names of the layers. Layer1 is always filled before Layer2.
        /// </summary>
        public string Layer1 { get; private set; }
        public string Layer2 { get; private set; }

        public PixImage Layer1Image
        {
            get { return Layer1 == null ? null : PixGame.Instance.GetImage(Layer1); }
        }

        public PixImage Layer2Image
        {
            get { return Layer2 == null ? null : PixGame.Instance.GetImage(Layer2); }
        }

        public PizzaBox()
            : base("PizzaBox")
        {
            Name = "Pizza Box";
            IsItemInteractable = true;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            // Packets are accepted only while the second layer is empty, so the box takes at most
            // two squirts.
            return Layer2 == null && (item is KetchupPacket || item is MustardPacket);
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Squirt " + item.Name + " on " + Name;
        }

        public override void ItemInteract(InventoryItem item)
        {
            // Ketchup on an empty box gives PizzaKetchup1; mustard after that gives PizzaMustard2.
            string layer = (item is KetchupPacket ? "PizzaKetchup" : "PizzaMustard") + (Layer1 == null ? "1" : "2");
            if (Layer1 == null)
            {
                Layer1 = layer;
            }
            else
            {
                Layer2 = layer;
            }
            // The packet is used up.
            AdventureGameState.Instance.Player.Item = null;
            PlaySound("Splat");
        }

        public override void Draw()
        {
            base.Draw();
            if (Scene != null && Visible)
            {
                if (Layer1 != null)
                {
                    // Each layer's depth is shifted slightly off the box's, and the second layer
                    // more than the first, so the two layers and the box sort in a fixed order.
                    Scene.DrawImage(Layer1Image, X, Y, Depth - 0.0001f);
                }
                if (Layer2 != null)
                {
                    Scene.DrawImage(Layer2Image, X, Y, Depth - 0.0002f);
                }
            }
        }
    }
}
