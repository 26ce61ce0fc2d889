/*
 * A gallery slot that stays hidden until the player hangs a finished two-layer painting made on
 * the pizza box. Hanging it stores both layer image names and the HungPainting flag in the save
 * state, and AddedToGame reloads them from there later. After the player's line, the gallery owner
 * is moved into this room to start his painting sequence. Draw stacks the two layer images over
 * the base image.
 */
using System.Text;
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;
using Microsoft.Xna.Framework.Graphics;

namespace Vacation
{
    public class EmptyPainting : ArtPainting
    {
        /// <summary>
        /// Mirrors the HungPainting save flag and drives the name, look-at text and visibility.
        /// </summary>
        bool havePainting;
        PixImage layer1Image, layer2Image;

        public override string Name
        {
            get { return havePainting ? "Painting" : "Empty spot"; }
        }

        public override string LookAtString
        {
            get { return havePainting ? "My Masterpiece!" : "This painting seems\nto be missing..."; }
        }

        public EmptyPainting()
            : base("PizzaBox")
        {
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            havePainting = PixSaveState.HasKey("HungPainting");
            Visible = havePainting;

            if (havePainting)
            {
                // The saved strings are image names passed straight to GetImage.
                layer1Image = PixGame.Instance.GetImage(PixSaveState.GetString("PaintingLayer1"));
                layer2Image = PixGame.Instance.GetImage(PixSaveState.GetString("PaintingLayer2"));
            }
        }

        public override bool CanItemInteract(AdventureLib.InventoryItem item)
        {
            return item is PizzaBox;
        }

        public override string GetItemInteractText(AdventureLib.InventoryItem item)
        {
            return "Hang " + item.Name + " in empty spot.";
        }

        public override void ItemInteract(AdventureLib.InventoryItem item)
        {
            // Expects a PizzaBox, the only type CanItemInteract admits; any other item would leave
            // box null.
            var box = item as PizzaBox;

            // Both layers must be present, and a missing first layer is reported before a missing
            // second.
            if (box.Layer1Image == null)
            {
                AdventureGameState.Instance.Player.SayText("Maybe a bit\n*too* minimalist...");
            }
            else if (box.Layer2Image == null)
            {
                AdventureGameState.Instance.Player.SayText("I don't think my\nMasterpiece is complete...");
            }
            else
            {
                AdventureGameState.Instance.Player.Freeze();
                // MoveOwner is passed as the callback of this two-second line.
                AdventureGameState.Instance.Player.SayText("Very nice!", 2f, MoveOwner);
                AdventureGameState.Instance.Player.Item = null;

                // The save is written before local state changes, so a reload rebuilds the hung
                // painting through AddedToGame.
                PixSaveState.SetBool("HungPainting", true);
                PixSaveState.SetString("PaintingLayer1", box.Layer1);
                PixSaveState.SetString("PaintingLayer2", box.Layer2);
                PixSaveState.Save();

                havePainting = true;
                Visible = true;

                layer1Image = box.Layer1Image;
                layer2Image = box.Layer2Image;
            }
        }

        private void MoveOwner()
        {
            // Detaches the owner from whatever scene holds him, then reassigns his room and places
            // him flush with its right edge.
            Scene.RemoveObject(ArtGalleryOwner.Instance);
            ArtGalleryOwner.Instance.Room = Room;
            ArtGalleryOwner.Instance.X = Room.EndX - ArtGalleryOwner.Instance.Width;
            PixGame.Instance.PlaySound("OpenDoor", Volume);

            ArtGalleryOwner.Instance.StartPaintingSequence();

            Room.AddObject(ArtGalleryOwner.Instance, Room.FloorMid);
        }

        public override void Draw()
        {
            base.Draw();

            // The layers get successively smaller depths than the frame, with layer two below
            // layer one.
            if (layer1Image != null)
            {
                Scene.DrawImage(layer1Image, X, Y, Depth - 0.01f);
            }

            if (layer2Image != null)
            {
                Scene.DrawImage(layer2Image, X, Y, Depth - 0.02f);
            }
        }
    }
}
