/*
 * Sprite that registers one vertical edge with the shared Physics instance, running from Position
 * down by the texture's height.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Hamsterminator
{
    public class Left : Sprite
    {
        Edge _edge;

        public Left(Texture2D texture, Vector2 position) : base(texture, position)
        {
            _edge = new Edge(Position, new Vector2(Position.X, Position.Y + texture.Height));
            Physics.Instance.AddEdge(_edge);
        }
    }
}
