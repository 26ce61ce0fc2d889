/*
 * Flies a kite tied to the player by a FishingLine. While in the game it drifts right every frame,
 * the player steers its height with the up/down axis, and the string length follows the kite's
 * height above the player. Adding it marks the player as flying a kite and shows the steering
 * arrows on touch-only devices; interacting takes it back as an unbroken KiteItem.
 */
using Microsoft.Xna.Framework;
using System;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class Kite : MovingRoomObject, IFishingLineEndpoint
    {
        FishingLine kiteString;

        /// <summary>
        /// The greatest height the kite may reach above the player: 50 scaled pixels.
        /// </summary>
        float maxStringLength = PixGame.PixelScale * 50;

        public Vector2 Offset
        {
            get { return new Vector2(PixGame.PixelScale * 3, PixGame.PixelScale * 4); }
        }

        public override bool CheckLeftEdge()
        {
            return true;
        }

        public override bool CheckRightEdge()
        {
            return true;
        }

        public Kite()
        {
            Image = PixGame.Instance.GetImage("Kite");
            kiteString = new FishingLine(InGame.Instance.Player, this);
            kiteString.SkipFactor = 0.1f;
            Depth = 0.1f;
            Gravity = 0;
            CollisionPriority = 0.9f;
            ActionString = "Stop flying Kite";
        }

        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                Scene.RemoveObject(this);
                AdventureGameState.Instance.Player.Item = new KiteItem() { Broken = false };
                InGame.Instance.Player.FlyingKite = false;
                InGame.Instance.KiteArrows.Visible = false;

            }
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            InGame.Instance.KiteArrows.Visible = PixGame.IsTouchOnly;
            InGame.Instance.Player.FlyingKite = true;
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;

            Scene.AddObject(kiteString);

            Y = AdventureGameState.Instance.Player.Y - PixGame.PixelScale * 2;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            Scene.RemoveObject(kiteString);
        }
        
        
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Adds a constant rightward push, then damps DX by 5%, so DX settles where the two
            // balance: 19 times the per-frame push.
            DX += PixGame.PixelScale * 30 * secondsElapsed;
            DX *= 0.95f;

            float axisVal = -PixGame.InputManager.GetAxis("MoveUpDown") * 50 * secondsElapsed;

            // Descending is always allowed, and climbing only while below the maximum height. The
            // inner check allows climbing always, but descending only while the kite is more than
            // 2 scaled pixels above the player, the height AddedToGame starts it at.
            if (axisVal > 0 || AdventureGameState.Instance.Player.Y - Y < maxStringLength)
            {
                if (axisVal < 0 || AdventureGameState.Instance.Player.Y - Y > PixGame.PixelScale * 2)
                {
                    Y += axisVal;
                }
                // MaxDist tracks the vertical gap, and it stays unchanged while the kite is at the
                // maximum and not descending.
                kiteString.MaxDist = Math.Abs(Y - AdventureGameState.Instance.Player.Y) * 1.0f;
            }
        }
    }
}
