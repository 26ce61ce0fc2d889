/*
 * Toggles a lamp item between on and off frames. The On setter does all the work: it plays the
 * matching frame, tells an AtticRight room to switch its light when the lamp is in that room, and
 * sets IsLit to the inverse of on. Picking the lamp up or dropping it forces it off, and
 * interacting plays its sound and flips the state.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class Lamp : InventoryItem
    {
        bool on;
        public bool On
        {
            get { return on; }
            set
            {
                on = value;
                Animation.PlaySequence(on ? "On" : "Off");
                if (Room is AtticRight)
                {
                    (Room as AtticRight).SwitchLight(on);
                }
                IsLit = !on;
            }
        }

        public Lamp()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Lamp"));
            Animation.AddSequence("Off", new int[] { 0 });
            Animation.AddSequence("On", new int[] { 1 });
            Name = "Lamp";
            // Assigning through the property rather than the field means construction also plays
            // the Off frame and sets IsLit.
            On = false;
        }

        public override InventoryItem Pickup(PixEntity entity)
        {
            On = false;
            return base.Pickup(entity);
        }

        public override void Drop(float x, float y, Room room)
        {
            base.Drop(x, y, room);
            On = false;
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);
            PlaySound(Sound);
            On = !On;
        }


        public override string ActionString
        {
            get
            {
                return On ? "Turn Lamp off" : "Turn Lamp on";
            }
        }
    }
}
