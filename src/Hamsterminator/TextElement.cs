/*
 * A Sprite that draws an optional background texture stretched to a Width x Height box at
 * Position, then draws a string inside that box. The string is placed by Alignment, scaled by
 * TextScale and offset through TextOffset. Rectangle truncates position and size to whole pixels
 * and is the box both draw steps use.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hamsterminator
{
    public class TextElement : Sprite
    {
        public Color PenColour { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }
        public string Text { get; set; }

        public Rectangle Rectangle
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, (int)Width, (int)Height); }
        }

        SpriteFont _font;

        public float TextureScale { get; set; }

        public float TextScale { get; set; }

        public Vector2 TextOffset { get; set; }

        public float LayerDepth { get; set; }

        public TextAlignment Alignment { get; set; }

        /// <summary>
        /// Center centres the text on both axes, Left puts it at the top-left corner, and Middle
        /// centres it horizontally at the top edge.
        /// </summary>
        public enum TextAlignment
        {
            Center,
            Left,
            Middle
        }

        /// <summary>
        /// With no explicit size the box is 300x96; the pen defaults to a dark grey.
        /// </summary>
        public TextElement(Texture2D texture, Vector2 position, SpriteFont font, float width = 300, float height = 96,
            TextAlignment alignment = TextAlignment.Center)
            : base(texture, position)
        {
            Alignment = alignment;
            TextOffset = Vector2.Zero;
            TextureScale = 1;
            TextScale = 1;

            Width = width;
            Height = height;

            _font = font;
            PenColour = new Color(33, 33, 33);
        }

        public override void Draw(SpriteBatch spritebatch, float dt, float scale)
        {
            if (_texture != null)
            {
                // The texture is stretched to fill Rectangle, so its own size matters only if the
                // caller passes it as width and height.
                spritebatch.Draw(_texture, destinationRectangle: Rectangle,
                    sourceRectangle: null,
                    origin: Vector2.Zero, layerDepth: LayerDepth, effects: SpriteEffects.None,
                    rotation: 0f, color: Color.White);
            }

            // Null or empty text draws only the background.
            if (!string.IsNullOrEmpty(Text))
            {
                switch (Alignment)
                {
                    case TextAlignment.Center:

                        // Example: a box of (100, 50, 300, 96) and text measuring 120x40 at scale
                        // 0.5 give x = 100+150-30 = 220 and y = 50+48-10 = 88. Rectangle.Width/2
                        // is integer division, so an odd width loses half a pixel.
                        float x = Rectangle.X + Rectangle.Width / 2 - _font.MeasureString(Text).X / 2f * TextScale;
                        float y = Rectangle.Y + Rectangle.Height / 2 - _font.MeasureString(Text).Y / 2f * TextScale;

                        // TextOffset is passed as the origin, so it moves the text up and left by
                        // the offset times TextScale; ScoreUI's (0, 10) raises its text.
                        spritebatch.DrawString(_font, Text, new Vector2(x, y), PenColour, 0f, TextOffset,
                            TextScale, SpriteEffects.None, LayerDepth);
                        break;
                    case TextAlignment.Left:

                        x = Rectangle.X;
                        y = Rectangle.Y;

                        spritebatch.DrawString(_font, Text, new Vector2(x, y), PenColour, 0f, TextOffset,
                            TextScale, SpriteEffects.None, LayerDepth);
                        break;
                    case TextAlignment.Middle:

                        x = Rectangle.X + Rectangle.Width / 2 - _font.MeasureString(Text).X / 2f * TextScale;
                        y = Rectangle.Y;

                        spritebatch.DrawString(_font, Text, new Vector2(x, y), PenColour, 0f, TextOffset,
                            TextScale, SpriteEffects.None, LayerDepth);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
