/*
 * Turns touches and gestures on the game area into movement and interaction for the actor the
 * camera follows. Both handlers act only when the camera focus entity is a MovingActor, returning
 * true to consume the input and false otherwise. HandleTouch converts the actor's world x to
 * screen space and steers it left or right through ForceMove, keeping the chosen direction in dx
 * across touch events. HandleGesture works the other way, adding CameraX to a gesture's screen x
 * so a tap walks the actor to that world point and a double tap near the actor queues an Interact
 * press.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
    public class GameTouchArea : UIElement
    {

        /// <summary>
        /// Direction chosen when a touch begins: 1 when the touch is right of the actor, -1 when
        /// left, and 0 once the tracked touch ends. TouchMove only pushes the actor while the
        /// finger stays on this side.
        /// </summary>
        float dx = 0;
        /// <summary>
        /// Id of the touch that set dx at TouchStart, so another touch ending does not reset the
        /// direction.
        /// </summary>
        int touchID;
        public override bool HandleTouch(PixTouch touch)
        {
            if (AdventureGameState.Instance.CameraFocusEntity != null)
            {
                // hxc: go somewhere
                if (AdventureGameState.Instance.CameraFocusEntity is MovingActor)
                {
                    MovingActor hxc = AdventureGameState.Instance.CameraFocusEntity as MovingActor;

                    // Actor's screen x. For example, MidX 300 with CameraX 100 gives 200, so a
                    // touch at 250 counts as right of the actor.
                    float xDest = hxc.MidX - PixelEngine.PixGame2D.Instance.CameraX;

                    switch (touch.TouchState)
                    {
                        // When the finger crosses to the other side of the actor, the direction
                        // does not flip here; ForceMove is just not set for that event.
                        case EPixTouchState.TouchMove:
                            {
                                if (touch.Position.X > xDest)
                                {
                                    if (dx == 1) hxc.ForceMove = 1.0f;
                                }
                                else
                                {
                                    if (dx == -1) hxc.ForceMove = -1.0f;
                                }
                                break;
                            }
                        case EPixTouchState.TouchDown:
                            {
                                if (touch.Position.X > xDest)
                                {
                                    dx = 1.0f;
                                    hxc.ForceMove = 1.0f;
                                }
                                else
                                {
                                    dx = -1.0f;
                                    hxc.ForceMove = -1.0f;
                                }
                                break;
                            }
                        case EPixTouchState.TouchStart:
                            {
                                // TouchStart only records the side and the touch id; pushing the
                                // actor begins with TouchDown.
                                if (touch.Position.X > xDest)
                                {
                                    dx = 1.0f;
                                }
                                else
                                {
                                    dx = -1.0f;
                                }
                                this.touchID = touch.TouchID;
                                break;
                            }
                        case EPixTouchState.TouchEnd:
                            {
                                if (this.touchID == touch.TouchID)
                                {
                                    dx = 0;
                                }
                               break;
                            }
                    }

                    return true;
                }

            }
            return false;


        }

        public override bool HandleGesture(PixGesture gesture)
        {
            if (AdventureGameState.Instance.CameraFocusEntity != null)
            {
                // hxc: go somewhere
                if (AdventureGameState.Instance.CameraFocusEntity is MovingActor)
                {
                    MovingActor hxc = AdventureGameState.Instance.CameraFocusEntity as MovingActor;

                    switch (gesture.GestureType)
                    {
                        case EPixGestureType.DoubleTap:
                            {
                                // The touch must be within 20 scaled pixels of the actor's centre
                                // in world space. For example, PixelScale 2 allows a 40 pixel gap.
                                if (Math.Abs(hxc.MidX - (gesture.Position.X + PixelEngine.PixGame2D.Instance.CameraX)) < PixelEngine.PixGame.PixelScale * 20)
                                {
                                    PixGame.InputManager.AddPressed("Interact");
                                }
                                break;
                            }
                        
                        // Drag, DragComplete and Hold do nothing but still reach return true, so
                        // they are consumed.
                        case EPixGestureType.Drag:
                            {
                                break;
                            }
                        case EPixGestureType.DragComplete:
                            {
                                break;
                            }
                        case EPixGestureType.Hold:
                            {
                                break;
                            }
                        case EPixGestureType.Tap:
                            {
                                hxc.GoToX(gesture.Position.X + PixelEngine.PixGame2D.Instance.CameraX);
                                break;
                            }
                    }
                    return true;
                }
            }

            return false;
        }


    }
}
