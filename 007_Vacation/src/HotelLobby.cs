/*
 * Lobby room with the front desk, a telephone on it and a lost-and-found sign; on the first entry
 * the player states the room number.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class HotelLobby : IndoorRoom
    {
        public SimpleObject Desk { get; private set; }

        public HotelLobby(string zone, int xOffset, int yOffset) : base(zone, xOffset, yOffset, "HotelLobby")
        {
            Desk = new SimpleObject("HotelDesk");
            Desk.Depth = 0.7f;
            Desk.X = StartX + PixGame.PixelScale * 28;
            AddObject(Desk, FloorMid);

            InteractableEntity phone = new InteractableEntity("Telephone");
            phone.ActionString = "Use Telephone";
            phone.LookAtString = "I don't have\nanyone to call.";
            // The phone is positioned from the desk, offset by one pixel unit in X and in Y, so
            // moving the desk moves the phone with it.
            phone.X = Desk.X - PixGame.PixelScale;
            AddObject(phone, Desk.Y + PixGame.PixelScale);

            InteractableEntity sign = new InteractableEntity("LostAndFoundSign");
            sign.Name = "Sign";
            sign.LookAtString = "\"Lost and Found\"";
            sign.X = EndX - PixGame.PixelScale * 27;
            AddObject(sign, FloorBack - PixGame.PixelScale * 5);
        }

        public override void Start()
        {
            base.Start();

            // Only the key's presence is tested, so the line plays until the key is set just below
            // and never again after that.
            if (!PixSaveState.HasKey("TalkedAboutRoomNumber"))
            {
                AdventureGameState.Instance.Player.SayText("We're staying in\nRoom number 1.", 4);
                PixSaveState.SetBool("TalkedAboutRoomNumber", true);
            }
        }
    }
}
