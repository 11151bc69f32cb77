/*
 * Sprite that registers one horizontal edge with the shared Physics instance, running from
 * Position rightward by the texture width.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;




namespace Hamsterminator
{
    public class Top : Sprite
    {
        Edge _edge;

        public Top(Texture2D texture, Vector2 position) : base(texture, position)
        {
            _edge = new Edge(Position, new Vector2(Position.X + texture.Width, Position.Y));
            Physics.Instance.AddEdge(_edge);
        }
    }
}
