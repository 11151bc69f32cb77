/*
 * Runs a level exit that opens on request, catches the ball when it overlaps, and then ends the
 * level after a delay. Open arms the exit. Update checks for overlap and calls Close, which stops
 * the ball's physics and pulls the ball in. When the close animation has finished and the overlap
 * timer has passed the delay, Update reports to the game manager.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Hamsterminator
{
    class LevelExit: Sprite
    {
        public Rectangle _rectangle;
        public Ball _ball;
        float _delayTimer;
        bool _isOpen;
        public bool _done;
        public float _delayAfterClosing = 4 ;

        public LevelExit(Dictionary<string, Animation> animations, Vector2 position, float radius): base(animations, position)
        {
            _rotation = 0;
            // Origin is the spawn position, so the hit box starts there. Radius is truncated
            // before doubling, so a radius of 7.9 gives 14-pixel sides.
            Origin = Position;
            _rectangle = new Rectangle((int)Origin.X, (int)Origin.Y, (int)radius * 2, (int)radius * 2);
            // Non-looping animations let _isPlaying turn false when open or close ends, and Open,
            // Close and the exit check all wait for that.
            _defaultAnimation.IsLooping = false;
        }
        public override void Update(float dt)
        {
            _animationManager.Update(dt);

            // Only Open sets _done, so an exit that was never opened cannot end the level.
            if (!_isOpen && !_animationManager._isPlaying && _done && _delayTimer >= _delayAfterClosing)
            {
                GameManager.Instance.ExitReached();
            }

            // The ball's box is its position minus its Center, with sides of twice the truncated
            // radius.
            if (_rectangle.Intersects(new Rectangle((int)(_ball.Position.X - _ball.Center.X), (int)(_ball.Position.Y - _ball.Center.Y), (int)_ball.Radius * 2, (int)_ball.Radius * 2)))
            {
                if (_isOpen)
                {
                    Close();
                }

                // The timer grows only on frames where the ball overlaps, so that summed dt must
                // reach _delayAfterClosing.
                _delayTimer += dt;

            }

            


            base.Update(dt);
        }

        public void Open()
        {
            if (!_animationManager._isPlaying && !_isOpen)
            {
                _animationManager.Play(_animations["levelExit_open"]);
            }

            _isOpen = true;
            _done = true;
        }

        public void Close()
        {
            if (!_animationManager._isPlaying && _isOpen)
            {
                _animationManager.Play(_animations["levelExit_close"]);
                _isOpen = false;
                _ball.PhysicsOn = false;
                // Vector2(float) puts the same half-frame offset on both axes.
                _ball.LerpTo(Position + new Vector2(_animations["levelExit_close"].FrameWidth * Game1.SpriteScale / 2), 9);
                GameManager.Instance.BallOnGround();
               


            }
        }

        public override void Draw(SpriteBatch spriteBatch, float dt, float scale)
        {
            base.Draw(spriteBatch, dt, scale);
        }
    }
}
