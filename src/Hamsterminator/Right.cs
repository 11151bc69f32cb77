/*
 * Sprite that registers one vertical edge with the shared Physics instance along its right side,
 * at Position.X plus the texture width, spanning the texture height.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;




namespace Hamsterminator
{
    public class Right : Sprite
    {
        Edge _edge;

        public Right(Texture2D texture, Vector2 position) : base(texture, position)
        {
            _edge = new Edge(Position + new Vector2(texture.Width, 0), new Vector2(Position.X + texture.Width, Position.Y + texture.Height));
            Physics.Instance.AddEdge(_edge);
        }
    }
}
