/*
 * Builds a rectangular obstacle by scaling the given bounds by SpriteScale. Its four sides are
 * registered as solid edges with the shared physics engine, so circles collide with its outline.
 * For example, bounds (64, 32) at scale 1 give edges enclosing a 64×32 pixel rectangle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hamsterminator
{
	internal class Box : Sprite, IBoxCollider
	{
		public bool BoxColliderOn {
			get { return _boxColliderOn; }
			set { _boxColliderOn = value; }
		}
		private bool _boxColliderOn = true;

		private Vector2 _bounds;
		public Vector2 Bounds {
			get { return _bounds; }
			set { _bounds = value; }
		}
		public bool IsTrigger{ get; set; }

		private Edge _top;
		private Edge _bottom;
		private Edge _left;
		private Edge _right;

		public Box (Texture2D texture, Vector2 position, Vector2 bounds)
			: base (texture, position)
		{
			_bounds = bounds * Game1.SpriteScale;
			// The edges come from the constructor's position argument and stay fixed, so moving
			// the sprite later does not move them.
			_top = new Edge (new Vector2 (position.X, position.Y), new Vector2 (position.X + _bounds.X, position.Y)) { IsTrigger = false };
			_bottom = new Edge (new Vector2 (position.X, position.Y + _bounds.Y), new Vector2 (position.X + _bounds.X, position.Y + _bounds.Y)) { IsTrigger = false };
			_left = new Edge (new Vector2 (position.X, position.Y), new Vector2 (position.X, position.Y + _bounds.Y)) { IsTrigger = false };
			_right = new Edge (new Vector2 (position.X + _bounds.X, position.Y), new Vector2 (position.X + _bounds.X, position.Y + _bounds.Y)) { IsTrigger = false };
			Physics.Instance.AddEdge (_top);
			Physics.Instance.AddEdge (_bottom);
			Physics.Instance.AddEdge (_left);
			Physics.Instance.AddEdge (_right);
		}
		/// <summary>
		/// Empty: the box has no per-frame behaviour.
		/// </summary>
		public override void Update (float dt)
		{
			
		}
		public void OnBoxCollision (Sprite other)
		{

		}
		public void OnBoxTrigger (Sprite other)
		{

		}
	}
}
