/*
 * Keeps the game's shared state: the pause flag, the number of enemies left, the kill combo and
 * the score, and tells the UI and level managers when these change. When an enemy dies, the
 * pending score is rebuilt from the kills in the current combo and the multiplier. When the ball
 * lands, that pending score is added to the shown score and the combo starts over. Reaching the
 * exit saves the score as a highscore and loads the next level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;

namespace Hamsterminator
{
    class GameManager
    {
        /// <summary>
        /// Set in the constructor, so it points at the last GameManager built.
        /// </summary>
        private static GameManager _instance;
        public static GameManager Instance { get { return _instance; } }

        // Managers
        private LevelManager _levelManager;
        private UIManager _uiManager;
        private ScoreWriter _scoreWriter;

        public bool IsActive { get { return _isActive; } }
        
        private int _nrOfEnemies ;
        public int NrOfEnemies
        {
            // A lower value counts as kills for the combo, e.g. 3 to 1 adds 2 to _enemiesKilled.
            // Zero or less opens the exit, so the resets to 0 in the load methods also call
            // OpenExit.
            set
            {
                if(value < _nrOfEnemies)
                {
                    _enemiesKilled += _nrOfEnemies - value;
                }
                    

                _nrOfEnemies = value;

                if (_nrOfEnemies <= 0)
                    OpenExit();
            }

            get
            {
                return _nrOfEnemies;
            }
        }

        private float _exactScore; // Score which is shown
        private int _enemiesKilled; // Enemies killed in one combo
        private float _addedScore; // score which still has to be added before bal is on ground
        private float _secondsSinceStart; // Time since beginning of the level
        public float SecondsSinceStart
        {
            get { return _secondsSinceStart; }
            set { _secondsSinceStart = value; }
        }

        private bool _isActive = true;
        private float _enemyValue = 250;

        // Combo
        private float _maxComboMultiplier = 5;
        private float _comboMultiplier = 1.0f;
        public float ComboMultiplier
        {
            // Clamped to the range 0.5 to 5, so setting 0 gives 0.5. The combo UI is refreshed
            // here only when the top value is reached.
            set
            {
                _comboMultiplier = value;

                if (_comboMultiplier >= _maxComboMultiplier)
                {
                    _comboMultiplier = _maxComboMultiplier;
                    UpdateComboUI();
                }
                else if(_comboMultiplier < 0.5f)
                {
                    _comboMultiplier = 0.5f;
                }
            }

            get { return _comboMultiplier; }
        }

        ScoreWriter scoreWriter = new ScoreWriter();

        // Level Exit
        public LevelExit _exit;

        public GameManager()
        {
            _instance = this;
            _levelManager = LevelManager.Instance;
            _uiManager = UIManager.Instance;
            _scoreWriter = new ScoreWriter();
        }

        public void PauseGame()
        {
            _isActive = false;
        }

        public void ResumeGame()
        {
            _uiManager.ShowScoreUI();
            _isActive = true;
        }

        public void TogglePause()
        {
           // Unlike ResumeGame, this does not show the score UI again.
           _isActive = !_isActive;
        }

        public void GoToMainMenu()
        {
            _levelManager.Unload();
            NrOfEnemies = 0;
            _isActive = true;
            _uiManager.ShowMainMenu();
        }
        
        public void LoadNextLevel()
        {
            // Clears the counters before the level loads, so nothing carries over from the last
            // level.
            NrOfEnemies = 0;
            _exactScore = 0;
            _secondsSinceStart = 0;
            _enemiesKilled = 0;
            ComboMultiplier = 0;
            _addedScore = 0;

            _levelManager.LoadNextLevel();

            _isActive = true;
            _uiManager.ShowScoreUI();
            UpdateAllUI();
            _uiManager.LoadHighscores();
        }

        public void LoadLevel(int level)
        {
            NrOfEnemies = 0;
            _exactScore = 0;
            _secondsSinceStart = 0;
            _enemiesKilled = 0;
            ComboMultiplier = 0;
            _addedScore = 0;

            _levelManager.LoadLevel(level);

            _isActive = true;
            _uiManager.ShowScoreUI();
            UpdateAllUI();
            _uiManager.LoadHighscores();
        }

        public void OpenExit()
        {
            // Does nothing until a LevelExit has been assigned to _exit.
            if(_exit != null)
            {
                _exit.Open();
            }
        }

        /// <summary>
        /// The pending score is replaced, not added to. Starting at combo 0.5 and adding 0.5 for
        /// each kill, the first kill gives 250*1*1.0 = 250 and the second gives 250*2*1.5 = 750.
        /// </summary>
        public void EnemyKilled(float addToCombo)
        {
            NrOfEnemies--;

            // increasing combo
            ComboMultiplier += addToCombo;

            // calculating added score
            _addedScore = _enemyValue * _enemiesKilled * ComboMultiplier;
            
            UpdateComboUI();
            UpdateAddedScoreUI();
        }

        public void UpdateAllUI()
        {
            UpdateScoreUI();
            UpdateComboUI();
            UpdateAddedScoreUI();
        }
        #region Score Calculations

        private float GetCurrentTotalExactScore()
        {
            return _exactScore + _addedScore;
        }

        public void UpdateScoreUI()
        {
            _uiManager.UpdateScore((int)Math.Round(_exactScore));
        }
        public void UpdateComboUI()
        {
            _uiManager.UpdateCombo(ComboMultiplier);
        }
        public void UpdateAddedScoreUI()
        {
            _uiManager.UpdateAddedScore((int)Math.Round(_addedScore));
        }
        #endregion
        /// <summary>
        /// Adds the pending combo score to the shown score. The caller must clear _addedScore
        /// afterwards or it will be counted twice.
        /// </summary>
        public void CalculateExactScore()
        {
            _exactScore = GetCurrentTotalExactScore();
            UpdateScoreUI();
        }

        public void BallOnGround()
        {
            CalculateExactScore();
            ComboMultiplier = 0.5f;
            _addedScore = 0;
            _enemiesKilled = 0;
            UpdateComboUI();
            UpdateAddedScoreUI();
        }

        public void ExitReached()
        {
            // Adds the pending score before saving, so it is part of the highscore.
            BallOnGround();
            SaveHighScore();
            _exactScore = 0;
            UpdateAllUI();
            // Calls the level manager directly, so NrOfEnemies and _secondsSinceStart are not
            // reset here.
            _levelManager.LoadNextLevel();
        }

        public void SaveHighScore()
        {
            // The key is built from the current level index, and the score is rounded to an
            // integer.
            _scoreWriter.SaveHighscore("Level" + _levelManager.CurrentLevelIndex, (int)Math.Round(_exactScore) , "score");
        }
    }
}
