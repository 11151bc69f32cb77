/*
 * Provides a drawable base with two modes: a static texture drawn with rotation, origin and scale,
 * or named animations handed to an AnimationManager. The Position setter keeps the manager's
 * position in step, and subclasses override Update and Draw.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Hamsterminator
{
    public class Sprite
    {
        public AnimationManager _animationManager;
        public Dictionary<string, Animation> _animations;
        public Animation _defaultAnimation;
        public Texture2D _texture;
        public Vector2 _position;
        public float _rotation;
        public Vector2 _scale;

        public Vector2 Position
        {
            get { return _position; }
            set 
            { 
                _position = value;
                // The texture constructors leave the manager null, so in them this only stores the
                // field.
                if (_animationManager != null)
                    _animationManager.Position = _position;
            }
        }

        public Vector2 Origin { get; set; }

        public Sprite(Texture2D texture, Vector2 position)
        {
            _texture = texture;
            Position = position;
            _scale = Vector2.One;
        }

        public Sprite(Texture2D texture, Vector2 position, Vector2 scale)
        {
            _texture = texture;
            Position = position;
            _scale = scale;
        }

        public Sprite(Dictionary<string, Animation> animations, Vector2 position)
        {
            _animations = animations;
            var enumerator = _animations.GetEnumerator();
            enumerator.MoveNext();
            // The default animation is whichever entry the dictionary enumerates first.
            _defaultAnimation = enumerator.Current.Value;
            _animationManager = new AnimationManager(_defaultAnimation);
            _scale = Vector2.One;
            // Position is set after the manager exists so the setter passes it on.
            Position = position;
        }

        public virtual void Draw(SpriteBatch spriteBatch, float dt, float scale)
        {
            // A texture takes precedence. The animation path ignores the rotation, origin and
            // scale arguments.
            if (_texture != null)
                spriteBatch.Draw(_texture, Position, null, Color.White, _rotation, Origin, _scale * scale, SpriteEffects.None, 0);
            else if (_animationManager != null)
                _animationManager.Draw(spriteBatch);
        }

        /// <summary>
        /// Does nothing by default.
        /// </summary>
        public virtual void Update(float dt)
        {

        }
    }
}
