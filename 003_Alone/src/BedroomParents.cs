/*
 * Builds the parents' bedroom with its window, cupboard, dresser and bed, and each frame checks
 * whether the mom character should catch the player in it. The constructor places every object by
 * offsets in PixelScale units from the room's StartX, EndX and floor lines. Update reads the
 * player, the phone dock and the mom character through their Instance singletons to decide when to
 * freeze the player and play the scolding exchange.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using AdventureLib;
using Cupboard = AloneXmas.Cupboard;

namespace Alone
{
    public class BedroomParents : InsideRoom
    {
        public InsideWindow Window { get; private set; }

        public BedroomParents() : base("HouseFront", 2, -1, "BedroomParents")
        {
            Window = new InsideWindow();
            Window.X = StartX + PixGame.PixelScale * 25;
            Window.Y = StartY + PixGame.PixelScale * 23;
            Window.DoorEntityYOffset = PixGame.PixelScale * 4;
            AddObject(Window);

            Cupboard cupboard = new Cupboard();
            cupboard.X = StartX + PixGame.PixelScale * 50;
            // Subtracting the height puts the cupboard's bottom edge on the back floor line; the
            // dresser and bed follow the same pattern with their own floor lines.
            cupboard.Y = FloorBack - cupboard.Height;
            AddObject(cupboard);
            cupboard.AddItem(new ClockKey(), true);

            ItemContainer dresser = new ItemContainer();
            dresser.Image = PixGame.Instance.GetImage("DresserParents");
            dresser.Open = true;
            dresser.ItemYOffset = PixGame.PixelScale * 11;
            dresser.X = StartX + PixGame.PixelScale * 70;
            dresser.Y = FloorBack - dresser.Height;
            AddObject(dresser);
            AddItemToContainer(new PhoneDock(), dresser);

            SimpleObject bed = new SimpleObject("BedParents");
            // Right-aligned: the bed's right edge ends 10 scaled pixels short of EndX.
            bed.X = EndX - bed.Width - PixGame.PixelScale * 10;
            bed.Y = FloorMid - bed.Height;
            AddObject(bed);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // If we're in the room and the music is off, mom will wake up and scold us
            if (InGame.Instance.Player.Room == this && PhoneDock.Instance.Docked && !PhoneDock.Instance.MusicOn && !MomMeditating.Instance.Speaking && !InGame.Instance.Player.WearingSlippers)
            {
                // But only if we're not standing right at the dock
                if (InGame.Instance.Player.GetDistance(PhoneDock.Instance) > PixGame.PixelScale * 20)
                {
                    // Nothing in this method records that the scolding happened, so the mom's
                    // Speaking flag in the outer condition is the only thing here that stops this
                    // block from running again on a later frame.
                    InGame.Instance.Player.Freeze();
                    MomMeditating.Instance.Animation.PlaySequence("Awake", 0, true);
                    MomMeditating.Instance.SayText("Uhnm? Huh?\nMy music!", 3, delegate()
                    {
                        InGame.Instance.Player.Unfreeze();
                        InGame.Instance.Player.SayText("Darn, she heard me!");
                    });
                }
            }
        }
    }
}
