/*
 * Drives a non-player actor frame by frame: Update refreshes the actor's room and runs the base
 * update. Unless the actor is Custom or idling, it then advances its timers and handles item
 * pickup and drop. It also probes for nearby interactables and hands control to a routine chosen
 * by Behavior, which sets Acceleration. Finally it applies Acceleration to DX, picks a walk or
 * stand animation, and opens closed side doors. Object finding keeps a set of visited rooms across
 * FindExit calls and uses a recursive reachability search to pick the exit nearest the target.
 * StartFindObject must run first to reset that search state.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace AdventureLib
{
    public class BehavingActor : MovingActor
    {
        /// <summary>
        /// Target shared by FindObject, FollowAndTalk and Avoid, which read it without a null
        /// check. StartFindObject or AvoidObject must set it before those behaviors run;
        /// StartWander clears it.
        /// </summary>
        protected RoomObject targetObject = null;
        /// <summary>
        /// Wander's action timer: a new random action is picked once this exceeds secondsToAction.
        /// </summary>
        float secondsSinceAction = 0f;
        float secondsToAction = 0f;
        /// <summary>
        /// Time since the last world or door interaction; CheckWorldInteract needs more than 5
        /// seconds and Wander's door use more than 3.
        /// </summary>
        float interactSeconds = 0f;
        /// <summary>
        /// Set to 1 on a frame with DX of 0, so the next frame keeps the current animation instead
        /// of choosing a walk sequence.
        /// </summary>
        int standFrames = 0;
        protected InteractableEntity collidingEntity = null;
        /// <summary>
        /// Makes ShouldPickUp wait longer before taking back the item it last held.
        /// </summary>
        private InventoryItem lastHeldItem = null;
        /// <summary>
        /// While positive, Update returns after the base update, freezing behavior and timers.
        /// </summary>
        private float idleSeconds;
        /// <summary>
        /// Last X and room seen while the follow target was on the same floor and zone;
        /// FollowAndTalk heads here when the target gets out of reach.
        /// </summary>
        private float lastTargetX;
        private Room lastTargetRoom;

        public EActorBehavior Behavior { get; set; }

        public InventoryItem Item { get; set; }
        public bool FollowsPlayer { get; set; }
        public bool MessesWithStuff { get; set; }
        public bool SpeaksOutsideOfCurrentRoom { get; set; }
        public bool CanOpenDoors { get; set; }
        public virtual RandomBucket<string> SayTextBucket { get; set; }

        public bool ForceFollow { get; set; }

        public string ItemDropTextTemplate { get; set; }
        public string ItemPickupTextTemplate { get; set; }
        public float Acceleration { get; private set; }
        public float FollowOffset { get; set; }

        public float ItemInteractSeconds { get; set; }

        public float FollowSpeakProbability { get; set; }

        public override bool CollisionEnabled
        {
            // Returns false for actors whose room zone differs from the current room's zone. The
            // interactable and door checks raise overrideZoneCheck around their collision tests so
            // those tests still see this actor.
            get
            {
                // No collision between room objects in other zones!
                if (overrideZoneCheck)
                    return base.CollisionEnabled;

                if (Room.Zone != AdventureGameState.Instance.CurrentRoom.Zone)
                    return false;
                return base.CollisionEnabled;
            }
        }


        /// <summary>
        /// The text templates use the #a#, #item#, #This# and #is# placeholders that
        /// ReplaceItemText fills in.
        /// </summary>
        public BehavingActor()
        {
            FollowsPlayer = true;
            MessesWithStuff = true;
            CanOpenDoors = true;
            ItemPickupTextTemplate = "Cool, #a# #item#!";
            ItemDropTextTemplate = "#This# #item# #is# boring!";
            FollowOffset = PixGame.PixelScale * 15;
            FollowSpeakProbability = 0.003f;
        }


        /// <summary>
        /// Zeroing Acceleration keeps Update's DX += Acceleration from restarting movement; the
        /// half-second idle also pauses behavior.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            Acceleration = 0f;
            idleSeconds = 0.5f;
        }

        protected bool overrideZoneCheck = false;

        /// <summary>
        /// Wander compares with a strict greater-than, so Pause(0) lets a new action be picked on
        /// the next frame with nonzero elapsed time.
        /// </summary>
        public void Pause(float seconds)
        {
            secondsToAction = seconds;
            secondsSinceAction = 0f;
        }

        /// <summary>
        /// A FollowAndTalk actor in the current room's zone may speak even when the base rule would
        /// refuse.
        /// </summary>
        public override bool CanSpeak()
        {
            if ((Behavior == EActorBehavior.FollowAndTalk) && Room.Zone == AdventureGameState.Instance.CurrentRoom.Zone)
                return true;
            return base.CanSpeak();
        }

        public override void Update(float secondsElapsed)
        {
            // The room is recomputed first because walking and doors can move the actor between
            // rooms, and everything below reads Room.
            Room = AdventureGameState.Instance.GetContainingRoom(this);

            base.Update(secondsElapsed);

            // Custom actors get only the base update; their movement is driven elsewhere.
            if (Behavior == EActorBehavior.Custom)
                return;

            if (idleSeconds > 0f)
            {
                idleSeconds -= secondsElapsed;
                return;
            }
            interactSeconds += secondsElapsed;
            ItemInteractSeconds += secondsElapsed;
            secondsSinceAction += secondsElapsed;

            // Item handling runs only when the player can move or the camera follows something
            // else. The actor must also share a room with the player or with its target.
            if(AdventureGameState.Instance.Player.CanMove || AdventureGameState.Instance.CameraFocusEntity != AdventureGameState.Instance.Player)
            if (Room == AdventureGameState.Instance.Player.Room ||
                (targetObject != null && Room == targetObject.Room))
            {
                if (MessesWithStuff)
                {
                    if (Item == null)
                    {
                        InventoryItem curItem = Scene.CheckClosestCollision(this, "InventoryItem") as InventoryItem;
                        if (curItem != null && ShouldPickUp(curItem))
                        {
                            // Pickup's return value is what gets held; null means nothing was
                            // taken. The timer reset starts the hold period used by the drop test.
                            curItem = curItem.Pickup(this);
                            if (curItem != null)
                            {
                                Item = curItem;
                                ItemPickedUp(Item);
                                lastHeldItem = Item;
                                ItemInteractSeconds = 0f;
                            }
                        }
                    }
                    else if (Item != null && ItemInteractSeconds > 5f && Room.SecondsSinceLastSpeech > 3f &&
                        X > Room.StartX + PixGame.PixelScale * 50 && X < Room.EndX - PixGame.PixelScale * 50)
                    {
                        ItemDropped(Item);
                        DropItem();
                    }
                }
            }

            // The flag keeps CollisionEnabled from hiding this actor when it stands in another
            // zone.
            overrideZoneCheck = true;
            collidingEntity = Scene.CheckClosestCollision(this, "Interactable") as InteractableEntity;
            overrideZoneCheck = false;

            // A finding actor skips random world interactions so its search is not interrupted.
            if (Behavior != EActorBehavior.FindObject)
                CheckWorldInteract();

            float prevDx = DX;

            // StayPut and Wander share one routine. Inside it, only Wander can start following the
            // player, speak, or use doors.
            switch (Behavior)
            {
                case EActorBehavior.StayPut:
                case EActorBehavior.Wander:
                    Wander(secondsElapsed);
                    break;
                case EActorBehavior.FindObject:
                    FindObject(secondsElapsed);
                    break;
                case EActorBehavior.FollowAndTalk:
                    FollowAndTalk(secondsElapsed);
                    break;
                case EActorBehavior.AvoidObejct:
                    Avoid(secondsElapsed);
                    break;
            }


            // FoundTarget can run a findAction callback that changes Behavior, so it is checked
            // again before movement is applied.
            if (Behavior == EActorBehavior.Custom)
                return;


            // Behaviors set Acceleration to plus or minus RunSpeed or to zero; it accumulates into
            // DX every frame.
            DX += Acceleration * secondsElapsed;

            // Example: a frame with DX 0 plays Stand and sets standFrames to 1. If the next frame
            // has DX above 0, it only counts standFrames down to 0 and keeps Stand. The frame
            // after that switches to WalkRight.
            if (standFrames <= 0)
            {
                if (DX > 0)
                {
                    if (Animation.CurrentSequence.Name != "WalkRight")
                    {
                        Animation.PlaySequence("WalkRight");
                    }
                }
                if (DX < 0)
                {
                    if (Animation.CurrentSequence.Name != "WalkLeft")
                    {
                        Animation.PlaySequence("WalkLeft");
                    }
                }
            }
            else
                standFrames--;

            if (DX == 0)
            {
                if (Animation.CurrentSequence.Name != "Stand")
                {
                    Animation.PlaySequence("Stand");
                }
                standFrames = 1;
            }


            // A closed side door in the actor's zone is opened if allowed. Otherwise a finding
            // actor restarts its search from scratch with the same findAction.
            if (collidingEntity is SideDoor && collidingEntity.Room.Zone == Room.Zone)
                    if (!(collidingEntity as SideDoor).Open)
                    {
                        if (CanOpenDoor(collidingEntity as SideDoor))
                        {
                            (collidingEntity as SideDoor).Interact(this);
                        }
                        else
                        {
                            if (Behavior == EActorBehavior.FindObject)
                            {
                                StartFindObject(targetObject, findAction);
                            }
                        }
                    }

        }


        /// <summary>
        /// Example: 3 seconds after dropping item A, the actor ignores A because it needs over 10
        /// seconds. It will take a different item B, which needs over 2 seconds. The item must also
        /// be free, still and allowed for NPCs.
        /// </summary>
        protected virtual bool ShouldPickUp(InventoryItem item)
        {
            return item.NPCCanPickup && item.Container == null && item.DX == 0f &&
                Room.SecondsSinceLastSpeech > 3f && (ItemInteractSeconds > 10f || (ItemInteractSeconds > 2f && item != lastHeldItem));
        }


        protected virtual void ItemPickedUp(InventoryItem item)
        {
            SayText(ReplaceItemText(item, ItemPickupTextTemplate));
        }


        protected virtual void ItemDropped(InventoryItem item)
        {
            SayText(ReplaceItemText(item, ItemDropTextTemplate));
        }


        /// <summary>
        /// Placeholders are case-sensitive. A plural name only changes the article to "some"; a
        /// name that is plural and divisible also switches to these, those and are. Example: a
        /// plural, divisible "berries" turns "#This# #item# #is# boring!" into "These berries are
        /// boring!".
        /// </summary>
        public string ReplaceItemText(InventoryItem item, string srcText)
        {
            return srcText.Replace("#A#", FirstLetterToUpper(item.IsNamePlural ? "some" : item.IndefiniteArticle))
                .Replace("#a#", item.IsNamePlural ? "some" : item.IndefiniteArticle)
                .Replace("#This#", FirstLetterToUpper((item.IsNamePlural && item.IsDivisible) ? "These" : "This"))
                .Replace("#this#", (item.IsNamePlural && item.IsDivisible) ? "these" : "this")
                .Replace("#that#", (item.IsNamePlural && item.IsDivisible) ? "those" : "that")
                .Replace("#item#", item.Name)
                .Replace("#is#", (item.IsNamePlural && item.IsDivisible) ? "are" : "is");
        }


        /// <summary>
        /// Null passes through. Strings of length 0 or 1 are upper-cased whole; longer ones change
        /// only the first character.
        /// </summary>
        string FirstLetterToUpper(string str)
        {
            if (str == null)
                return null;

            if (str.Length > 1)
                return char.ToUpper(str[0]) + str.Substring(1);

            return str.ToUpper();
        }


        /// <summary>
        /// Side doors need CanOpenDoors. In both overloads an OpenAction delegate, when set, must
        /// also return true for this actor.
        /// </summary>
        bool CanOpenDoor(SideDoor door)
        {
            return CanOpenDoors && (door.OpenAction == null || door.OpenAction(this));
        }

        /// <summary>
        /// Stairs stay usable even when CanOpenDoors is false.
        /// </summary>
        bool CanOpenDoor(Door door)
        {
            return (CanOpenDoors || door is Stairs) && (door.OpenAction == null || door.OpenAction(this));
        }


        /// <summary>
        /// The interaction timer resets even when nothing is held, so pickup and drop timing
        /// restart.
        /// </summary>
        public void DropItem()
        {
            if (Item != null)
            {
                Item.Drop(this, false);
                Item = null;
            }

            ItemInteractSeconds = 0f;
        }


        /// <summary>
        /// Besides switching behavior, this drops the held item and forgets the target.
        /// </summary>
        public virtual void StartWander()
        {
            SwitchPose();
            Behavior = EActorBehavior.Wander;
            targetObject = null;
            DropItem();
        }


        void Wander(float secondsElapsed)
        {
            // Wander actors that follow the player get a small per-frame chance to start finding
            // the player; StayPut actors never do.
            if (FollowsPlayer && Behavior == EActorBehavior.Wander && PixGame.Random.Next() < 0.0003f)
            {
                StartFindObject(AdventureGameState.Instance.Player);
            }
            else
            {

                // For draws between 0 and 1, the wait is 2 to 5 seconds. With chance 0.6 the actor
                // walks left or right with equal odds; otherwise it stops, may speak, and waits
                // exactly 2 seconds.
                if (secondsSinceAction > secondsToAction)
                {
                    secondsSinceAction = 0f;

                    secondsToAction = 2f + PixGame.Random.Next() * 3f;
                    if (PixGame.Random.Next() < 0.6f)
                    {
                        if (PixGame.Random.Next() < 0.5f)
                        {
                            Acceleration = RunSpeed;
                        }
                        else
                        {
                            Acceleration = -RunSpeed;
                        }
                    }
                    else
                    {
                        Acceleration = 0f;
                        // Speaking needs either SpeaksOutsideOfCurrentRoom, or being in the
                        // current room within 50 scaled pixels of the player.
                        if (Behavior == EActorBehavior.Wander && !Speaking && (SpeaksOutsideOfCurrentRoom || (Room == AdventureGameState.Instance.CurrentRoom &&
                            GetDistance(AdventureGameState.Instance.Player) < PixGame.PixelScale * 50)))
                        {
                            SaySomething();
                        }
                        secondsToAction = 2f;
                    }
                }


                if (Behavior == EActorBehavior.Wander)
                {
                    // While moving, there is a small chance per frame of using a door, gated by 3
                    // seconds since the last interaction. Only the first usable door in reach is
                    // considered: the actor must be at a movement limit or within 3 scaled pixels
                    // of the door's center. The loop then breaks whether or not a pixel collision
                    // occurred.
                    if (DX != 0f && PixGame.Random.Next() < 0.04f)
                    {

                        overrideZoneCheck = true;
                        if (interactSeconds > 3f)
                            foreach (Door door in Room.Doors)
                            {
                                if (CanOpenDoor(door) && (X == StartMoveX || BoundingBox.Right == EndMoveX ||
                                    Math.Abs(MidX - door.MidX) < PixGame.PixelScale * 3))
                                {
                                    if (PixelCollision.CheckCollision(this, door))
                                    {
                                        DropItem();
                                        door.Interact(this);
                                        Acceleration = 0f;
                                        secondsSinceAction = 0f;
                                        secondsToAction = 1f;
                                        interactSeconds = 0f;
                                    }
                                    break;
                                }
                            }
                        overrideZoneCheck = false;
                    }
                }
            }
        }


        /// <summary>
        /// A random interaction fires only with the interactable centered within 3 scaled pixels
        /// and over 5 seconds since the last one. The actor must share the player's room, doors are
        /// excluded, and a 0.04 draw must pass.
        /// </summary>
        void CheckWorldInteract()
        {
            if (MessesWithStuff)
                if (collidingEntity != null && Math.Abs(MidX - collidingEntity.MidX) < PixGame.PixelScale * 3)
                    if (interactSeconds > 5f && Room == AdventureGameState.Instance.Player.Room &&
                        !(collidingEntity is Door) && !(collidingEntity is SideDoor))
                        if (PixGame.Random.Next() < 0.04f)
                        {
                            SwitchPose();

                            collidingEntity.Interact(this);
                            Acceleration = 0f;
                            interactSeconds = 0f;
                        }
        }


        /// <summary>
        /// While the object shares the room and is within 30 scaled pixels, the actor runs in the
        /// opposite direction; otherwise it goes back to wandering.
        /// </summary>
        void Avoid(float secondsElapsed)
        {
            if (targetObject.Room == Room && Math.Abs(targetObject.MidX - MidX) < PixGame.PixelScale * 30)
            {
                Acceleration = targetObject.MidX > MidX ? -RunSpeed : RunSpeed;
            }
            else
            {
                targetObject = null;
                StartWander();
            }
        }


        /// <summary>
        /// If the target left this floor or zone, the actor switches to pathfinding when it already
        /// stands in the target's last room; otherwise it walks to lastTargetX. When in reach, it
        /// aims FollowOffset behind the target's direction of travel. Example: FollowOffset 45 and
        /// a target at MidX 300 moving right gives a goal of 255.
        /// </summary>
        void FollowAndTalk(float secondsElapsed)
        {
            float targetX = 0f;
            if (targetObject.BoundingBox.Bottom != BoundingBox.Bottom || Room.Zone != targetObject.Room.Zone)
            {
                if (Room == lastTargetRoom)
                {
                    idleSeconds = 0.5f;
                    StartFindObject(targetObject, findAction);
                    return;
                }
                else
                {
                    targetX = lastTargetX;
                }
            }
            else
            {
                lastTargetX = targetObject.X;
                lastTargetRoom = targetObject.Room;
                if (targetObject.DX > 0)
                {
                    targetX = targetObject.MidX - FollowOffset;
                }
                else
                {
                    targetX = targetObject.MidX + FollowOffset;
                }

                if (!Speaking && PixGame.Random.Next() < FollowSpeakProbability)
                {
                    SaySomething();
                }
                // Without ForceFollow, a tiny per-frame chance drops the actor back to wandering.
                if (!ForceFollow && PixGame.Random.Next() < 0.001f)
                {
                    Behavior = EActorBehavior.Wander;
                }
            }

            // Within 5 scaled pixels of the goal it stops and idles a quarter second, so it does
            // not jitter around the goal.
            if (Math.Abs(MidX - targetX) < PixGame.PixelScale * 5)
            {
                Acceleration = 0;
                idleSeconds = 0.25f;
            }
            else
            {
                if (MidX < targetX)
                {
                    Acceleration = RunSpeed;
                }
                else
                {
                    Acceleration = -RunSpeed;
                }
            }
        }


        protected virtual void SaySomething()
        {
            // Speech is skipped while anyone is speaking, while the player is frozen under camera
            // focus, while the player is hidden, or within 3 seconds of the room's last speech.
            if (Speaking || AdventureGameState.Instance.Player.Speaking ||
                (!AdventureGameState.Instance.Player.CanMove && AdventureGameState.Instance.CameraFocusEntity == AdventureGameState.Instance.Player)
                || !AdventureGameState.Instance.Player.Visible || Room.SecondsSinceLastSpeech < 3f)
                return;

            if (SayTextBucket == null)
                return;

            if (SayTextBucket.TotalCount() == 0)
                return;

            string sayText = null;

            if (sayText == null)
            {
                sayText = SayTextBucket.Choose();
            }

            SwitchPose();
            SayText(sayText);
        }


        public void AvoidObject(RoomObject avoidObject)
        {
            Behavior = EActorBehavior.AvoidObejct;
            targetObject = avoidObject;
        }


        public void StartFindObject(RoomObject target)
        {
            StartFindObject(target, null);
        }


        bool foundTarget = false;
        private System.Action findAction;

        /// <summary>
        /// The search is reset, and the current room is marked visited so FindExit never routes
        /// back into it. needExit makes the next FindObject frame choose an exit.
        /// </summary>
        public void StartFindObject(RoomObject target, System.Action findAction)
        {
            foundTarget = false;
            targetObject = target;
            this.findAction = findAction;
            Behavior = EActorBehavior.FindObject;
            visitedRooms.Clear();
            needExit = true;
            visitedRooms[Room] = true;
            DropItem();
        }


        /// <summary>
        /// visitedRooms lasts for one search. desiredPosition is the X to walk to, and desiredDoor
        /// is the door to pass through there; null means leave by walking past desiredPosition.
        /// </summary>
        Dictionary<Room, bool> visitedRooms = new Dictionary<Room, bool>();
        float desiredPosition = 0f;
        Door desiredDoor = null;
        bool needExit = false;


        void FindObject(float secondsElapsed)
        {
            // In the target's room a player target is found at once, which switches to following;
            // any other target becomes the walking goal at its MidX.
            if (!foundTarget && Room == targetObject.Room)
            {
                // For the player, we need to just follow
                if (targetObject is AdventurePlayer)
                {
                    FoundTarget(targetObject);
                    return;
                }
                desiredPosition = targetObject.MidX;
                needExit = false;
            }

            // Find a door to a room that leads to the target
            if (needExit)
            {
                FindExit();
            }


            // FindExit set desiredPosition to this door's MidX. Once the actor is at a move limit
            // or aligned and pixel-colliding with the door, it goes through. The next frame then
            // picks a new exit after a half-second idle.
            if (desiredDoor != null)
            {
                overrideZoneCheck = true;
                foreach (Door door in Room.Doors)
                {
                    if (door == desiredDoor)
                        if (X == StartMoveX || BoundingBox.Right == EndMoveX ||
                            Math.Abs(MidX - door.MidX) < PixGame.PixelScale * 3)
                            if (PixelCollision.CheckCollision(this, door))
                            {
                                desiredDoor = null;
                                door.Interact(this);
                                needExit = true;
                                overrideZoneCheck = false;
                                idleSeconds = 0.5f;
                                return;
                            }
                }
                overrideZoneCheck = false;
            }
            else
            {

                // If we're past or at the target, stop
                if ((DX > 0f && MidX > desiredPosition) || (DX < 0f && MidX < desiredPosition))
                {
                    // If target is in room, we're done
                    if (Room == targetObject.Room)
                    {
                        FoundTarget(targetObject);
                        return;
                    }
                    // After a find whose findAction kept the FindObject behavior, reaching a point
                    // outside the target's room ends in wandering.
                    if (foundTarget)
                    {
                        StartWander();
                    }
                    else
                    {
                        needExit = true;
                    }
                    return;
                }
            }

            // Runs toward desiredPosition, which is either the door, the edge-exit point or the
            // target.
            if (desiredPosition < MidX)
            {
                Acceleration = -RunSpeed;
            }
            else
            {
                Acceleration = RunSpeed;
            }
        }


        /// <summary>
        /// A player target switches to following. Other targets go back to wandering unless a
        /// findAction is given. The callback runs last, so it can override the behavior set here.
        /// </summary>
        protected virtual void FoundTarget(RoomObject target)
        {
            foundTarget = true;
            needExit = false;
            secondsSinceAction = 0f;
            secondsToAction = 0f;
            interactSeconds = 0f;
            Acceleration = 0f;

            if (targetObject is AdventurePlayer)
            {
                Behavior = EActorBehavior.FollowAndTalk;
            }
            else
            {
                if(findAction == null)
                    StartWander();
            }

            if(findAction != null)
                findAction();
        }


        /// <summary>
        /// Rooms already entered during this search are excluded from routing and reachability
        /// checks.
        /// </summary>
        bool RoomIsValid(Room room)
        {
            return !visitedRooms.ContainsKey(room);
        }


        /// <summary>
        /// Shared by every reachability call in one FindExit, so a room searched for one candidate
        /// exit is not searched again for the next.
        /// </summary>
        Dictionary<Room, bool> searchedRooms = new Dictionary<Room, bool>();
        /// <summary>
        /// Door, left-edge and right-edge exits are scored by the distance from where they lead to
        /// the target's position. The nearest one into an unvisited room that can reach the target
        /// wins; later candidates must be strictly closer to replace an earlier one. Edge exits aim
        /// beyond the room edge (actor width plus 2 scaled pixels on the left, 2 on the right) so
        /// the actor walks out fully.
        /// </summary>
        void FindExit()
        {
            needExit = false;
            searchedRooms.Clear();

            float curDist = float.MaxValue;
            Room nextRoom = null;
            float exitX = 0f;
            Vector2 targetPos = new Vector2(targetObject.X, targetObject.BoundingBox.Bottom);

            foreach (Door door in Room.Doors)
            {
                if (door.GetOtherRoom(Room) == null)
                    continue;
                if (!CanOpenDoor(door))
                    continue;
                if (RoomIsValid(door.GetOtherRoom(Room)) && CanReachTargetFromRoom(door.GetOtherRoom(Room)))
                {
                    float dist = Vector2.Distance(new Vector2(door.OtherDoor.X, door.OtherDoor.BoundingBox.Bottom), targetPos);
                    if (dist < curDist)
                    {
                        curDist = dist;
                        desiredDoor = door;
                        exitX = door.MidX;
                        nextRoom = door.GetOtherRoom(Room);
                    }
                }
            }

            if (Room.HasLeftExit)
            {
                if (RoomIsValid(Room.GetRoomToLeft()) && CanReachTargetFromRoom(Room.GetRoomToLeft()))
                {
                    float dist = Vector2.Distance(new Vector2(Room.StartX, Room.FloorMid), targetPos);
                    if (dist < curDist)
                    {
                        curDist = dist;
                        exitX = Room.StartX - Width - PixGame.PixelScale * 2;
                        nextRoom = Room.GetRoomToLeft();
                        desiredDoor = null;
                    }
                }
            }

            if (Room.HasRightExit)
            {
                if (RoomIsValid(Room.GetRoomToRight()) && CanReachTargetFromRoom(Room.GetRoomToRight()))
                {
                    float dist = Vector2.Distance(new Vector2(Room.EndX, Room.FloorMid), targetPos);
                    if (dist < curDist)
                    {
                        curDist = dist;
                        exitX = Room.EndX + PixGame.PixelScale * 2;
                        nextRoom = Room.GetRoomToRight();
                        desiredDoor = null;
                    }
                }
            }

            // The chosen room is marked visited at once. With no route, the actor idles 2 seconds
            // and restarts, which clears visitedRooms.
            if (nextRoom != null)
            {
                desiredPosition = exitX;
                visitedRooms[nextRoom] = true;
            }
            else
            {
                // Dead-end, just start over

                idleSeconds = 2f;
                StartFindObject(targetObject, findAction);
            }
        }


        /// <summary>
        /// Depth-first search through openable doors and side exits, skipping visited and
        /// already-searched rooms. It returns true as soon as a path reaches the target's room.
        /// </summary>
        bool CanReachTargetFromRoom(Room room)
        {
            if (room == targetObject.Room)
                return true;

            searchedRooms[room] = true;

            foreach (Door door in room.Doors)
            {
                if (door.GetOtherRoom(room) == null)
                    continue;
                if (!CanOpenDoor(door))
                    continue;
                if (RoomIsValid(door.GetOtherRoom(room)) && !searchedRooms.ContainsKey(door.GetOtherRoom(room)))
                {
                    if (CanReachTargetFromRoom(door.GetOtherRoom(room)))
                    {
                        return true;
                    }
                }
            }

            if (room.HasLeftExit)
            {
                Room nextRoom = room.GetRoomToLeft();
                if (RoomIsValid(nextRoom) && !searchedRooms.ContainsKey(nextRoom))
                {
                    if (CanReachTargetFromRoom(nextRoom))
                    {
                        return true;
                    }
                }
            }

            if (room.HasRightExit)
            {
                Room nextRoom = room.GetRoomToRight();
                if (RoomIsValid(nextRoom) && !searchedRooms.ContainsKey(nextRoom))
                {
                    if (CanReachTargetFromRoom(nextRoom))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

    }
}
