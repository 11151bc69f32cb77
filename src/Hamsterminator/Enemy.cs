/*
 * Animated sprite that copies its origin and rotation into the animation manager and loops its
 * default animation. OnDeath does nothing here, so subclasses can override it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
namespace Hamsterminator
{
	internal class Enemy : Sprite
	{
		public Enemy (Dictionary<string, Animation> animations, Vector2 position, Vector2 origin, float rotation, Rectangle rectangle)
			: base(animations, position)
		{
			Origin = origin;
			_rotation = rotation;
			_animationManager.Origin = Origin;
			_animationManager.Rotation = rotation;
			_defaultAnimation.IsLooping = true;
		}
		public virtual void OnDeath ()
		{
		}
	}
}
