/*
 * Gives the shared physics engine a floor: one edge along the sprite's lower side, measured in
 * unscaled texture pixels.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Hamsterminator
{
	public class Bottom : Sprite
	{
		private Edge _edge;
		public Bottom (Texture2D texture, Vector2 position)
			: base (texture, position)
		{
			_edge = new Edge (Position + new Vector2 (0f, texture.Height), new Vector2 (Position.X + texture.Width, Position.Y + texture.Height));
			Physics.Instance.AddEdge (_edge);
		}
	}
}
