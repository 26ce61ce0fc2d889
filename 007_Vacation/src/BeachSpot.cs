/*
 * Acts as the seat on the sand where each act of the game ends. First the player furnishes it with
 * a towel, an umbrella and a book, and each later interaction checks save keys to decide whether
 * the current act is finished. ItemInteract records each placed prop in a field and a save key,
 * the constructor reloads those fields from the save, and Draw renders whichever props are set.
 * When an act's condition holds, StartReading freezes and hides the player and spawns a
 * GirlReading. Its chained speech callbacks then set the next act key, fade out and re-enter the
 * InGame state, or in the last act roll the credits.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class BeachSpot : InteractableEntity
    {
        /// <summary>
        /// Set when the towel has been laid out: loaded from the TowelInPlace key in the
        /// constructor, set again in ItemInteract, and read by Draw.
        /// </summary>
        private bool haveBeachTowel;
        private PixImage towelImage;

        /// <summary>
        /// Same pattern as the towel flag, backed by the UmbrellaInPlace key; Draw uses it for both
        /// the umbrella and its shadow.
        /// </summary>
        private bool haveUmbrella;
        private PixImage umbrellaImage;
        private PixImage umbrellaShadow;

        /// <summary>
        /// Book flag backed by BookInPlace; besides ItemInteract, that key is also written when the
        /// first reading starts.
        /// </summary>
        private bool haveBook;
        private PixImage bookImage;

        /// <summary>
        /// Null until StartReading creates it; every dialogue chain in Interact calls StartReading
        /// before touching this field.
        /// </summary>
        private GirlReading girlReading;

        /// <summary>
        /// Only the prompt wording depends on the held book; Interact does the real checks.
        /// </summary>
        public override string ActionString
        {
            get
            {
                if (AdventureGameState.Instance.Player.Item is SciFiBook)
                    return "Sit down and read your book";
                else
                    return "Sit down and relax...";
            }
        }

        public BeachSpot()
        {
            // The spot's size comes from a single white pixel stretched by the source rectangle to
            // 20 by 3 scaled pixels.
            Image = PixGame.Instance.SingleWhitePixelImage;
            SrcRectangle = new Microsoft.Xna.Framework.Rectangle(0, 0, PixGame.PixelScale * 20, PixGame.PixelScale * 3);

            CollisionPriority = 0.2f;

            towelImage = PixGame.Instance.GetImage("BeachTowel");
            umbrellaImage = PixGame.Instance.GetImage("Umbrella");
            umbrellaShadow = PixGame.Instance.GetImage("UmbrellaShadow");
            bookImage = PixGame.Instance.GetImage("SciFiBook");

            // Restores the props after a reload; the presence of each key is what counts, not its
            // stored value.
            haveBeachTowel = PixSaveState.HasKey("TowelInPlace");
            haveUmbrella = PixSaveState.HasKey("UmbrellaInPlace");
            haveBook = PixSaveState.HasKey("BookInPlace");
        }

        /// <summary>
        /// Acts are checked newest first because act keys are only ever set to true here, so a save
        /// in act three still holds ActTwo and ActOne. Testing ActOne first would replay act one
        /// forever. Within each act the blocking conditions are checked in order, and the first
        /// unmet one produces the player's complaint.
        /// </summary>
        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                if (PixSaveState.HasKey("ActThree"))
                {
                    if (PixSaveState.HasKey("BrotherHasIceCream"))
                    {
                        // Act three needs both the brother's ice cream and the silenced truck
                        // speaker; each missing condition gives its own line below.
                        if (PixSaveState.HasKey("IceCreamTruckSpeakerSilenced"))
                        {
                            StartReading();
                            // BeatGame is written before the dialogue runs, so it is recorded even
                            // though the credits only appear after the last callback.
                            PixSaveState.SetBool("BeatGame", true);
                            // Each SayText callback fires when its line's time runs out: 3 s of
                            // relief, then the slump animation with a 4 s line, a 6 s snore, and
                            // finally the ending.
                            girlReading.SayText("Finally!!!", 3f, () =>
                            {
                                girlReading.Animation.PlaySequence("Slump");
                                girlReading.SayText("I'm exhausted\nnow...", 4f, () =>
                                {
                                    girlReading.SayText("zzz...", 6f, () =>
                                    {
                                                //Award achievement
                                                if (PixelEngine.AppStore.AchievementInterface != null)
                                                {
                                                    // The achievement is awarded only when an
                                                    // achievement interface exists and the store is
                                                    // Steam; other stores skip it.
                                                    if (PixelEngine.AppStore.StoreType == EAppStore.Steam)
                                                    {
                                                        PixelEngine.AppStore.AchievementInterface.AwardAchievement("2");
                                                    }
                                                }

                                                //If no seagull is near, place one offscreen
                                                if (Seagull.Instance.X > PixGame2D.Instance.CameraX + PixGame.Instance.ScreenWidth)
                                                    Seagull.Instance.X = PixGame2D.Instance.CameraX + PixGame.Instance.ScreenWidth;

                                        // The target is the screen centre in world coordinates,
                                        // camera position plus half the screen size; for example,
                                        // a camera at (1000, 0) on a 320 by 180 screen gives
                                        // (1160, 90).
                                        Seagull.Instance.FlyTo(new Microsoft.Xna.Framework.Vector2(PixGame2D.Instance.CameraX + PixGame.Instance.ScreenWidth / 2, PixGame2D.Instance.CameraY + PixGame.Instance.ScreenHeight / 2));
                                        // Arrival shows the credits, which ends the interaction
                                        // chain for the whole game.
                                        Seagull.Instance.ArriveAction = () =>
                                        {
                                            InGame.Instance.ShowCredits();
                                        };
                                    });
                                });
                            });
                        }
                        else
                        {
                            Player.SayText("That ice cream truck song...\nMust. Make. It. Stop!");
                        }
                    }
                    else
                    {
                        Player.SayText("Not with my brother\ncrying like that!");
                    }
                }
                else if (PixSaveState.HasKey("ActTwo"))
                {
                    // Act two ends only once the painting is hung.
                    if (PixSaveState.HasKey("HungPainting"))
                    {
                        StartReading();
                        // Prepares every cabinet in the Arcade room for act three by calling
                        // EnsureDeiterHiScore on its high-score game state.
                        foreach (ArcadeCabinet cab in (AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeCabinets)
                        {
                            (cab.GameState as HiScoreGameState).EnsureDeiterHiScore();
                        }
                        // ActThree is written at once, before the fade, so the next InGame state
                        // starts in act three.
                        PixSaveState.SetBool("ActThree", true);
                        girlReading.SayText("Ahhh, some peace\nand quiet!", 3f, () =>
                        {
                            // The fade runs for 4 s while an empty 7 s speech serves as a timer,
                            // so the InGame state is set again only after the fade has finished.
                            AdventureGameState.Instance.FadeOut(4f);
                            girlReading.SayText("", 7f, () =>
                            {
                                PixGame.Instance.SetGameState("InGame");
                            });
                        });
                    }
                    else
                    {
                        Player.SayText("I can't read with\nthat lady yapping\non the phone!");
                    }
                }
                else if (PixSaveState.HasKey("ActOne"))
                {
                    // Act one ends once the chess is fixed; the rest mirrors the act two branch,
                    // with ActTwo as the new key.
                    if (PixSaveState.HasKey("FixedChess"))
                    {
                        StartReading();
                        PixSaveState.SetBool("ActTwo", true);
                        girlReading.SayText("Let's give this\nanother try!", 3f, () =>
                        {
                            AdventureGameState.Instance.FadeOut(4f);
                            girlReading.SayText("", 7f, () =>
                            {
                                PixGame.Instance.SetGameState("InGame");
                            });
                        });
                    }
                    else
                    {
                        Player.SayText("Not with that racket\ngoing on over there!");
                    }
                }
                else
                {
                    // Before any act, the props are checked in the order towel, umbrella, book; a
                    // book in hand counts as well as a placed one.
                    if (!haveBeachTowel)
                    {
                        Player.SayText("I don't want to sit\nright on the sand.");
                    }
                    else if (!haveUmbrella)
                    {
                        Player.SayText("It's too hot.\nI need some shade.");
                    }
                    else if (!(AdventureGameState.Instance.Player.Item is SciFiBook) && !haveBook)
                    {
                        Player.SayText("I need something\nto read.");
                    }
                    else
                    {
                        StartReading();
                        // Reading writes BookInPlace even when the book is only held, so later
                        // loads treat it as placed.
                        PixSaveState.SetBool("BookInPlace", true);
                        // The bait seller's radio is fixed here, which the second line of dialogue
                        // refers to.
                        BaitSeller.Instance.FixRadio();

                        girlReading.SayText("Time to read!", 3f, () =>
                        {
                            girlReading.SayText("Some relaxing music.\nNice!", 5f, () =>
                            {
                                // Unlike the later acts, ActOne is set only inside the second
                                // callback, 8 s in (3 s plus 5 s).
                                PixSaveState.SetBool("ActOne", true);
                                AdventureGameState.Instance.FadeOut(4f);
                                girlReading.SayText("", 7f, () =>
                                {
                                    PixGame.Instance.SetGameState("InGame");
                                });
                            });
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Hands the scene over to reading by freezing and hiding the player and putting a new
        /// GirlReading in their place on the spot.
        /// </summary>
        private void StartReading()
        {
            AdventureGameState.Instance.Player.Freeze();
            AdventureGameState.Instance.Player.Visible = false;

            girlReading = new GirlReading();
            // Places the girl 5 scaled pixels right of the spot's left edge, with her bottom one
            // scaled pixel above the spot's bottom edge.
            girlReading.X = X + PixGame.PixelScale * 5;
            girlReading.Y = BoundingBox.Bottom - girlReading.Height - PixGame.PixelScale;
            // Shifts the bubble text's depth by 0.01 from its default, so it sorts apart from
            // objects at the original depth.
            girlReading.TextBubble.Text.Depth -= 0.01f;
            Room.AddObject(girlReading);
        }

        /// <summary>
        /// Only the three props are accepted, matching the types GetItemInteractText and
        /// ItemInteract handle.
        /// </summary>
        public override bool CanItemInteract(InventoryItem item)
        {
            return (item is BeachTowel || item is UmbrellaItem || item is SciFiBook);
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            if (item is BeachTowel)
            {
                return "Lay out beach towel";
            }
            else if (item is UmbrellaItem)
            {
                return "Set up Umbrella";
            }
            else if (item is SciFiBook)
            {
                return "Set down Book";
            }
            // Reached only for items that CanItemInteract rejects.
            return null;
        }

        /// <summary>
        /// Each prop is taken from the player's hand and its sound played. Its flag is stored in
        /// both the field and the save, which is written at once so the prop survives a reload.
        /// </summary>
        public override void ItemInteract(InventoryItem item)
        {
            if (item is BeachTowel)
            {
                AdventureGameState.Instance.Player.Item = null;
                PixGame.Instance.PlaySound(item.Sound);

                haveBeachTowel = true;
                PixSaveState.SetBool("TowelInPlace", true);
                PixSaveState.Save();

                //Replace the girl in the walk-on scene
                (AdventureGameState.Instance.GetRoom("MainStreet2") as MainStreet2).SwapGirlForGum();
            }

            if (item is UmbrellaItem)
            {
                AdventureGameState.Instance.Player.Item = null;
                PixGame.Instance.PlaySound(item.Sound);
                
                PixSaveState.SetBool("UmbrellaInPlace", true);
                PixSaveState.Save();
                haveUmbrella = true;
            }

            if (item is SciFiBook)
            {
                Player.SayText("I'll just leave\nthis here.");

                AdventureGameState.Instance.Player.Item = null;
                PixGame.Instance.PlaySound(item.Sound);

                PixSaveState.SetBool("BookInPlace", true);
                PixSaveState.Save();
                haveBook = true;
            }
        }

        /// <summary>
        /// Draws only the placed props, each bottom-aligned to the spot's bounding box; base.Draw
        /// is not called, so the white-pixel image is not drawn here.
        /// </summary>
        public override void Draw()
        {
            if (haveBeachTowel)
            {
                Scene.DrawImage(towelImage, X + PixGame.PixelScale * 4, BoundingBox.Bottom - towelImage.Height, 0.8f);
            }
            if (haveUmbrella)
            {
                // Shadow and umbrella share the same X; the umbrella is lifted one scaled pixel
                // and drawn at depth 0.4 against the shadow's 0.75.
                Scene.DrawImage(umbrellaShadow, X, BoundingBox.Bottom - umbrellaShadow.Height, 0.75f);
                Scene.DrawImage(umbrellaImage, X, BoundingBox.Bottom - umbrellaImage.Height - PixGame.PixelScale, 0.4f);
            }
            if (haveBook)
            {
                Scene.DrawImage(bookImage, X + PixGame.PixelScale * 8, BoundingBox.Bottom - bookImage.Height - PixGame.PixelScale, 0.7f);
            }
        }
    }

    /// <summary>
    /// Speaker shown while reading; its depth of 0.65 sits within the range of prop depths used in
    /// BeachSpot.Draw (0.4 to 0.8).
    /// </summary>
    public class GirlReading : Speaker
    {
        public GirlReading()
        {
            Animation = new PixAnimation("GirlReading");
            Animation.AddSequence("Read", new[] { 0 }, 0, false);
            // Read holds frame 0, while Slump steps through frames 1 and 2 at 0.25 and is started
            // by the act three ending.
            Animation.AddSequence("Slump", new[] { 1, 2 }, 0.25f, false);
            Animation.PlaySequence("Read");
            Depth = 0.65f;
            TextBubble.Text.Color = PixColor.Yellow;
        }
    }
}
