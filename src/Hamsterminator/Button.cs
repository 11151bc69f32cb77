/*
 * A clickable sprite with a text label centred on it. Update polls the mouse each frame: it sets
 * _isHovering and raises Click when the left button is released over the button. Draw eases the
 * label's scale and colour toward the selected or default look, depending on _isSelected, which is
 * set from outside (MainMenu sets it from _isHovering). The easing is driven by Draw calls, not by
 * dt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace Hamsterminator
{
    public class Button : Sprite
    {
        /// <summary>
        /// The previous and current states together let Update detect the frame on which the left
        /// button goes from pressed to released.
        /// </summary>
        MouseState _currentMouse;
        MouseState _previousMouse;

        public bool Clicked { get; set; }
        public Color PenColour { get; set; }
        public Color SelectedColour { get; set; }
        /// <summary>
        /// Uses the texture's native size at Position, and serves both for hit testing and for
        /// drawing the background.
        /// </summary>
        public Rectangle Rectangle
        {
            get { return new Rectangle((int)Position.X , (int)Position.Y, _texture.Width, _texture.Height); }
        }
        public string Text { get; set; }

        public event EventHandler Click;
        SpriteFont _font;

        public bool _isHovering;
        public bool _isSelected;

        public float _curScale = 0.5f;
        public float _scaleDefault = 0.5f;
        public float _scaleOnHover = 1f;

        private Color _curColour;

        public Button(Texture2D texture, Vector2 position, SpriteFont font) : base(texture, position)
        {
            _font = font;

            PenColour = Color.Black;
            SelectedColour = Color.White;

            _curColour = PenColour;
        }

        /// <summary>
        /// Each branch runs only while the scale differs from its target. Color.Lerp with 0.15
        /// moves the colour 15% of the remaining distance per call.
        /// </summary>
        public override void Draw(SpriteBatch spritebatch, float dt, float scale)
        {
            if(_isSelected && _curScale != _scaleOnHover)
            {
                _curScale = Util.LerpFloat(_curScale, _scaleOnHover, 0.15f);
                _curColour = Color.Lerp(_curColour, SelectedColour, 0.15f);
            }
            else if(_isSelected == false && _curScale != _scaleDefault)
            {
                _curScale = Util.LerpFloat(_curScale, _scaleDefault, 0.15f);
                _curColour = Color.Lerp(_curColour, PenColour, 0.15f);
            }

            spritebatch.Draw(_texture, Rectangle, Color.White);

            if (!string.IsNullOrEmpty(Text))
            {
                // The text is measured at unscaled size and multiplied by _curScale because it is
                // drawn from a top-left origin. For example, X 100, width 200 and text width 80 at
                // scale 0.5 give 100 + 100 - 20 = 180.
                var x = (Rectangle.X + (Rectangle.Width / 2) - (_font.MeasureString(Text).X * _curScale) / 2);
                var y = (Rectangle.Y + (Rectangle.Height / 2) - (_font.MeasureString(Text).Y * _curScale) / 2);

                spritebatch.DrawString(_font, Text, new Vector2(x, y), _curColour, 0.0f, new Vector2(0,0), _curScale, SpriteEffects.None, 0);
            }
        }

        public override void Update(float dt)
        {
            _previousMouse = _currentMouse;
            _currentMouse = Mouse.GetState();

            // A 1x1 rectangle at the pointer turns the hover test into a rectangle intersection.
            var mousePosition = new Rectangle(_currentMouse.X, _currentMouse.Y, 1, 1);

            _isHovering = false;

            if(mousePosition.Intersects(Rectangle))
            {
                _isHovering = true;
            }

            // Firing on release rather than on press means holding the button fires once. Only
            // hovering at release is checked, so a press that starts elsewhere still counts.
            if(_currentMouse.LeftButton == ButtonState.Released && _previousMouse.LeftButton == ButtonState.Pressed)
            {
                if(_isHovering)
                {
                    if(Click != null)
                        Click(this, new EventArgs());
                }
            }
        }
    }
}
