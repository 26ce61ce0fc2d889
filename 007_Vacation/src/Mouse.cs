/*
 * Implements the wind-up mouse inventory item. Interacting while it lies on the ground starts a
 * looping sound and five seconds of running; if the cat shares the room, the cat targets it and
 * the player is frozen to watch. When the run ends in the Bookshop with the cat awake, the cat is
 * sent back to its cushion and the player unfreezes. When it reaches StartMoveX over an open
 * DoorstopDoor, it is hidden in the Bookshop; in other rooms it is carried to the linked door's
 * room.
 */
using System;
using System.Linq;
using AdventureLib;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class Mouse : InventoryItem
    {        
        /// <summary>
        /// Remaining run time in seconds; zero or less means the mouse is unwound.
        /// </summary>
        public float windSeconds = 0;

        /// <summary>
        /// Looping sound, created on the first wind and stopped and cleared whenever a run ends or
        /// the mouse is removed.
        /// </summary>
        PixSoundInstance mouseSound;

        public Mouse()
        {
            Animation = new PixAnimation("Mouse");
            Animation.AddSequence("MoveLeft", new int[] { 0 }, 0, false);
            Animation.AddMirroredSequence("MoveRight", "MoveLeft");

            Name = "Wind-up mouse";
            ActionString = "Wind mouse";
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            // Removal clears motion, run time and sound, so a removed mouse neither resumes
            // running nor keeps playing.
            DX = 0;
            windSeconds = 0;
            StopSound();
        }

        void StopSound()
        {
            if (mouseSound != null)
            {
                mouseSound.Stop();
                mouseSound = null;
            }
        }

        public override void Hit()
        {
                        
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (OnGround)
            {
                if (windSeconds > 0)
                {
                    windSeconds -= secondsElapsed;
                    if (windSeconds <= 0)
                    {
                        StopSound();
                        // The cat is redirected only while the mouse is still visible in the
                        // Bookshop. A mouse already hidden at the door leaves the cat's Target
                        // unchanged.
                        if (Visible && Room as Bookshop != null)
                        {
                            if (!Cat.Instance.Sleeping)
                            {
                                Cat.Instance.SetTarget((Room as Bookshop).Cushion);
                                AdventureGameState.Instance.Player.SayText("Hmmm...");
                                AdventureGameState.Instance.Player.Unfreeze();
                            }
                        }
                    }
                    // Speed is 30 pixel units per second in the facing set by Drop; MoveLeft
                    // negates it.
                    DX = PixGame.PixelScale * 30;
                    if (Animation.CurrentSequence.Name == "MoveLeft")
                    {
                        DX = -DX;
                    }
                }

                // Only the left edge leads through a door, and the door must both overlap the
                // mouse and be an open DoorstopDoor.
                if (X <= Room.StartMoveX)
                {
                    foreach (var door in Room.Doors)
                    {
                        if (door as DoorstopDoor != null &&
                            PixelCollision.CheckCollision(this, door))
                        {                            
                            var myDoor = door as DoorstopDoor;
                            if (myDoor.Open)
                            {
                                // In the Bookshop the mouse stays in the room, only hidden and
                                // without collision.
                                if (Room as Bookshop != null)
                                {
                                    Visible = false;
                                    CollisionEnabled = false;
                                }
                                else
                                {
                                    // Elsewhere it moves to the linked door's room, at that door's
                                    // X on the floor, and its run ends.
                                    Room.RemoveObject(this);
                                    Room = myDoor.OtherDoor.Room;
                                    X = myDoor.OtherDoor.X;
                                    FloorLevel = Room.FloorMid;
                                    Room.AddObject(this, FloorLevel);
                                    windSeconds = 0;
                                }
                                StopSound();
                                break;
                            }
                        }
                    }
                }
            }

            if (mouseSound != null)
            {            
                // Volume scales with speed and is capped at full from 100 pixel units per second;
                // for example, 30 units gives 30 percent.
                mouseSound.SetVolume(Volume * Math.Min(Speed / PixGame.PixelScale * .01f, 1));
            }
        }

        public override void Drop(RoomObject entity, bool useMomentum)
        {
            base.Drop(entity, useMomentum);

            // Dropping cancels any run and faces the mouse along its throw; a DX of zero faces
            // left.
            windSeconds = 0;
            if (DX > 0)
            {
                Animation.PlaySequence("MoveRight");
            }
            else
            {
                Animation.PlaySequence("MoveLeft");
            }
        }

        public override void Interact(RoomObject entity)
        {
            // Only a mouse lying in a room, with no Container, can be wound.
            if (Container != null)
            {
                AdventureGameState.Instance.Player.SayText("Not when it isn't\non the ground.");
            }
            else
            {
                if (mouseSound == null)
                {
                    mouseSound = PixGame.Instance.StartSound("Mouse", true);
                    // The sound starts muted, and Update raises its volume from speed.
                    mouseSound.SetVolume(0);
                }
                
                // Winding again restarts the full five seconds, even mid-run.
                windSeconds = 5;

                if (Room == Cat.Instance.Room)
                {
                    Cat.Instance.SetTarget(this);
                    AdventureGameState.Instance.Player.Freeze();
                    AdventureGameState.Instance.Player.Stop();
                    AdventureGameState.Instance.Player.SayText("Let's see how this\nplay's out...");
                }
            }
        }
    }
}
