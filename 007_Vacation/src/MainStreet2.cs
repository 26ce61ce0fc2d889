/*
 * Builds the street outside the hotel and chooses its cast from save flags. The hot dog cart and
 * its stall appear in act two. The ice cream kid and cone holder appear in act three. Once Intro
 * is set, the bench holds either the gum girl with her bubble or, after the towel, a gum item
 * until the raft is patched. Without Intro, the constructor instead stages the opening cutscene
 * with the family and the seagull, and a scripted sequence that ends by setting Intro and
 * switching game state. SwapGirlForGum later replaces the girl and bubble with gum on the bench.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class MainStreet2 : MainStreetRoom
    {
        /// <summary>
        /// gumGirl and bubble are assigned only when Intro is set and TowelInPlace is not;
        /// otherwise they stay null. bench is always assigned.
        /// </summary>
        InteractableEntity gumGirl;
        Bench bench;
        GumBubble bubble;

        public MainStreet2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet2")
        {
            AddLeftExit();

            // The cart group appears only while ActTwo is set and ActThree is not.
            if (PixSaveState.HasKey("ActTwo") && !PixSaveState.HasKey("ActThree"))
            {
                var cart = new SimpleObject("HotDogCart");
                cart.X = StartX + PixGame.PixelScale * 10;
                AddObject(cart, FloorMid);
                var umbrella = new SimpleObject("HotDogUmbrella");
                umbrella.Depth = .6f;
                umbrella.X = cart.X + PixGame.PixelScale * 4;
                AddObject(umbrella, cart.Y + PixGame.PixelScale);

                var hotDogOwner = new HotDogCartOwner();
                hotDogOwner.X = cart.X + PixGame.PixelScale * 3;
                hotDogOwner.Depth = .7f;
                AddObject(hotDogOwner, FloorBack);

                var ketchupBox = new KetchupBox();
                ketchupBox.X = cart.X + PixGame.PixelScale * 12;
                AddObject(ketchupBox, cart.Y + PixGame.PixelScale);

                var mustardBox = new MustardBox();
                // This right-aligns the mustard box so its right edge sits 2 scale units inside
                // the cart's right edge.
                mustardBox.X = cart.BoundingBox.Right - mustardBox.Width - PixGame.PixelScale * 2;
                AddObject(mustardBox, cart.Y + PixGame.PixelScale);
            }

            var hotelSign = new SimpleObject("HotelSign");
            hotelSign.Depth = .8f;
            hotelSign.X = StartX + PixGame.PixelScale * 38;
            AddObject(hotelSign, FloorBack - PixGame.PixelScale * 22);
            // The perch is registered every time the room is built, at the sign's horizontal
            // middle and one scale unit past its Y. The returned index is used only in the intro
            // branch.
            int seagullPerchIndex = Seagull.AddPerch(new Vector2(hotelSign.MidX, hotelSign.Y + PixGame.PixelScale));

            bench = new Bench();
            bench.Depth = .7f;
            bench.X = StartX + PixGame.PixelScale * 74;
            AddObject(bench, FloorMid);

            var hotelDoor = new LockedDoor();
            hotelDoor.X = StartX + PixGame.PixelScale * 105;
            AddObject(hotelDoor, FloorBack);

            var gate = new InteractableEntity();
            gate.CollisionEnabled = true;
            gate.Visible = false;
            // The gate is an invisible 5 by 10 unit collision box with its right edge at EndX, so
            // it can be looked at without any drawn image.
            gate.SrcRectangle = new Rectangle(0, 0, PixGame.PixelScale * 5, PixGame.PixelScale * 10);
            gate.X = EndX - gate.Width;
            gate.Name = "Gate";
            gate.LookAtString = "It is supposed to be decorative,\n" +
                "but it makes the beach look\n" +
                "like a prison...";
            AddObject(gate, FloorMid);

            if (PixSaveState.HasKey("ActThree"))
            {
                // Within ActThree the two checks are independent: the kid stays until BeatDeiter,
                // and the cone holder stays until BrotherHasIceCream.
                if (!PixSaveState.HasKey("BeatDeiter"))
                {
                    var iceCreamKid = new IceCreamKid();
                    iceCreamKid.X = bench.X + PixGame.PixelScale;
                    AddObject(iceCreamKid, bench.BoundingBox.Bottom);
                }
                if (!PixSaveState.HasKey("BrotherHasIceCream"))
                {
                    var ic = new ItemContainer
                    {
                        Image = PixGame.Instance.GetImage("IceCreamHolder"),
                        Open = true,
                        Depth = .65f,
                        X = bench.X + PixGame.PixelScale * 7
                    };
                    AddObject(ic, bench.BoundingBox.Bottom - PixGame.PixelScale * 3);
                    // The cone is added only after the holder has been placed in the room.
                    ic.AddItem(new IceCreamCone(), true);
                }
            }

            if (PixSaveState.HasKey("Intro"))
            {
                if (!PixSaveState.HasKey("TowelInPlace"))
                {
                    gumGirl = new InteractableEntity();
                    gumGirl.Animation = new PixAnimation("GumGirl");
                    // The sit sequence plays a ten-entry cycle over frames 0 and 1, with 0
                    // appearing most often.
                    gumGirl.Animation.AddSequence("Sit", new int[] { 0, 1, 0, 0, 0, 1, 0, 0, 1, 1 }, 1, true);
                    gumGirl.Animation.PlaySequence("Sit");
                    gumGirl.Depth = .65f;
                    gumGirl.X = bench.X + PixGame.PixelScale * 2;
                    gumGirl.Name = "Girl";
                    gumGirl.LookAtString = "She's really giving\n" +
                        "that gum a workout.";
                    AddObject(gumGirl, bench.BoundingBox.Bottom);

                    bubble = new GumBubble();
                    bubble.X = gumGirl.X - PixGame.PixelScale;
                    // The bubble's X and Y are set directly from the girl, so AddObject is called
                    // without a floor height.
                    bubble.Y = gumGirl.Y + PixGame.PixelScale;
                    AddObject(bubble);
                }
                else
                {
                    // After the towel is placed, the gum sits on the bench until PatchedRaft is
                    // set.
                    if (!PixSaveState.HasKey("PatchedRaft"))
                    {
                        bench.AddItem(new Gum(), true);
                    }
                }
            }
            else
            {
                // The seagull is grounded on the hotel sign perch until the fourth sequence step
                // lets it fly.
                var seagull = Seagull.Instance;
                seagull.Perch(seagullPerchIndex);
                seagull.CanFly = false;
                seagull.SetShitSeconds(10);

                var dad = new Speaker();
                dad.Image = PixGame.Instance.GetImage("DadInFrontOfHotel");
                dad.X = StartX + PixGame.PixelScale * 40;
                AddObject(dad, FloorMid);

                var mom = new Speaker();
                mom.Image = PixGame.Instance.GetImage("MomInFrontOfHotel");
                mom.X = dad.X - PixGame.PixelScale * 10;
                AddObject(mom, FloorMid);

                var brother = new Speaker();
                brother.Image = PixGame.Instance.GetImage("BrotherInFrontOfHotel");
                brother.X = dad.X + PixGame.PixelScale * 12;
                AddObject(brother, FloorMid);

                // The steps run a 2-second pause, two lines from the dad of 4 and 6 seconds, the
                // seagull leaving with the player's giggle for 4 seconds, and a 2-second fade
                // given 3 seconds. The final step comes about 19 seconds in. Because it sets
                // Intro, the next build of this room skips the cutscene.
                var ss = new ScriptedSequence();
                ss.Steps = new SequenceStep[]
                {
                    new SequenceStep{ StepLengthSeconds = 2 },
                    new SequenceStep{ StartAction = () => dad.SayText("Ok everyone, we're here!"), StepLengthSeconds = 4},
                    new SequenceStep{ StartAction = () => dad.SayText("This is going to be\nour best vacation yet!"), StepLengthSeconds = 6},
                    new SequenceStep{ StartAction = () =>
                    {
                        seagull.CanFly = true;
                        seagull.FlyToNewPerch();
                        AdventureGameState.Instance.Player.SayText("<giggle>");
                    },
                    StepLengthSeconds = 4},
                    new SequenceStep{ StartAction = () =>
                    {
                        AdventureGameState.Instance.FadeOut(2);
                    }, StepLengthSeconds = 3},
                    new SequenceStep{ StartAction = () =>
                    {
                        PixSaveState.SetBool("Intro", true);
                        PixGame.Instance.SetGameState("InGame");
                    }}
                };
                PixGame.Instance.Scene.AddObject(ss);
            }
        }

        /// <summary>
        /// This depends on the constructor having taken the gum-girl branch; otherwise gumGirl and
        /// bubble are null.
        /// </summary>
        public void SwapGirlForGum()
        {
            RemoveObject(gumGirl);
            RemoveObject(bubble);
            bench.AddItem(new Gum(), true);
        }
    }
}
