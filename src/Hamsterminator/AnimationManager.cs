/*
 * Plays a sprite-sheet animation by stepping through equal-width frames laid side by side in one
 * row of the texture. Update advances the frame index by time, and Draw cuts that frame out of the
 * texture. The frame index is stored on the Animation object itself, not in this manager. Play
 * switches to a different Animation and rewinds it. Stop rewinds the current one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Hamsterminator
{
    public class AnimationManager
    {
        public Animation _animation;

        public Animation Animation
        {
            get { return _animation; }
        }

        public bool _isPlaying;

        private float _timer;

        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public Vector2 Origin { get; set; }

        public int CurrentFrame { get { return _animation.CurrentFrame; } }


        public AnimationManager(Animation animation)
        {
            _animation = animation;
            Play(animation);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The source rectangle selects a column: frame 2 with FrameWidth 64 starts at x 128, y
            // 0. Rotation is held in degrees and converted to radians here. Scale is the uniform
            // Game1.SpriteScale.
            spriteBatch.Draw(_animation.Texture, Position, new Rectangle(_animation.CurrentFrame * _animation.FrameWidth, 0, _animation.FrameWidth, _animation.FrameHeight), Color.White, Rotation * (float)Math.PI / 180, new Vector2(0, 0), new Vector2(Game1.SpriteScale),SpriteEffects.None, 0);
        }

        /// <summary>
        /// Passing the instance already held returns at once, so calling Play every frame does not
        /// keep restarting the animation.
        /// </summary>
        public void Play(Animation animation)
        {
            if (_animation == animation)
            {
                return;
            }

            _animation = animation;

            _animation.CurrentFrame = 0;
            _timer = 0f;
            _isPlaying = true;
        }

        /// <summary>
        /// Rewinds to frame 0 and clears the timer but leaves _isPlaying as it was.
        /// </summary>
        public void Stop()
        {
            _timer = 0;
            _animation.CurrentFrame = 0;
        }
        
        /// <summary>
        /// The timer accumulates dt only while playing. When it passes FrameSpeed, the frame
        /// advances by exactly one and the excess time is dropped. With FrameSpeed 0.1 and dt
        /// 0.016, that happens on the 7th update (0.112).
        /// </summary>
        public void Update(float dt)
        {
            if(_animation.CurrentFrame < _animation.FrameCount && _isPlaying)
            {
                _timer += dt;
            }

            if(_timer > _animation.FrameSpeed)
            {
                _timer = 0;

                _animation.CurrentFrame++;

                // At the end, a looping animation wraps to frame 0. A non-looping one stays on its
                // last frame and stops accumulating time.
                if(_animation.CurrentFrame >= _animation.FrameCount)
                {
                    if (_animation.IsLooping)
                    {
                        _animation.CurrentFrame = 0;
                        _isPlaying = true;
                    }
                    else
                    {
                        _animation.CurrentFrame = _animation.FrameCount - 1;
                        _isPlaying = false;
                    }
                }
            }
        }
    }
}
