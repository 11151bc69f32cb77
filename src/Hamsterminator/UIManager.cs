/*
 * Owns the main menu, the pause menu and the score panel, and registers itself as Instance for
 * game code to call. Update and Draw process the loose _sprites list, then each active panel in
 * the fixed order pause, main, score, so the score panel draws last. The Show and Hide methods
 * keep the score panel hidden while a menu is open. The constructor reads
 * LevelManager.Instance.LevelOrigin, so a LevelManager must exist before a UIManager is built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace Hamsterminator
{
    public class UIManager
    {
        private static UIManager _instance;
        public static UIManager Instance { get { return _instance; } }

        public List<Sprite> _sprites;

        MainMenu _mainMenu;

        PauseMenu _pauseMenu;

        ScoreUI _scoreUI;

        TextureManager _textureManager;

        public UIManager()
        {
            _instance = this;

            _sprites = new List<Sprite>();

            _mainMenu = new MainMenu();
            _pauseMenu = new PauseMenu();

            _textureManager = TextureManager.Instance;

            // The panel is first placed at the level's top edge; ShowScoreUI later moves it 50 px
            // higher.
            _scoreUI = new ScoreUI(new Vector2(
                GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width / 2 - _textureManager._textures["score_bg"].Width / 2,
                LevelManager.Instance.LevelOrigin.Y));
        }

        public void UpdateScore(int score)
        {
            _scoreUI.RoundedScore.Text = score.ToString();
        }

        public void UpdateCombo(float combo)
        {
            // A float is appended directly, so 4.5 shows as "x4.5" and 2 as "x2".
            _scoreUI.Combo.Text = "x" + combo;

            _scoreUI.UpdateCombo(combo);
        }

        public void UpdateAddedScore(int addedScore)
        {
            _scoreUI.AddedScore.Text = addedScore.ToString();

            // Zero or a negative value closes the tab, but its text is still set.
            if(addedScore > 0)
            {
                _scoreUI.OpenAddedScore();
            }
            else
            {
                _scoreUI.CloseAddedScore();
            }
        }

        public void ShowScoreUI()
        {
            // The panel is repositioned on every show so it follows the current level's origin.
            // Through ScoreUI.Position, this also snaps the added-score tab to hidden.
            _scoreUI.Position = new Vector2(
                GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width / 2 - _textureManager._textures["score_bg"].Width / 2,
                LevelManager.Instance.LevelOrigin.Y - 50);

            _scoreUI.IsActive = true;
        }

        public void HideScoreUI()
        {
            _scoreUI.IsActive = false;
        }

        public void ShowMainMenu()
        {
            // HidePauseMenu turns the score panel on, so HideScoreUI must come after it for the
            // main menu to show without the panel.
            HidePauseMenu();

            _mainMenu.IsActive = true;

            HideScoreUI();
        }

        public void HideMainMenu()
        {
            _mainMenu.IsActive = false;
        }

        public void ShowPauseMenu()
        {
            _pauseMenu.IsActive = true;

            HideScoreUI();
        }

        public void HidePauseMenu()
        {
            _pauseMenu.IsActive = false;

            ShowScoreUI();
        }

        public void LoadHighscores()
        {
            _pauseMenu.UpdateHighscoreList();
        }

        public void Update(float dt)
        {
            foreach (var sprite in _sprites)
            {
                sprite.Update(dt);
            }

            // Inactive panels are neither updated nor drawn, so their eased positions pause while
            // hidden.
            if(_pauseMenu.IsActive)
            {
                _pauseMenu.Update(dt);
            }

            if(_mainMenu.IsActive)
            {
                _mainMenu.Update(dt);
            }

            if(_scoreUI.IsActive)
            {
                _scoreUI.Update(dt);
            }
        }

        public void Draw(SpriteBatch spriteBatch, float dt)
        {
            foreach (var sprite in _sprites)
            {
                sprite.Draw(spriteBatch, dt, 1);
            }

            if(_pauseMenu.IsActive)
            {
                _pauseMenu.Draw(spriteBatch, dt);
            }

            if(_mainMenu.IsActive)
            {
                _mainMenu.Draw(spriteBatch, dt);
            }

            if(_scoreUI.IsActive)
            {
                _scoreUI.Draw(spriteBatch, dt);
            }
        }
    }
}
