/*
 * Defines the game's collectable items. Most are wardrobe items that keep a separate image for
 * display in the wardrobe, and a few add behaviour of their own. Several items store progress in
 * PixSaveState keys, and the remote-controlled car reads its costume back from those keys in its
 * constructor. The car item swaps itself out of its room for a drivable RCCar object. The pumpkin
 * builds a glow overlay once and flickers it every frame, and the popcorn ball throws kernels that
 * come from a static pool and list shared by all balls. Hanging items switch between a two-frame
 * hanging animation and their plain image through Hang and UnHang.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Candy
{
    /// <summary>
    /// Item with a second image used when it is shown in the wardrobe; subclasses that pick up a
    /// different sprite later still show the image captured here.
    /// </summary>
    public class WardrobeItem : InventoryItem
    {
        PixImage inWardrobeImage;
        public PixImage InWardrobeImage
        {
            get
            {
                return inWardrobeImage;
            }
            set
            {
                inWardrobeImage = value;
            }
        }

        /// <summary>
        /// Does not set InWardrobeImage, so subclasses using this constructor must assign it
        /// themselves if they need it.
        /// </summary>
        public WardrobeItem()
            :base()
        { }

        /// <summary>
        /// Captures the image loaded for imageName, so a later reassignment of Image (such as a
        /// flat sprite in DoExtraPickupStuff) leaves the wardrobe picture unchanged.
        /// </summary>
        public WardrobeItem(string imageName)
            : base( imageName )
        {
            InWardrobeImage = Image;
        }
    }

    /// <summary>
    /// Inventory form of a remote-controlled car; it owns one RCCar object, created once and reused
    /// every time the player starts driving.
    /// </summary>
    public class RCCarAsItem : WardrobeItem
    {
        RCCar car;

        public override string ActionString
        {
            get
            {
                // The "Control Car" action is offered only while the item lies loose in a room;
                // inside a container there is no action.
                if (Container == null)
                    return "Control Car";
                return null;
            }
        }

        public RCCarAsItem()
        {
            // The costume is restored from save keys; if both keys were present the spider wins,
            // though ItemInteract deletes the other key whenever it sets one.
            if (PixSaveState.HasKey("SpiderOnCar"))
            {
                Name = "Remote Controlled Spider";
                Image = PixGame.Instance.GetImage("RCSpider");
            }
            else if (PixSaveState.HasKey("BatOnCar"))
            {
                Name = "Remote Controlled Bat";
                Image = PixGame.Instance.GetImage("RCBat");
            }
            else
            {
                Name = "Remote Controlled Car";
                Image = PixGame.Instance.GetImage("RCCar");
            }

            // The back link lets the driving object reach this item again.
            car = new RCCar();
            car.CarAsItem = this;
            IsItemInteractable = true;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            // Only a Spider or a Bat can be used as a costume on the car.
            return item is Spider || item is Bat;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.ShortName + " on Car";
        }

        /// <summary>
        /// Swaps the car's costume. A costume already on the car is not stored as an object, so a
        /// fresh Bat or Spider is dropped at the player to give it back. Example: the car wears the
        /// bat and a spider is used, so a new Bat is dropped, the sprite becomes RCSpider,
        /// SpiderOnCar is set, BatOnCar is deleted and the state is saved.
        /// </summary>
        public override void ItemInteract(InventoryItem item)
        {
            if (item is Spider)
            {
                // The current Name is what tells which costume is on the car.
                if (Name == "Remote Controlled Bat")
                {
                    new Bat().Drop(InGame.Instance.Player, false);
                }

                Image = PixGame.Instance.GetImage("RCSpider");
                Name = "Remote Controlled Spider";
                PixSaveState.SetBool("SpiderOnCar", true);
                PixSaveState.DeleteKey("BatOnCar");
                PixSaveState.Save();
            }
            else if (item is Bat)
            {
                if (Name == "Remote Controlled Spider")
                {
                    new Spider().Drop(InGame.Instance.Player, false);
                }

                Image = PixGame.Instance.GetImage("RCBat");
                Name = "Remote Controlled Bat";
                PixSaveState.SetBool("BatOnCar", true);
                PixSaveState.DeleteKey("SpiderOnCar");
                PixSaveState.Save();
            }

            // The spider or bat that was used is consumed: it leaves the player's hand and goes
            // nowhere else.
            AdventureGameState.Instance.Player.Item = null;
        }

        /// <summary>
        /// Only the player can start driving, and only while the item is not in a container.
        /// </summary>
        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                if (Container == null)
                {
                    if (Name == "Remote Controlled Car")
                    {
                        // The hint plays once, for the plain car only; the RCCarHint key stops it
                        // from repeating.
                        if (!PixSaveState.HasKey("RCCarHint"))
                        {
                            InGame.Instance.Player.SayText("It's fun to drive around.\nMaybe we could give it a costume?");
                            PixSaveState.SetBool("RCCarHint", true);
                        }
                    }

                    // Any item the player is holding is dropped before the car takes over.
                    if (AdventureGameState.Instance.Player.Item != null)
                    {
                        AdventureGameState.Instance.Player.DropItem();
                    }
                    // The driving car takes this item's costume sprite, as both its image and its
                    // animation sheet, and its name. Its bottom is set on FloorLevel (for example
                    // FloorLevel 200 and car height 24 give Y 176), and it starts at rest.
                    car.Animation.SpriteSheetImage = car.Image = Image;
                    car.Name = Name;
                    car.X = X;
                    car.Y = FloorLevel - car.Height;
                    car.DX = 0;
                    car.DY = 0;
                    car.Room = Room;
                    // The car is added to the scene and this item is removed from the room, so the
                    // car appears in the item's place.
                    Scene.AddObject(car, true);
                    Room.RemoveObject(this);
                    PixGame.InputManager.ClearPressed();
                }
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
        }

    }

    /// <summary>
    /// Plain wardrobe item; the image name, the display name and the look text are the only data.
    /// </summary>
    public class Broom : WardrobeItem
    {
        public Broom()
            : base("Broom")
        {
            Name = "Broom";
            LookAtString = "It's a straw broom.";
        }
    }

    /// <summary>
    /// The hanging sprite is shown in the room and the flat sprite once it is picked up; the
    /// wardrobe keeps the hanging one captured at construction.
    /// </summary>
    public class BlackCoat : WardrobeItem
    {
        public BlackCoat()
            : base("BlackCoatHanging")
        {
            Name = "Black Coat";
            LookAtString = "It's Dad's black overcoat.";
        }

        public override void DoExtraPickupStuff()
        {
            Image = PixGame.Instance.GetImage("BlackCoatFlat");
            base.DoExtraPickupStuff();
        }
    }

    public class ScrewDriver : WardrobeItem
    {
        public ScrewDriver()
            : base("ScrewDriver")
        {
            Name = "Screw Driver";
            LookAtString = "It's our trusty old Screw Driver.";
        }
    }

    /// <summary>
    /// Carvable pumpkin. It draws a white overlay whose brightness flickers toward random targets,
    /// and it opens a carving popup when the player holds the serrated knife.
    /// </summary>
    public class Pumpkin : InventoryItem
    {
        /// <summary>
        /// The target brightness; lightStrength is eased toward it on every Update.
        /// </summary>
        float desiredLightStrength;
        float lightStrength;

        /// <summary>
        /// Created in the constructor; IsCarved and NumCarvedPixels read their counts from it.
        /// </summary>
        PumpkinCarvingUI carvingUI;

        /// <summary>
        /// Points at the most recently constructed pumpkin.
        /// </summary>
        static Pumpkin instance;
        public static Pumpkin Instance
        {
            get
            {
                return instance;
            }
            private set
            {
                instance = value;
            }
        }

        /// <summary>
        /// Built at one entry per game pixel and scaled up by PixelScale when drawn.
        /// </summary>
        PixImage overlayImage;
        public PixImage OverlayImage
        {
            get
            {
                return overlayImage;
            }
            private set
            {
                overlayImage = value;
            }
        }

        /// <summary>
        /// Lower bound of the flicker; Update raises it to the room's light level, with a cap of
        /// 0.9.
        /// </summary>
        float minStrength;
        public float MinStrength
        {
            get
            {
                return minStrength;
            }
            set
            {
                minStrength = value;
            }
        }

        float maxStrength;
        public float MaxStrength
        {
            get
            {
                return maxStrength;
            }
            set
            {
                maxStrength = value;
            }
        }

        public bool IsCarved
        {
            get
            {
                // True as soon as at least one pixel has been carved.
                return carvingUI.NumCarvedPixels > 0;
            }
        }

        public int NumCarvedPixels
        {
            get
            {
                return carvingUI.NumCarvedPixels;
            }
        }

        public Pumpkin()
            : base("Pumpkin")
        {
            Instance = this;
            Name = "Pumpkin";
            ActionString = "Carve Pumpkin";

            PixColor[] imageData = Image.GetData();

            // One overlay entry per PixelScale block of the image, so the overlay is
            // Width/PixelScale by Height/PixelScale.
            PixColor[] newColors = new PixColor[(Image.Width / PixGame.PixelScale) * (Image.Height / PixGame.PixelScale)];

            for (int i = 0; i < (Image.Height / PixGame.PixelScale); ++i)
            {
                for (int j = 0; j < (Image.Width / PixGame.PixelScale); ++j)
                {
                    // Samples the top-left source pixel of each block. The raw data is ActualWidth
                    // wide and the visible image starts at XOffset, YOffset. Example: PixelScale
                    // 4, XOffset 8, YOffset 0, ActualWidth 64; overlay cell j=2, i=1 reads index
                    // 2*4+8 + (1*4+0)*64 = 272.
                    PixColor c = imageData[j * PixGame.PixelScale + Image.XOffset + (i * PixGame.PixelScale + Image.YOffset) * Image.ActualWidth];
                    // Only pixels whose red channel is exactly 222 become white overlay entries;
                    // every other pixel stays transparent.
                    if (c.R == 222)
                        newColors[j + i * (Image.Width / PixGame.PixelScale)] = new PixColor(255, 255, 255, 1);
                    else
                        newColors[j + i * (Image.Width / PixGame.PixelScale)] = PixColor.Transparent;
                }
            }
            OverlayImage = PixImage.FromColorData(newColors, Image.Width / PixGame.PixelScale, Image.Height / PixGame.PixelScale);

            minStrength = 0.5f;
            maxStrength = 1.0f;

            // Starts at full brightness, with no transition from a dimmer value.
            desiredLightStrength = lightStrength = maxStrength;

            carvingUI = new PumpkinCarvingUI();
        }


        /// <summary>
        /// Only the player can take the pumpkin, and not once it sits on the end table.
        /// </summary>
        public override InventoryItem Pickup(PixEntity entity)
        {
            if (!(entity is AdventurePlayer))
                return null;
            else if (Container is EndTable)
            {
                InGame.Instance.Player.SayText("I should leave it.\nIt looks good here.");
                return null;
            }
            return base.Pickup(entity);
        }

        /// <summary>
        /// Placing it on the end table saves the PumpkinOnTable flag at once and awards the
        /// achievement when an achievement interface exists. Any container is accepted, and the
        /// base method is not called.
        /// </summary>
        public override bool PutInContainer(ItemContainer container)
        {
            if (container is EndTable)
            {
                PixSaveState.SetBool("PumpkinOnTable", true);
                PixSaveState.Save();

                if (AppStore.AchievementInterface != null)
                {
                    AppStore.AchievementInterface.AwardAchievement("PumpkinCarved");
                }
            }

            return true;
        }

        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                // Carving needs the serrated knife in hand; the game is paused before the popup is
                // shown.
                if (InGame.Instance.Player.Item is SerratedKnife)
                {
                    PixGame.Instance.PauseGame();
                    InGame.Instance.ShowPopup(carvingUI);
                }
                else
                {
                    InGame.Instance.Player.SayText("With what?");
                }
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);


            // When PixGame.Random.Next() is below 0.1 a new target is picked; otherwise the old
            // target is kept.
            if (PixGame.Random.Next() < 0.1f)
            {
                // The floor of the flicker is the larger of MinStrength and the room's light
                // level, capped at 0.9. Example: MinStrength 0.5 and room light 0.7 give 0.7, so
                // targets fall between 0.7 and MaxStrength 1.0; a room light of 1.0 is capped to
                // 0.9.
                float minLightToBlur = Math.Min(Math.Max(minStrength, (Room as CandyRoom).LightLevel), 0.9f);
                desiredLightStrength = minLightToBlur + PixGame.Random.Next() * (maxStrength - minLightToBlur);
            }
            lightStrength = PixUtil.Lerp(lightStrength, desiredLightStrength, 0.1f);
        }

        public override void Draw()
        {
            base.Draw();
            // The overlay is drawn at a tiny depth offset from the pumpkin, tinted white times
            // lightStrength, and scaled by PixelScale to cover the full sprite.
            Scene.DrawImage(OverlayImage, X, Y, Depth - 0.00001f, PixColor.White * lightStrength, PixGame.PixelScale );
        }
    }

    public class CowboyHat : WardrobeItem
    {
        /// <summary>
        /// The box is taller than the sprite by three game pixels; with PixelScale 4 and a Height
        /// of 20 it is 32 tall.
        /// </summary>
        public override Rectangle BoundingBox
        {
            get
            {
                return new Rectangle((int)X, (int)Y, (int)Width, (int)Height + (PixGame.PixelScale * 3));
            }
        }

        public CowboyHat()
            : base("CowboyHat")
        {
            Name = "Cowboy Hat";
            LookAtString = "We need this Hat more\nthan Mr. Scarecrow.";
            CutOffBottomPixelOnPickup = true;
        }




    }

    /// <summary>
    /// Item that can hang from a HangingBand. It uses the parameterless base, so it loads its own
    /// plain image and sets that as the wardrobe image.
    /// </summary>
    public class HangableItem : WardrobeItem
    {
        PixImage unHungImage;
        PixAnimation hangAnimation;
        HangingBand band;

        /// <summary>
        /// Set by Hang and cleared by UnHang; band is only read while this is true.
        /// </summary>
        bool hanging = false;

        public HangableItem(string imageName, string hangingImageName)
        {
            this.Image = unHungImage = PixGame.Instance.GetImage(imageName);
            InWardrobeImage = unHungImage;

            hangAnimation = new PixAnimation(hangingImageName);
            // Two single-frame sequences with zero duration and no looping: frame 0 is "Down" and
            // frame 1 is "Up".
            hangAnimation.AddSequence("Down", new int[] { 0 }, 0f, false);
            hangAnimation.AddSequence("Up", new int[] { 1 }, 0f, false);
            
        }

        /// <summary>
        /// After the normal interaction, a hanging item stops moving vertically and its middle is
        /// placed below the band. Example: band.Y 100, EquilibriumLength 40 and PixelScale 4 give
        /// MidY 156.
        /// </summary>
        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);
            if (hanging)
            {
                DY = 0;
                MidY = MidY = band.Y + band.EquilibriumLength + PixGame.PixelScale * 4;
            }
        }

        /// <summary>
        /// Must run before a hanging Interact, since that reads the band stored here; the action
        /// becomes "Pull " plus the item name.
        /// </summary>
        public void Hang(HangingBand band)
        {
            this.band = band;

            Animation = hangAnimation;
            ActionString = "Pull " + Name;
            hanging = true;
        }

        /// <summary>
        /// Goes back to the plain image and drops the action; the band reference is kept but is not
        /// read again until the next Hang.
        /// </summary>
        public void UnHang()
        {
            Animation = null;
            Image = unHungImage;
            ActionString = null;
            hanging = false;
        }
    }

    /// <summary>
    /// Hangable item that can also be put on the remote-controlled car as a costume.
    /// </summary>
    public class Spider : HangableItem
    {
        public Spider()
            : base("Spider", "SpiderHanging")
        {
            Name = "Rubber Spider";
            LookAtString = "Eek, a 'Scary' Spider...";
        }
    }

    /// <summary>
    /// Hangable item that can also be put on the remote-controlled car as a costume.
    /// </summary>
    public class Bat : HangableItem
    {
        public Bat()
            : base("Bat", "BatHanging")
        {
            Name = "Rubber Bat";
            LookAtString = "Creepy.";
        }
    }

    /// <summary>
    /// Plural name and not divisible; the base class decides what those flags do.
    /// </summary>
    public class TinFoil : WardrobeItem
    {
        public TinFoil()
            : base("TinFoil")
        {
            Name = "Heavy Duty Tin Foil";
            ShortName = "Tin Foil";
            LookAtString = "Ooh, shiny.";

            IsNamePlural = true;
            IsDivisible = false;
        }
    }

    public class SantaHat : WardrobeItem
    {
        public SantaHat()
            : base("SantaHat")
        {
            Name = "Santa Hat";
            LookAtString = "It's my old Santa Hat\nfrom last Christmas.";
        }
    }

    public class BlackHat : WardrobeItem
    {
        public BlackHat()
            : base("BlackHat")
        {
            Name = "Black Hat";
            LookAtString = "It's stiff and pointy now\nthat I've painted it.";
        }
    }

    /// <summary>
    /// Like TinFoil, it has a plural name and is not divisible.
    /// </summary>
    public class BlackPaint : WardrobeItem
    {
        public BlackPaint()
            : base("BlackSprayPaint")
        {
            Name = "Black Spray Paint";
            ShortName = "Spray Paint";
            LookAtString = "It says:\n'World's Fastest Drying Paint'.";
            IsNamePlural = true;
            IsDivisible = false;
        }
    }

    /// <summary>
    /// The only item the pumpkin accepts for carving.
    /// </summary>
    public class SerratedKnife : WardrobeItem
    {
        public SerratedKnife()
            : base("SerratedKnife")
        {
            Name = "Serrated Knife";
            LookAtString = "Good for cutting cardboard.\nAnd pumpkins!";
        }
    }

    public class Scissors : WardrobeItem
    {
        public Scissors()
            : base("Scissors")
        {
            Name = "Scissors";
            IsNamePlural = true;
        }
    }

    public class WhiteSheet : WardrobeItem
    {
        public WhiteSheet()
            : base("WhiteSheet")
        {
            Name = "Clean White Sheet";
            ShortName = "Sheet";
            LookAtString = "It's almost a costume in itself.\nIt just needs a little modification.";
        }
    }

    public class BigBox : WardrobeItem
    {
        public BigBox()
            : base("BoxBig")
        {
            Name = "Big Cardboard Box";
            LookAtString = "I think I can fit in it.";
        }
    }

    public class SmallBox : WardrobeItem
    {
        public SmallBox()
            : base("BoxSmall")
        {
            Name = "Small Cardboard Box";
            ShortName = "Box";
            LookAtString = "It's nice and clean inside.";
        }
    }

    public class BigMetalicBox : WardrobeItem
    {
        public BigMetalicBox()
            : base("MetalicBoxBig")
        {
            Name = "Body-Sized Shiny Box";
            ShortName = "Box";
            LookAtString = "Future, here we come!";
        }
    }

    public class SmallMetalicBox : WardrobeItem
    {
        public SmallMetalicBox()
            : base("MetalicBoxSmall")
        {
            Name = "Head-Sized Shiny Box";
            ShortName = "Box";
            LookAtString = "Cool, it looks like metal.";
        }
    }
    /// <summary>
    /// Combined form of the foil-covered boxes, with a plural name.
    /// </summary>
    public class MetalicBoxes : WardrobeItem
    {

        public MetalicBoxes()
            : base("MetalicBoxes")
        {
            Name = "Foil-Covered Boxes";
            ShortName = "Boxes";
            IsNamePlural = true;
            LookAtString = "Cool, they look like metal.";
        }
    }

    public class MetalicBoxWithEyes : WardrobeItem
    {
        public MetalicBoxWithEyes()
            : base("MetalicBoxWithEyes")
        {
            Name = "Robot Head";
            LookAtString = "It looks like metal.";
        }
    }

    public class MetalicBoxesWithEyes : WardrobeItem
    {
        public MetalicBoxesWithEyes()
            : base("MetalicBoxesWithEyes")
        {
            Name = "Robot Parts";
            IsNamePlural = true;
        }
    }

    public class SmallBoxWithEyes : WardrobeItem
    {
        public SmallBoxWithEyes()
            : base("BoxSmallWithEyes")
        {
            Name = "Box with Holes";
            ShortName = "Box";
            LookAtString = "It's a cardboard box\nwith holes in it.";
        }
    }

    public class XMasLights : WardrobeItem
    {
        public XMasLights()
            : base("XMasLights")
        {
            Name = "X-Mas Lights";
            IsNamePlural = true;
            LookAtString = "I bet these could make\nsomething look futuristic.";
        }
    }

    /// <summary>
    /// Hay bale the player can stand on; playerOnCrate drives the action text, pickup and
    /// interaction.
    /// </summary>
    public class SturdyHayBale : InventoryItem
    {
        public override string ActionString
        {
            get
            {
                // The action text follows the bale's state: climb down while standing on it, climb
                // on otherwise.
                return playerOnCrate ? "Climb down" : "Climb on Hay Bale";
            }
        }

        bool playerOnCrate = false;

        public SturdyHayBale()
            : base("HayBale")
        {
            Name = "Hay Bale";
            NPCCanPickup = false;
        }

        public override bool CanPickup()
        {
            // Cannot be picked up while the player stands on it.
            return !playerOnCrate;
        }

        public override InventoryItem Pickup(PixEntity entity)
        {
            // Only a Player is refused, with a spoken line; any other entity goes on to
            // base.Pickup.
            if (playerOnCrate)
            {
                if (entity is Player)
                {
                    InGame.Instance.Player.SayText("Not while I'm standing on it!");
                    return null;
                }
            }
            return base.Pickup(entity);
            
        }

        public override void Interact(RoomObject entity)
        {
            if (entity is Player)
            {
                // A bale that is still moving is snapped onto the floor and stopped before the
                // player is placed relative to it.
                if ((DX != 0) || (DY != 0))
                {
                    Y = FloorLevel - Height;
                    DX = DY = 0;
                }
                if (playerOnCrate)
                {
                    // Climbing down puts the player back on the room's FloorMid and clears the
                    // forced movement range.
                    InGame.Instance.Player.Y = Room.FloorMid - InGame.Instance.Player.Height;
                    InGame.Instance.Player.ClearForceStart();
                    playerOnCrate = false;
                }
                else
                {
                    // Climbing up puts the player's feet one game pixel below the bale top and
                    // limits walking to the bale's width plus three game pixels on each side.
                    // Example: Left 100, Right 140 and PixelScale 4 give a range of 88 to 152.
                    InGame.Instance.Player.Y = BoundingBox.Top - InGame.Instance.Player.Height + PixGame.PixelScale;
                    InGame.Instance.Player.ForceStartMoveX = BoundingBox.Left - PixGame.PixelScale * 3;
                    InGame.Instance.Player.ForceEndMoveX = BoundingBox.Right + PixGame.PixelScale * 3;
                    playerOnCrate = true;
                }
                // The sound plays for both climbing up and climbing down.
                PlaySound("DefaultItem");
            }
        }

    }

    /// <summary>
    /// Uses the small sprite in the room and the full EyePatch image in the wardrobe and in hand.
    /// </summary>
    public class EyePatch : WardrobeItem
    {
        public EyePatch()
            : base("EyePatchSmall")
        {
            Name = "Eye Patch";
            LookAtString = "Arrr, Matey!";
            InWardrobeImage = PixGame.Instance.GetImage("EyePatch");
        }

        public override void DoExtraPickupStuff()
        {
            Image = PixGame.Instance.GetImage("EyePatch");
            base.DoExtraPickupStuff();
        }
    }

    /// <summary>
    /// NPCs cannot take the sash while it hangs; that changes only after the flat sprite is applied
    /// on pickup.
    /// </summary>
    public class RedSash : WardrobeItem
    {
        public RedSash()
            : base("RedSashHanging")
        {
            Name = "Red Sash";
            LookAtString = "Mom's 'silk' sash.\nVery flamboyant";
            NPCCanPickup = false;
        }

        public override void DoExtraPickupStuff()
        {
            Image = PixGame.Instance.GetImage("RedSashFlat");
            NPCCanPickup = true;
            base.DoExtraPickupStuff();
        }
    }

    /// <summary>
    /// Starts stuck in a pumpkin; its look text changes after the first Drop.
    /// </summary>
    public class Saber : WardrobeItem
    {
        bool inPumpkin = true;

        /// <summary>
        /// Uses the "SaberDown" sprite in the room, while the wardrobe and the carried item use
        /// "Saber".
        /// </summary>
        public Saber() : base("SaberDown")
        {
            Name = "Toy Saber";
            InWardrobeImage = PixGame.Instance.GetImage("Saber");
        }

        public override string LookAtString
        {
            get
            {
                return inPumpkin ? "That plastic sword is stuck in\na pumpkin. It's a bit freaky." : "My trusty sword!";
            }
        }

        public override void DoExtraPickupStuff()
        {
            Image = PixGame.Instance.GetImage("Saber");
            base.DoExtraPickupStuff();
        }
        /// <summary>
        /// The flag is cleared only after the base drop has run; it is never set back.
        /// </summary>
        public override void Drop(RoomObject entity, bool useMomentum)
        {
            base.Drop(entity, useMomentum);
            inPumpkin = false;
        }
    }

    public class Bandana : WardrobeItem
    {
        public Bandana()
            : base("RedBandana")
        {
            Name = "Red Bandana";
            LookAtString = "It's Dad's old\nwestern-style bandana.";
        }
    }

    /// <summary>
    /// Starts under the bed and out of NPC reach; the first Drop changes its look text and lets
    /// NPCs take it.
    /// </summary>
    public class Belt : WardrobeItem
    {
        bool isUnderBed = true;

        public Belt()
            : base("LeatherBelt")
        {
            Name = "Leather Tool Belt";
            ShortName = "Belt";
            NPCCanPickup = false;
        }

        public override string LookAtString
        {
            get
            {
                return isUnderBed ? "My brother likes to pretend that Tool Belt\nis a holster... He's quite good at pretending.":"It's a Tool Belt, but my brother\nlikes to pretend it's a holster.";
            }
        }

        public override void Drop(RoomObject entity, bool useMomentum)
        {
            base.Drop(entity, useMomentum);
            isUnderBed = false;
            NPCCanPickup = true;
        }


    }

    /// <summary>
    /// Single pooled popcorn kernel, drawn as one game pixel from the shared white pixel image and
    /// tinted.
    /// </summary>
    public class PopcornKernel : MovingRoomObject
    {
        float lifeTime = 0;
        /// <summary>
        /// When true, the next Update returns this kernel to the PopcornBall pool.
        /// </summary>
        bool remove;

        public PopcornKernel()
            : base()
        {
            Image = PixGame.Instance.SingleWhitePixelImage;
            SrcRectangle = new Rectangle(0, 0, PixGame.PixelScale, PixGame.PixelScale);
            Color = new PixColor(255, 255, 218);
            Depth = 0.21f;
        }

        /// <summary>
        /// Resets the lifetime and the removal flag.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            lifeTime = 0;
            remove = false; 
        }

        /// <summary>
        /// A kernel whose lifetime is over 30 seconds when added is marked, and its next Update
        /// removes it.
        /// </summary>
        public override void AddedToGame()
        {
            base.AddedToGame();
            if (lifeTime > 30)
            {
                remove = true;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            lifeTime += secondsElapsed;
            if (remove)
            {
                PopcornBall.RemoveKernel(this);
            }
        }
    }

    /// <summary>
    /// Throwable popcorn ball. Hit sprays three kernels the first time after each Drop.
    /// </summary>
    public class PopcornBall : WardrobeItem
    {
        /// <summary>
        /// Set when the ball is added to the game or after it sprays, and cleared by Drop, so
        /// repeated hits spray only once per throw.
        /// </summary>
        bool hit = false;
        /// <summary>
        /// Shared by all balls; every constructed ball replaces the pool with a new one of size 20.
        /// </summary>
        static PixObjectPool<PopcornKernel> kernelPool;
        static List<PopcornKernel> activeKernels = new List<PopcornKernel>();

        public PopcornBall()
            : base("PopcornBall")
        {
            Name = "Popcorn Ball";
            LookAtString = "Mom only lets us eat wrapped candy.\nPlus, it's stale...";
            kernelPool = new PixObjectPool<PopcornKernel>(20);
        }

        /// <summary>
        /// Returns the kernel to the pool and removes it from its room, the scene and the active
        /// list. The kernel's Room must be set.
        /// </summary>
        public static void RemoveKernel(PopcornKernel kernel)
        {
            kernelPool.ReleaseObject(kernel);
            kernel.Room.RemoveObject(kernel);
            InGame.Instance.Scene.RemoveObject(kernel);
            activeKernels.Remove(kernel);
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            hit = true;
        }

        public override void Drop(RoomObject entity, bool useMomentum)
        {
            base.Drop(entity, useMomentum);
            hit = false;
        }

        public override void Hit()
        {
            if (!hit)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Over 20 active kernels, the oldest (the first in the list) is removed before
                    // a new one is taken. Example: 21 active become 20, and the spawn brings the
                    // count back to 21.
                    if (activeKernels.Count > 20)
                    {
                        RemoveKernel(activeKernels[0]);
                    }
                    PopcornKernel kernel = kernelPool.ObtainObject();
                    kernel.MidPoint = MidPoint;
                    Room.AddObject(kernel);
                    // Each kernel starts at the ball's centre with a random share of half the
                    // ball's DX. Y grows downward, so the negative DY (-20 minus a random amount
                    // scaled by 20*PixelScale) throws it upward.
                    kernel.DX = DX * PixGame.Random.Next() * 0.5f;
                    kernel.DY = -20 - PixGame.Random.Next() * 20 * PixGame.PixelScale;
                    activeKernels.Add(kernel);
                }
                hit = true;
                // In Neighbor2FrontYard the crows are drawn to the ball.
                if (Room is Neighbor2FrontYard)
                {
                    (Room as Neighbor2FrontYard).AttractCrows(this);
                }
            }
            // The base hit runs every time, even when no kernels are spawned.
            base.Hit();
        }
    }

    /// <summary>
    /// The recording UI is shown while the player holds the recorder and hidden when it is dropped
    /// or put away.
    /// </summary>
    public class VoiceRecorder : WardrobeItem
    {
        public VoiceRecorder()
            : base("VoiceRecorder")
        {
            Name = "Voice Recorder";
        }

        public override InventoryItem Pickup(PixEntity entity)
        {
            // The UI is shown only when the base pickup succeeds and the picker is the player; any
            // successful pickup returns this item.
            if (base.Pickup(entity) != null)
            {
                if (entity is AdventurePlayer)
                {
                    InGame.Instance.ShowRecordUI();
                }
                return this;
            }
            return null;
        }

        public override void Drop(RoomObject entity, bool useMomentum)
        {
            base.Drop(entity, useMomentum);
            InGame.Instance.HideRecordUI();
        }

        public override bool PutInContainer(ItemContainer container)
        {
            // The UI is hidden only if the base accepts the container.
            if (base.PutInContainer(container))
            {
                InGame.Instance.HideRecordUI();
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Instance holds the last constructed mask and has a public setter; NPCs cannot pick the mask
    /// up.
    /// </summary>
    public class MasqueradeMask : WardrobeItem
    {
        static MasqueradeMask instance;
        public static MasqueradeMask Instance
        {
            get
            {
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        public MasqueradeMask()
            : base("Mask")
        {
            Instance = this;
            Name = "Masquerade Mask";
            LookAtString = "I'm not sure if it's supposed\nto be a bat or a cat.";
            NPCCanPickup = false;
        }
    }

    /// <summary>
    /// The long cape swaps to its "BlackCape2" sprite on pickup; the wardrobe keeps the first one.
    /// </summary>
    public class BlackCape : WardrobeItem
    {

        public BlackCape()
            : base("BlackCape")
        {
            Name = "Mr. Peabody's Cape";
            ShortName = "Cape";
            LookAtString = "It's a really long Cape. I don't\nthink Mr. Peabody needs it anymore.";
        }

        public override void DoExtraPickupStuff()
        {
            Image = PixGame.Instance.GetImage("BlackCape2");
            base.DoExtraPickupStuff();
        }


    }

    /// <summary>
    /// Shorter cape with the same sprite swap on pickup as BlackCape.
    /// </summary>
    public class ShortBlackCape : WardrobeItem
    {

        public ShortBlackCape()
            : base("ShortBlackCape")
        {
            Name = "Short Black Cape";
            ShortName = "Cape";
            LookAtString = "That cape will fit much better.";
        }

        public override void DoExtraPickupStuff()
        {
            Image = PixGame.Instance.GetImage("ShortBlackCape2");
            base.DoExtraPickupStuff();
        }


    }

    public class BlackUnitard : WardrobeItem
    {
        public BlackUnitard()
            : base("BlackUnitard")
        {
            Name = "Full Body Unitard";
            ShortName = "Unitard";
            LookAtString = "It's from a dance recital when\nI was little. I was a shadow.";
        }
    }

    public class UtilityBelt : WardrobeItem
    {
        public UtilityBelt()
            : base("UtilityBelt")
        {
            Name = "Utility Belt";
            LookAtString = "It's got lots of pockets.";
        }
    }

    public class FishingMag : WardrobeItem
    {
        public FishingMag()
            : base("FishingMag")
        {
            Name = "Fishing Monthly";
            LookAtString = "At least it's not\n\"Fishing Weekly\".";
        }
    }

    /// <summary>
    /// Sign that is nailed to the gate until pried off with the crowbar; when OnHouse is set it
    /// cannot be picked up.
    /// </summary>
    public class NoTrespassingSign : WardrobeItem
    {
        bool onHouse;
        public bool OnHouse
        {
            get
            {
                return onHouse;
            }
            set
            {
                onHouse = value;
            }
        }

        public NoTrespassingSign()
            : base("NoTrespassing")
        {
            Name = "Sign";
            IsItemInteractable = true;
            LookAtString = "\"No Trespassing\"";
            CutOffBottomPixelOnPickup = true;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            // Item use is offered only while the sign is in a container named "Gate", and only for
            // the crowbar or screwdriver.
            return Container != null && Container.Name == "Gate" && (item is CrowBar || item is ScrewDriver);
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Pry Sign off of Gate";
        }

        public override void ItemInteract(InventoryItem item)
        {
            // The crowbar frees the sign: it leaves the gate container, gets the pickup treatment,
            // and is dropped at its own position in the player's room.
            if (item is CrowBar)
            {
                InGame.Instance.Player.SayText("Who would want to\ntrespass anyway?");
                Container.RemoveItem(this, true);
                DoExtraPickupStuff();
                Drop(X, Y, InGame.Instance.Player.Room);
            }
            else if (item is ScrewDriver)
            {
                // The screwdriver only triggers a line; the sign stays on the gate.
                InGame.Instance.Player.SayText("It's a Screwdriver,\nnot a nailpuller.");
            }
        }

        public override InventoryItem Pickup(PixEntity entity)
        {
            // The gate check comes first, then OnHouse; each refusal speaks a line and returns
            // null.
            if (Container != null && Container.Name == "Gate")
            {
                InGame.Instance.Player.SayText("It is nailed to the gate.");
                return null;
            }
            else if (OnHouse)
            {
                InGame.Instance.Player.SayText("I think I'll leave it\nto keep the kids away.");
                return null;
            }


            // Returns the base result unchanged, including null.
            InventoryItem item = base.Pickup(entity);
            if (item == null)
                return null;

            return item;

        }

    }

    public class WaterPistol : WardrobeItem
    {
        public WaterPistol()
            : base("WaterPistol")
        {
            Name = "Water Pistol";
            LookAtString = "One of the Trick-or-Treaters dropped it.\nFinders keepers!";
        }
    }

    /// <summary>
    /// Used with NoTrespassingSign to pry it off the gate.
    /// </summary>
    public class CrowBar : WardrobeItem
    {
        public CrowBar()
            : base("CrowBar")
        {
            Name = "Crow Bar";
            LookAtString = "Nice and heavy.";
        }

        /// <summary>
        /// Switches to the flat sprite once picked up; the wardrobe keeps the upright one.
        /// </summary>
        public override void DoExtraPickupStuff()
        {
            Image = PixGame.Instance.GetImage("CrowBarFlat");
            base.DoExtraPickupStuff();
        }
    }
}
