/*
 * Runner controlled by the player. It moves right at RunSpeed under gravity, and can jump, slide
 * and attack, all worked out each frame in Update against the Obstacle, SlideBreakableObstacle,
 * Enemy and Weapon collision groups. Short timers carry state between frames: collideSeconds is a
 * brief grounded grace period, jumpPressedSeconds buffers a jump press, and hitSeconds and
 * hitDelaySeconds time an attack and its cooldown. AddedToGame calls Initialize, which places the
 * player and calls Reset, so each add starts fresh. Die stops the run and hands control to
 * KarateGame.PlayerDie.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class KaratePlayer : PixEntity
    {
        /// <summary>
        /// Static and set in every constructor, so the most recently built player decides it for
        /// all players.
        /// </summary>
        public static float RunSpeed;

        /// <summary>
        /// Floor height for this sprite; Update clamps Y to it.
        /// </summary>
        public float BaseY;

        public float PlayerXOffset = KarateGame.PixelScale * 20;

        private float playerGravity;
        /// <summary>
        /// 90 / 7.5 = 12, used as the speed of the run and punch cycles, in the same units as
        /// Walk's 6. baseRunSpeed is static, so it is already 90 when this initializer runs.
        /// </summary>
        private float runAnimationSpeed = baseRunSpeed / 7.5f;
        private float jumpVelocity;

        private bool colliding = false;
        /// <summary>
        /// Counts down each frame. While it is above zero the player counts as grounded for speed
        /// recovery, sliding and jumping. This gives 0.02 s of grace after leaving the floor and
        /// 0.05 s after touching an obstacle.
        /// </summary>
        private float collideSeconds = 0f;

        private bool ducking = false;

        private bool jumping = false;

        private float hitSeconds;
        private float hitDelaySeconds;
        /// <summary>
        /// Buffers a jump press: a press sets it to 0.1 s, so pressing just before landing still
        /// jumps.
        /// </summary>
        private float jumpPressedSeconds = 0f;
        private static float baseRunSpeed = 90;

        private bool dead = false;
        private bool enabled = false;

        private bool hitting = false;
        private PixMask attackMask;

        public bool Dead
        {
            get
            {
                return this.dead;
            }
        }

        public bool Jumping
        {
            get
            {
                return this.jumping;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }

        public KaratePlayer()
        {
            // For example, PixelScale 2 gives RunSpeed 180, gravity 2600 and jump velocity -450.
            KaratePlayer.RunSpeed = KaratePlayer.baseRunSpeed * KarateGame.PixelScale;

            this.playerGravity = 1300 * KarateGame.PixelScale;
            // Negative means upward, because Y grows downward, as the floor clamp Y > BaseY shows.
            this.jumpVelocity = -225 * KarateGame.PixelScale;

            this.Animation = new PixAnimation("HeroRun");
            this.Animation.AddSequence("Stand", new int[] { 0 }, 0, false);
            this.Animation.AddSequence("Walk", new int[] { 1, 2 }, 6, true);
            this.Animation.AddSequence("Run", new int[] { 1, 2 }, runAnimationSpeed, true);
            this.Animation.AddSequence("RunPunch", new int[] { 3, 4 }, runAnimationSpeed, true);
            this.Animation.AddSequence("Jump", new int[] { 1 }, 0, false);
            this.Animation.AddSequence("Die", new int[] { 5 }, 0, false);
            this.Animation.AddSequence("Slide", new int[] { 6 }, 0, false);
            this.Animation.AddSequence("SlideKick", new int[] { 7 }, 0, false);
            this.Animation.AddSequence("JumpKick", new int[] { 8 }, 0, false);

            this.SetCollisionGroup("KungFuPlayer");
            // Collision uses a dedicated mask image rather than the animation frames.
            this.GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("HeroRunMask"));

            this.attackMask = new PixMask(PixGame.Instance.GetImage("HeroAttackMask"));
        }

        public override void Initialize()
        {
            base.Initialize();
            // A fixed 20 scaled pixels in from the left of the arcade screen.
            this.X = KarateGame.Instance.ArcadeScreenRectangle.X + this.PlayerXOffset;
            this.Reset();
        }

        public void Reset()
        {
            this.BaseY = KarateGame.Instance.FloorOffset - this.Animation.SpriteHeight;
            this.Y = this.BaseY;
            this.DX = 0;
            this.Depth = 0.6f;

            // Starts grounded so the first frame can jump or slide.
            this.colliding = true;

            this.dead = false;
            this.ducking = false;
            this.jumping = false;

            this.Visible = true;

            this.Gravity = playerGravity;

            this.Animation.PlaySequence("Run");
        }

        public void StartRunning()
        {
            // Reset leaves DX at 0, so the player stands still until this is called.
            this.DX = KaratePlayer.RunSpeed;
            this.Animation.PlaySequence("Run");
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Repositions and resets on every add, so a reused player starts from scratch.
            this.Initialize();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
        }

        public override void Update(float secondsElapsed)
        {
            // Values from before the move: lastY lets an obstacle hit undo vertical movement, and
            // lastDY drives the landing sound.
            float lastY = this.Y;
            float lastDY = this.DY;

            base.Update(secondsElapsed);

            // Cleared every frame; only contact with the floor or an obstacle sets it again.
            this.colliding = false;
            this.collideSeconds -= secondsElapsed;
            if (this.collideSeconds < 0)
                this.collideSeconds = 0;

            // Standing or landing: snap to the floor, stop falling and renew the 0.02 s grace.
            if (this.Y > this.BaseY)
            {
                this.Y = this.BaseY;
                this.DY = 0;

                this.colliding = true;
                this.collideSeconds = .02f;
            }

            this.jumpPressedSeconds -= secondsElapsed;
            if (this.jumpPressedSeconds < 0)
                this.jumpPressedSeconds = 0;

            // A dead or disabled player still moves and falls, but takes no input and checks no
            // collisions.
            if (!this.dead && this.enabled)
            {
                if (PixGame.InputManager.WasPressed("ArcadeButton1") || PixGame.InputManager.WasPressed("MenuUp"))
                {
                    // Buffers the press; the jump itself happens further down, and only while
                    // grounded.
                    this.jumpPressedSeconds = .1f;
                }

                if (this.ducking)
                {
                    // A slide slows by 6% of RunSpeed per second, so from full speed it ends after
                    // about 1.67 s, when DX falls below 90%.
                    this.DX -= KaratePlayer.RunSpeed * .06f * secondsElapsed;

                    if (this.DX < KaratePlayer.RunSpeed * .9f)
                    {
                        this.ducking = false;
                        this.Animation.PlaySequence("Run", this.Animation.CurrentPosition);
                    }
                }
                else if (this.collideSeconds > 0)
                {
                    // Speeds up or brakes toward RunSpeed at 20% per second. After a slide ends at
                    // 0.9 this takes about 0.5 s, and a new slide cannot start meanwhile because
                    // starting one needs full speed.
                    float goalRunSpeed = KaratePlayer.RunSpeed;

                    // Snaps to the target when within 0.01, so speed does not hover just short of
                    // it.
                    if (Math.Abs(this.DX - goalRunSpeed) < .01)
                    {
                        this.DX = goalRunSpeed;
                    }
                    else if (this.DX < goalRunSpeed)
                    {
                        this.DX += KaratePlayer.RunSpeed * .2f * secondsElapsed;
                        if (this.DX > goalRunSpeed)
                            this.DX = goalRunSpeed;
                    }
                    else if (this.DX > goalRunSpeed)
                    {
                        this.DX -= KaratePlayer.RunSpeed * .2f * secondsElapsed;
                        if (this.DX < goalRunSpeed)
                            this.DX = goalRunSpeed;
                    }
                }

                if (this.ducking)
                {
                    // Sliding into a breakable smashes it for 20 points instead of colliding.
                    SlideBreakableObstacle breakable = this.Scene.CheckCollision(this, "SlideBreakableObstacle") as SlideBreakableObstacle;

                    if (breakable != null)
                    {
                        breakable.Break();
                        KarateGame.Instance.Score += 20;
                    }
                }

                // The first obstacle check resolves contact. While attacking, a hit-breakable is
                // smashed for 20 points; otherwise vertical movement is undone and the player
                // counts as grounded for 0.05 s, which lets it stand on top of the obstacle.
                PixCollidableObject obstacle = this.Scene.CheckCollision(this, "Obstacle");
                if (obstacle != null)
                {
                    // hit breakables while attacking, don't impact
                    if (this.hitting && obstacle is HitBreakableObstacle)
                    {
                        (obstacle as HitBreakableObstacle).Break();
                        KarateGame.Instance.Score += 20;
                    }
                    else
                    {
                        this.DY = 0;
                        this.Y = lastY;
                        this.colliding = true;
                        this.collideSeconds = .05f;
                    }
                }

                if (this.hitDelaySeconds > 0)
                {
                    this.hitDelaySeconds -= secondsElapsed;
                    if (this.hitDelaySeconds < 0)
                        this.hitDelaySeconds = 0;
                }

                if (this.hitting)
                {
                    this.hitSeconds -= secondsElapsed;
                    if (this.hitSeconds < 0)
                        this.hitSeconds = 0;

                    // Attack over: back to the slide or run pose, and the run resumes at the same
                    // frame position.
                    if (this.hitSeconds == 0)
                    {
                        if (this.ducking)
                            this.Animation.PlaySequence("Slide");
                        else
                            this.Animation.PlaySequence("Run", this.Animation.CurrentPosition);

                        this.hitting = false;
                    }
                }

                // Second check, made after the vertical undo: any overlap that rolling back Y did
                // not clear kills the player.
                if (this.Scene.CheckCollision(this, "Obstacle") != null)
                {
                    this.Die();
                    return;
                }

                // ATTACK
                if (PixGame.InputManager.WasPressed("ArcadeButton2") && this.hitDelaySeconds == 0)
                {
                    // The pose depends on being grounded and on sliding: slide kick, running
                    // punch, or jump kick in the air.
                    if (this.colliding)
                    {
                        if (this.ducking)
                            this.Animation.PlaySequence("SlideKick");
                        else
                            this.Animation.PlaySequence("RunPunch", this.Animation.CurrentPosition);
                    }
                    else
                    {
                        this.Animation.PlaySequence("JumpKick");
                    }

                    PixGame.Instance.PlaySound("KaratePunch");

                    // Refreshes the collision mask for the attack frame before the enemy check
                    // below.
                    this.UpdateMaskFromAnimation();

                    this.hitting = true;
                    // The attack lasts 0.25 s, and the next one can start 0.25 s after this one.
                    this.hitSeconds = .25f;
                    this.hitDelaySeconds = .25f;
                }

                KarateEnemy enemy = this.Scene.CheckCollision(this, "Enemy") as KarateEnemy;
                if (enemy != null)
                {
                    // An attack wins unless the enemy's weapon reaches the player; touching an
                    // enemy while not attacking kills the player.
                    if (this.hitting)
                    {
                        if (!enemy.CheckWeaponCollision(this))
                        {
                            enemy.Die();
                            KarateGame.Instance.Score += 50;
                        }
                        else
                        {
                            this.Die();

                            enemy.KilledPlayer();

                            return;
                        }
                    }
                    else
                    {
                        this.Die();

                        enemy.KilledPlayer();

                        return;
                    }
                }

                // refresh mask after updating scales and offsets
                this.attackMask.MaskOffsetX = this.Mask.MaskOffsetX;
                this.attackMask.MaskOffsetY = this.Mask.MaskOffsetY;

                // Touching anything in the Weapon group removes it and kills the player.
                PixCollidableObject weapon = this.Scene.CheckCollision(this, "Weapon");
                if (weapon != null)
                {
                    PixGame.Instance.RemoveObject(weapon);
                    this.Die();
                    return;
                }

                if (this.collideSeconds > 0)
                {
                    if (this.colliding)
                    {
                        // Slides while down is held and speed allows: full RunSpeed to start a
                        // slide, 90% to keep one going. Releasing down or losing speed ends the
                        // slide.
                        if (PixGame.InputManager.GetAxis("MoveUpDown") < 0 && ((this.ducking && this.DX >= KaratePlayer.RunSpeed * .9f) || this.DX >= KaratePlayer.RunSpeed))
                        {
                            if (!this.ducking)
                            {
                                this.Animation.PlaySequence("Slide");

                                this.ducking = true;
                                this.jumping = false;
                            }
                        }
                        else
                        {
                            if (this.ducking)
                            {
                                // Leaves the attack pose alone until hitSeconds runs out.
                                if (this.hitSeconds == 0)
                                    this.Animation.PlaySequence("Run", this.Animation.CurrentPosition);

                                this.ducking = false;
                            }
                        }
                    }

                    // JUMP
                    if (this.jumpPressedSeconds > 0)
                    {
                        // Clears the buffer so one press gives one jump; jumping also cancels a
                        // slide.
                        this.jumpPressedSeconds = 0;

                        this.DY = this.jumpVelocity;

                        PixGame.Instance.PlaySound("KarateJump");
                        this.Animation.PlaySequence("Jump");
                        this.jumping = true;
                        this.ducking = false;
                    }
                    else if (this.jumping && this.colliding)
                    {
                        // Back on the ground after a jump, so the run pose returns unless an
                        // attack is still showing.
                        if (this.hitSeconds == 0)
                            this.Animation.PlaySequence("Run");

                        this.jumping = false;
                    }
                }
            }

            // Plays the landing sound only when the player was falling faster than 60 scaled units
            // before stopping this frame.
            if (this.DY == 0 && lastDY > KarateGame.PixelScale * 60)
                PixGame.Instance.PlaySound("KarateLand");
        }

        public void Die()
        {
            // Stops horizontal movement while gravity keeps pulling the body down;
            // KarateGame.PlayerDie is called last, after the death state is set.
            this.DX = 0;

            PixGame.Instance.PlaySound("KarateDie");
            this.Animation.PlaySequence("Die");
            this.dead = true;
            this.Gravity = playerGravity;

            KarateGame.Instance.PlayerDie();
        }
    }
}
