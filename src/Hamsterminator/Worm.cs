/*
 * Runs an enemy that slides back and forth around its start point with alternating expand and
 * contract animations, and dies when the ball touches it. Each Update moves it, turns it and swaps
 * the animation once it is _distanceToTravel from the start, rebuilds its hit rectangle from
 * Normal and the current frame size, and tests that rectangle against a square around the ball.
 * OnDeath pushes the ball away along Normal, parks the worm and reports the kill. Ball must be
 * assigned before the first Update, which reads it every time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;

namespace Hamsterminator
{
    class Worm: Enemy
    {
        public Rectangle _rectangle;
        /// <summary>
        /// Negated at each turn. PlayAnimation checks X before Y, so Y only matters when X is zero.
        /// </summary>
        public Vector2 _moveDirection = new Vector2(-1, 0);
        /// <summary>
        /// True means the next PlayAnimation call plays an expand clip; each call flips it.
        /// </summary>
        public bool _contracting = true;
        /// <summary>
        /// The worm turns at this distance from _startPosition, so it ranges about this far either
        /// side of the start.
        /// </summary>
        public float _distanceToTravel = 1 * Game1.CalculatedUnits;
        Vector2 _startPosition;
        /// <summary>
        /// Unscaled frame size of the last clip PlayAnimation started; zero before the first call,
        /// so MoveRect then builds a zero-size rectangle.
        /// </summary>
        Vector2 _animationSize;

        /// <summary>
        /// Fraction of Game1.CalculatedUnits moved per unit of dt; with _distanceToTravel at one
        /// unit, reaching an end from the start takes dt totalling 5.
        /// </summary>
        public float _moveSpeed = 0.2f;

        public bool _isAlive = true;

        public float _ballReflectPower = 450;

        public bool IsTrigger { get; set; }

        public bool BoxColliderOn { get; set; }

        public Vector2 Normal { get; set; }

        public bool PhysicsOn { get; set; }

        public bool IsStatic { get; set; }

        public bool IsColliding { get; set; }

        public Vector2 Velocity { get; set; }

        public bool UseGravity { get; set; }

        public Vector2 Acceleration { get; set; }

        public float Mass { get; set; }

        public float SimTimeRemaining { get; set; }

        public Vector2 OldPosition { get; set; }

        public Ball Ball { get; set; }

        /// <summary>
        /// Sets the worm up as a static trigger box with mass 10, loops the default animation and
        /// records the point Update measures travel from.
        /// </summary>
        public Worm(Dictionary<string, Animation> animations, Vector2 position, Vector2 origin, float rotation, Rectangle rectangle, Vector2 normal) : base(animations, position, origin, rotation, rectangle)
        {
            IsTrigger = true;
            BoxColliderOn = true;
            Normal = normal;
            Mass = 10;
            IsStatic = true;
            _defaultAnimation.IsLooping = true;
            _startPosition = position;
        }

        public override void Update(float dt)
        {
            _animationManager.Update(dt);

            // After a turn the next step brings the worm back inside the distance, so it only
            // turns again at the far end.
            if (Vector2.Distance(_position, _startPosition) >= _distanceToTravel)
            {
                _moveDirection *= -1;
                PlayAnimation();
            }
            // With CalculatedUnits 100 and dt 0.016 the step is 100 * 0.2 * 0.016 = 0.32 along the
            // direction.
            Position += _moveDirection * Game1.CalculatedUnits * _moveSpeed * dt;
            
            // Rebuilt after the move so the hit test below uses this frame's position.
            MoveRect();
            // Starts the next clip when the current one stops, which also flips _contracting
            // without a turn.
            if(!_animationManager._isPlaying)
            {
                PlayAnimation();
            }

            // The ball becomes a square with top-left Ball.Position minus Ball.Center and side
            // twice the truncated radius; a radius of 7.6 gives side 14.
            if (_rectangle.Intersects(new Rectangle((int)(Ball.Position.X - Ball.Center.X), (int)(Ball.Position.Y - Ball.Center.Y), (int)Ball.Radius * 2, (int)Ball.Radius * 2)))
            {
                OnDeath();
            }
            base.Update(dt);
        }

        public override void Draw(SpriteBatch spriteBatch, float dt, float scale)
        {
            base.Draw(spriteBatch, dt, scale);
        }

        /// <summary>
        /// Nonzero Normal.X keeps the full scaled width and 70% of the height, shifted down 15% and
        /// a quarter width left or right by the sign; otherwise it keeps full height and 70% of the
        /// width, shifted right 15% and a quarter height down for positive Normal.Y, else up.
        /// </summary>
        void MoveRect()
        {
            float imageScale = Game1.SpriteScale;
            int x = 0;
            int y = 0;
            int width = 0;
            int height = 0;

            if(Normal.X != 0)
            {
                if(Normal.X > 0)
                {
                    // Example: Position (100, 50), frame 32 by 16, SpriteScale 2 gives x 84, y 54,
                    // width 64, height 22; each cast truncates the whole sum.
                    x = (int)(Position.X - (_animationSize.X * imageScale * 0.25f));
                    y = (int)(Position.Y + (_animationSize.Y * imageScale * 0.15f));
                    width = (int)(_animationSize.X * imageScale);
                    height = (int)(_animationSize.Y * imageScale * 0.7f);
                }
                else
                {
                    x = (int)(Position.X + (_animationSize.X * imageScale * 0.25f));
                    y = (int)(Position.Y + (_animationSize.Y * imageScale * 0.15f));
                    width = (int)(_animationSize.X * imageScale);
                    height = (int)(_animationSize.Y * imageScale * 0.7f);
                }
            }
            else
            {
                if(Normal.Y > 0)
                {
                    x = (int)(Position.X + (_animationSize.X * imageScale * 0.15f));
                    y = (int)(Position.Y + (_animationSize.Y * imageScale * 0.25f));
                    width = (int)(_animationSize.X * imageScale * 0.7f);
                    height = (int)(_animationSize.Y * imageScale);
                }
                else
                {
                    x = (int)(Position.X + (_animationSize.X * imageScale * 0.15f));
                    y = (int)(Position.Y - (_animationSize.Y * imageScale * 0.25f));
                    width = (int)(_animationSize.X * imageScale * 0.7f);
                    height = (int)(_animationSize.Y * imageScale);
                }
            }
            _rectangle = new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// Reflects the ball's velocity about Normal, then sets the sign of each component along a
        /// nonzero Normal part and bounds it by _ballReflectPower.
        /// </summary>
        public override void OnDeath()
        {
            Ball.Velocity = Vector2.Reflect(Ball.Velocity, Normal);
            if (Normal.Y > 0)
            {
                // Here the bound is a minimum: a reflected Y of 200 becomes -200 and then -450,
                // while -600 stays.
                Ball.Velocity = new Vector2(Ball.Velocity.X, -Math.Abs(Ball.Velocity.Y));
                if (Ball.Velocity.Y > -_ballReflectPower)
                {
                    Ball.Velocity = new Vector2(Ball.Velocity.X, -_ballReflectPower);
                }
                
                
            }
            else if (Normal.Y < 0)
            {
                // Mirror case: Y made positive and raised to at least _ballReflectPower.
                Ball.Velocity = new Vector2(Ball.Velocity.X, Math.Abs(Ball.Velocity.Y));
                if (Ball.Velocity.Y < _ballReflectPower)
                {
                    Ball.Velocity = new Vector2(Ball.Velocity.X, _ballReflectPower);
                }
            }
            if (Normal.X > 0)
            {
                // For X the bound is a maximum instead: -600 becomes 600 and then 450, while 100
                // stays 100.
                Ball.Velocity = new Vector2(Math.Abs(Ball.Velocity.X), Ball.Velocity.Y);
                if (Ball.Velocity.X > _ballReflectPower)
                {
                    Ball.Velocity = new Vector2(_ballReflectPower, Ball.Velocity.Y);
                }
            }
            else if (Normal.X < 0)
            {
                Ball.Velocity = new Vector2(-Math.Abs(Ball.Velocity.X), Ball.Velocity.Y);
                if (Ball.Velocity.X < -_ballReflectPower)
                {
                    Ball.Velocity = new Vector2(-_ballReflectPower, Ball.Velocity.Y);
                }
            }

            // The worm is parked at a fixed point rather than removed here, so Update keeps
            // running on it.
            Position = new Vector2(-100, -100);
            GameManager.Instance.EnemyKilled(.5f);


        }

        /// <summary>
        /// Picks the clip by the move direction and the sign of the crossing Normal component; if
        /// that component is zero nothing plays, yet _contracting still flips. A missing key makes
        /// the dictionary lookup throw KeyNotFoundException.
        /// </summary>
        void PlayAnimation()
        {
            if (_contracting)
            {
                _contracting = false;
                if (_moveDirection.X < 0)
                {
                    if (Normal.Y > 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_expand_left"]));
                    }
                    else if (Normal.Y < 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_expand_left_top"]));
                    }
                }
                else if (_moveDirection.X > 0)
                {
                    if (Normal.Y > 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_expand_right"]));
                    }
                    else if (Normal.Y < 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_expand_right_top"]));
                    }
                }
                else if (_moveDirection.Y < 0)
                {
                    if (Normal.X > 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_expand_up_right"]));
                    }
                    else if (Normal.X < 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_expand_up_left"]));
                    }
                }
                else if (_moveDirection.Y > 0)
                {
                    if (Normal.X > 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_expand_down_right"]));
                    }
                    else if (Normal.X < 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_expand_down_left"]));
                    }
                }
            }
            else
            {
                _contracting = true;
                if (_moveDirection.X < 0)
                {
                    if (Normal.Y > 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_contract_left"]));
                    }
                    else if (Normal.Y < 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_contract_left_top"]));
                    }
                }
                else if (_moveDirection.X > 0)
                {
                    if (Normal.Y > 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_contract_right"]));
                    }
                    else if (Normal.Y < 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_contract_right_top"]));
                    }
                }
                else if (_moveDirection.Y < 0)
                {
                    if (Normal.X > 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_contract_up_right"]));
                    }
                    else if (Normal.X < 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_contract_up_left"]));
                    }
                }
                else if (_moveDirection.Y > 0)
                {
                    if (Normal.X > 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_contract_down_right"]));
                    }
                    else if (Normal.X < 0)
                    {
                        _animationManager.Play(new Animation(_animations["worm_contract_down_left"]));
                    }
                }
            }

            // Reads the size from the manager's current animation, so when no branch played it
            // keeps the previous clip's size.
            _animationSize = new Vector2(_animationManager._animation.FrameWidth, _animationManager._animation.FrameHeight);
        }

       
    }
}
