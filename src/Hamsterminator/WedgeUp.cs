/*
 * Slope sprite that registers a rising diagonal edge with the shared Physics instance, from its
 * bottom-left to its top-right corner sized by the texture times Game1.SpriteScale, and draws its
 * texture unrotated at Position with the given scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Hamsterminator
{
    class WedgeUp : Sprite
    {
        Edge _edge;

        public WedgeUp(Texture2D texture, Vector2 position) : base(texture, position)
        {
            _edge = new Edge(new Vector2(position.X, position.Y + (texture.Height * Game1.SpriteScale)), new Vector2(position.X + (texture.Width * Game1.SpriteScale), position.Y));
            Physics.Instance.AddEdge(_edge);
        }

        public override void Draw(SpriteBatch spriteBatch, float dt, float scale)
        {
            spriteBatch.Draw(_texture, Position, null, Color.White, 0, Vector2.Zero, new Vector2(scale, scale), SpriteEffects.None, 0);
        }
    }
}
