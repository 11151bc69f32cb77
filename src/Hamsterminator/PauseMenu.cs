/*
 * Builds the pause screen once in the constructor: a centre line, a sliding selector, Resume and
 * Menu buttons, a high-score panel and a controls panel, all positioned from the display
 * resolution. Update runs every sprite and button, moves the selector to whichever button is
 * hovered, and eases it toward that target. Draw blits textured sprites directly, lets text-only
 * sprites draw themselves, and draws the buttons last. Resume resumes through GameManager and
 * deactivates the menu, while Menu hands control to GameManager's main-menu transition.
 * UpdateHighscoreList fills the score column from ScoreWriter's current list; UIManager calls it
 * after a level's scores are loaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace Hamsterminator
{
    public class PauseMenu
    {
        /// <summary>
        /// Drawn in insertion order: midline, selector, high-score background, title, scores,
        /// controls background, controls text.
        /// </summary>
        public List<Sprite> _sprites = new List<Sprite>();

        public List<Button> _buttons = new List<Button>();

        Button _resumeButton;

        Button _menuButton;

        public Sprite _selector;

        /// <summary>
        /// The Y position the selector eases toward; the value passed to MoveSelector is the only
        /// thing that changes it.
        /// </summary>
        Vector2 _selectorWantedPos;

        public TextElement _highScoreTitle;

        public TextElement _names, _scores;

        public Sprite _highScoreBg;

        public Sprite _controlsBg;

        public TextElement _controls;

        TextureManager _textureManager;

        public bool IsActive { get; set; }

        public PauseMenu()
        {
            _textureManager = TextureManager.Instance;

            float width = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
            float height = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;

            Color pen = new Color(33, 33, 33);
            Color selectPen = new Color(212, 203, 0);

            // The centre line is horizontally centred and anchored to the top of the screen.
            Sprite _midline = new Sprite(_textureManager._textures["pause_midline"],
                new Vector2(width / 2 - _textureManager._textures["pause_midline"].Width / 2, 0));
            _sprites.Add(_midline);

            _selector = new Sprite(_textureManager._textures["pause_selector"], new Vector2(0));
            _sprites.Add(_selector);

            // Resume is centred on the screen; Menu below it shares the same X and sits at three
            // quarters of the height.
            _resumeButton = new Button(_textureManager._textures["button_mid"],
                new Vector2(width * 0.5f - _textureManager._textures["button_mid"].Width * 0.5f,
                height * 0.5f - _textureManager._textures["button_mid"].Height / 2),
                _textureManager._alataRegular)
            { Text = "Resume" };

            _resumeButton.PenColour = pen;
            _resumeButton.SelectedColour = selectPen;
            _resumeButton.Click += ResumeButton_Click;
            _buttons.Add(_resumeButton);

            _menuButton = new Button(_textureManager._textures["button_mid"],
                new Vector2(width * 0.5f - _textureManager._textures["button_mid"].Width * 0.5f, height * 0.75f),
                _textureManager._alataRegular)
            { Text = "Menu" };

            _menuButton.PenColour = pen;
            _menuButton.SelectedColour = selectPen;
            _menuButton.Click += MenuButton_Click;
            _buttons.Add(_menuButton);

            // The panel's left edge is at width/2 + height*0.275; on a 1920x1080 display that is
            // 960 + 297 = 1257.
            _highScoreBg = new Sprite(_textureManager._textures["pause_highscore"],
                new Vector2(width / 2 + height/2 * 0.55f, height/2 - _textureManager._textures["pause_highscore"].Height / 2));

            // With a null texture, PauseMenu.Draw falls through to TextElement.Draw. The width and
            // height are 0, so Center alignment centres the title on this point: the panel's
            // horizontal middle, just below its top edge.
            _highScoreTitle = new TextElement(null, new Vector2(_highScoreBg.Position.X + _highScoreBg._texture.Width / 2, _highScoreBg.Position.Y + _highScoreBg._texture.Height * 0.01f),
                _textureManager._luckiestGuy, 0, 0, TextElement.TextAlignment.Center);
            _highScoreTitle.TextScale = 0.75f;
            _highScoreTitle.Text = "HIGHSCORES";

            // The +Width/2 and -Width/2 cancel, so the column starts at the panel's left edge and
            // spans its full width. Middle alignment centres each line horizontally and anchors
            // the block at the top.
            _scores = new TextElement(null,
                new Vector2(_highScoreBg.Position.X + _highScoreBg._texture.Width / 2 - _highScoreBg._texture.Width / 2,
                _highScoreBg.Position.Y + 30), _textureManager._juraLight,
                _highScoreBg._texture.Width, _highScoreBg._texture.Height / 8f, TextElement.TextAlignment.Middle);
            _scores.Text = "";
            _scores.TextScale = 1.25f;

            _controlsBg = new Sprite(_textureManager._textures["controls_bg"], new Vector2(45, 24));

            _controls = new TextElement(null, new Vector2(75, 40), _textureManager._juraLight, 0, 0, TextElement.TextAlignment.Left);
            _controls.TextScale = 0.85f;
            _controls.Text = "Hold [LEFT CLICK] - Aim towards cursor\n\nRelease [LEFT CLICK] - Shoot\n\nHold [RIGHT CLICK] - Brake\n\nKill all enemies.\n\nGet to the exit.";
            _controls.PenColour = new Color(225, 225, 225);

            _sprites.Add(_highScoreBg);
            _sprites.Add(_highScoreTitle);
            _sprites.Add(_scores);

            _sprites.Add(_controlsBg);
            _sprites.Add(_controls);


            IsActive = false;

            // Resume starts selected. Update compares against Y - 19 rather than this Y - 15, so
            // the first hover over Resume still triggers a move.
            MoveSelector(new Vector2(0, _resumeButton.Position.Y - 15));
            _resumeButton._isSelected = true;
        }

        private void ResumeButton_Click(object sender, EventArgs e)
        {
            GameManager.Instance.ResumeGame();
            IsActive = false;
        }

        private void MenuButton_Click(object sender, EventArgs e)
        {
            GameManager.Instance.GoToMainMenu();
        }

        public void Update(float dt)
        {

            foreach (var sprite in _sprites)
            {
                sprite.Update(dt);
            }

            foreach (var button in _buttons)
            {
                button.Update(dt);
            }
            // The second condition makes MoveSelector run once per change of hovered button.
            // Without it, the selector would be reset off-screen on every frame that a button is
            // hovered.
            if(_resumeButton._isHovering == true && _selectorWantedPos.Y != _resumeButton.Position.Y - 19)
            {
                _menuButton._isSelected = false;
                if (_resumeButton._isSelected == false)
                    _resumeButton._isSelected = true;

                MoveSelector(new Vector2(0, _resumeButton.Position.Y - 19));
            }
            else if(_menuButton._isHovering == true && _selectorWantedPos.Y != _menuButton.Position.Y - 19)
            {
                _resumeButton._isSelected = false;
                if (_menuButton._isSelected == false)
                    _menuButton._isSelected = true;

                MoveSelector(new Vector2(0, _menuButton.Position.Y - 19));
            }

            // The selector covers 15% of the remaining distance per call regardless of dt; for
            // example, from x = -200 to 0 it goes -170, -144.5, and so on.
            _selector.Position = Vector2.Lerp(_selector.Position, _selectorWantedPos, 0.15f);
        }

        /// <summary>
        /// Sets the target and places the selector one texture width off the left edge at the
        /// target Y, so that the Lerp in Update slides it in horizontally.
        /// </summary>
        public void MoveSelector(Vector2 position)
        {
            _selectorWantedPos = position;
            _selector.Position = new Vector2(-_selector._texture.Width, _selectorWantedPos.Y);
        }

        public void Draw(SpriteBatch spriteBatch, float dt)
        {

            foreach (var sprite in _sprites)
            {
                // Textured sprites are blitted at Position with no tint, bypassing their own Draw.
                // The text elements have null textures and use their Draw at scale 1.
                if(sprite._texture != null)
                {
                    spriteBatch.Draw(sprite._texture, sprite.Position, Color.White);
                }
                else
                {
                    sprite.Draw(spriteBatch, dt, 1);
                }
            }

            foreach (var button in _buttons)
            {

                button.Draw(spriteBatch, dt, 1);
            }
        }

        /// <summary>
        /// Joins at most the first 9 names, each followed by a newline; an empty list gives "".
        /// </summary>
        private string GetNamesFromScore()
        {
            string names = "";

            List<Score> scores = ScoreWriter.Instance.GetScores();

            int i = 0;
            foreach (var score in scores)
            {
                if(i >= 9)
                {
                    return names;
                }

                names += score.Name + "\n";
                i++;
            }

            return names;
        }

        /// <summary>
        /// Joins at most the first 10 score values, each followed by a newline; an empty list gives
        /// "".
        /// </summary>
        private string GetScoreFromScore()
        {
            string values = "";

            List<Score> scores = ScoreWriter.Instance.GetScores();

            int i = 0;
            foreach (var score in scores)
            {
                if (i >= 10)
                {
                    return values;
                }

                values += score.Value.ToString() + "\n";
                i++;
            }

            return values;
        }

        public void UpdateHighscoreList()
        {
            // Only the score column is refreshed here; _names is not assigned.
            _scores.Text = GetScoreFromScore();
        }
    }
}
