/*
 * Builds the main menu screen from textures already loaded by TextureManager: a button panel, an
 * image beside it, a tip box, a logo, and Start and Quit buttons. _sprites holds everything in
 * draw order, so later entries are drawn on top. Update refreshes every sprite first, then moves
 * the selection flags and a sliding selector to whichever button is hovered.
 * TextureManager.LoadContent must have run before construction, or the dictionary lookups throw
 * KeyNotFoundException.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
namespace Hamsterminator
{
    public class MainMenu
    {
        public bool IsActive { get;set; }
        public List<Sprite> _sprites = new List<Sprite>();
        public List<Button> _buttons = new List<Button>();

        private Button _startButton;
        private Button _quitButton;

        private Sprite _buttonsBg;
        private Sprite _tipBg;
        private Sprite _selector;
        private Sprite _logo;
        private Sprite _image;
        private TextElement _tipText;
        /// <summary>
        /// Starts far off-screen, so it matches no button's Y - 50 until a button is first hovered.
        /// </summary>
        private Vector2 _selectorWantedPos;
        private TextureManager _textureManager;

        public MainMenu()
        {
            _textureManager = TextureManager.Instance;

            // Layout uses the display's current mode, not the game window's back buffer size.
            float screenWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
            float screenHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;

            _buttonsBg = new Sprite(_textureManager._textures["menu_button_bg"], Vector2.Zero);
            _sprites.Add(_buttonsBg);

            // Placed one pixel inside the panel's right edge so the two textures overlap slightly.
            _image = new Sprite(_textureManager._textures["menu_image"], new Vector2(_buttonsBg._texture.Width-1, 0));
            _sprites.Add(_image);

            // Bottom-aligned: its Y is the screen height minus the tip texture's height.
            _tipBg = new Sprite(_textureManager._textures["menu_tip"], new Vector2(_buttonsBg._texture.Width-1, screenHeight - _textureManager._textures["menu_tip"].Height));
            _sprites.Add(_tipBg);

            _tipText = new TextElement(null, _tipBg.Position + new Vector2(20,10), _textureManager._juraLight, _tipBg._texture.Width, _tipBg._texture.Height, TextElement.TextAlignment.Left);
            _tipText.TextScale = 0.9f;
            _tipText.Text = "Made by:\nAlex Sample - 2019\nalex.sample@university.example";
            _sprites.Add(_tipText);

            _selectorWantedPos = new Vector2(-1000,-1000);
            _selector = new Sprite(_textureManager._textures["menu_selector"], new Vector2(-100, -100));
            _sprites.Add(_selector);

            _logo = new Sprite(_textureManager._textures["logo"], new Vector2((screenWidth / 2) - _textureManager._textures["logo"].Width / 2, 50));
            _sprites.Add(_logo);

            // Centred horizontally within the panel. Texture widths are ints, so both halves use
            // integer division. Start sits at half the screen height, and Quit at three quarters.
            _startButton = new Button(_textureManager._textures["button_mid"], new Vector2((_buttonsBg._texture.Width / 2) - (_textureManager._textures["button_mid"].Width) / 2, screenHeight / 2), _textureManager._alataRegular) { Text = "New Game" };
            _startButton.Click += new EventHandler(StartButton_Click);
            _buttons.Add(_startButton);
            _sprites.Add(_startButton);

            _quitButton = new Button(_textureManager._textures["button_mid"], new Vector2((_buttonsBg._texture.Width / 2) - (_textureManager._textures["button_mid"].Width) / 2, screenHeight * 0.75f), _textureManager._alataRegular) { Text = "Quit" };
            _quitButton.Click += new EventHandler(QuitButton_Click);
            _buttons.Add(_quitButton);
            _sprites.Add(_quitButton);

            IsActive = false;
        }

        private void QuitButton_Click(object sender, EventArgs e)
        {
            Game1.Instance.Exit();
        }

        /// <summary>
        /// Loads level 1 and hides the menu.
        /// </summary>
        private void StartButton_Click(object sender, EventArgs e)
        {
            GameManager.Instance.LoadLevel(1);
            IsActive = false;

        }

        /// <summary>
        /// Sets the target, then jumps the selector to just off the left edge at the target Y, so
        /// it slides in horizontally from there.
        /// </summary>
        public void MoveSelector(Vector2 position)
        {
            _selectorWantedPos = position;
            _selector.Position = new Vector2(-_selector._texture.Width, _selectorWantedPos.Y);
        }

        /// <summary>
        /// Sprites are updated first so each button's _isHovering is current before it is read
        /// below.
        /// </summary>
        public void Update(float dt)
        {
            foreach (var item in _sprites)
            {
                item.Update(dt);
            }

            // The Y comparison makes the selection change only once per switch between buttons.
            // Without it, MoveSelector would reset the selector off-screen every frame. If both
            // buttons are hovered, Start wins. Hovering neither leaves the last selection in
            // place.
            if(_startButton._isHovering && _selectorWantedPos.Y != _startButton.Position.Y -50)
            {
                _quitButton._isSelected = false;
                if (!_startButton._isSelected)
                {
                    _startButton._isSelected = true;
                }

                MoveSelector(new Vector2(0, _startButton.Position.Y-50));
            }
            else if(_quitButton._isHovering && _selectorWantedPos.Y != _quitButton.Position.Y-50)
            {
                _startButton._isSelected = false;
                if (!_quitButton._isSelected)
                {
                    _quitButton._isSelected = true;
                }

                MoveSelector(new Vector2(0, _quitButton.Position.Y-50));
            }

            // Moves 15% of the remaining distance per update. From x -300 toward 0 that is -255,
            // then -216.75.
            _selector.Position = Vector2.Lerp(_selector.Position, _selectorWantedPos, 0.15f);
        }

        public void Draw(SpriteBatch spriteBatch, float dt)
        {
            foreach (var item in _sprites)
            {
                // Every sprite is drawn at scale 1.
                item.Draw(spriteBatch, dt, 1f);
            }
        }
    }
}
