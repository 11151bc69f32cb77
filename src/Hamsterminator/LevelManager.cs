/*
 * Loads tile-grid levels by index and turns every grid cell into game objects. LoadNextLevel and
 * LoadLevel set the current index and call LoadAssets. LoadAssets reads the "Level<n>" grid
 * through LevelReader, sets the global sprite scale and unit size on Game1, and empties the game
 * and physics lists. It then centres the grid on the display and fills the draw, update and
 * physics lists according to each cell's character. After building a level, both load methods
 * reload that level's scores, refresh the pause menu's high-score column and update the score
 * display. The constructor registers the object as Instance, so it must run before other code
 * reads LevelManager.Instance.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

namespace Hamsterminator
{
    class LevelManager
    {
        /// <summary>
        /// Assigned by the constructor, so the most recently constructed LevelManager is the one
        /// every caller reaches.
        /// </summary>
        private static LevelManager _instance;

        public static LevelManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Highest loadable index: LoadNextLevel goes to the main menu instead of going past it,
        /// and LoadLevel rejects larger values.
        /// </summary>
        int _lastLevelIndex = 6;
        /// <summary>
        /// Starts at 0, so the first LoadNextLevel call loads "Level1"; Unload resets it to 0 for
        /// the same reason.
        /// </summary>
        int _currentLevelIndex;
        public int CurrentLevelIndex
        {
            get { return _currentLevelIndex; }
        }

        /// <summary>
        /// Top-left corner of the grid on screen, recomputed by every LoadAssets call; tiles, the
        /// background and UIManager's score panel are all placed from it.
        /// </summary>
        public Vector2 LevelOrigin { get; set; }


        /// <summary>
        /// Grid width, height and sprite scale arrive as out values from the level reader;
        /// _currentLevel is indexed [x, y], not [row, column].
        /// </summary>
        int _curLevelSizeX;
        int _curLevelSizeY;
        float _curLevelSpriteScale;
        char[,] _currentLevel;

        LevelReader _levelReader;

        TextureManager _textureManager;

        public LevelManager()
        {
            _instance = this;

            _levelReader = new LevelReader();
            _textureManager = TextureManager.Instance;
        }

        /// <summary>
        /// From index 5 this loads "Level6"; from index 6 (equal to _lastLevelIndex) it returns to
        /// the main menu and the index stays at 6.
        /// </summary>
        public void LoadNextLevel()
        {
            if (_currentLevelIndex < _lastLevelIndex)
            {
                _currentLevelIndex++;
                LoadAssets();

                // Scores must be loaded before LoadHighscores, because the pause menu reads
                // ScoreWriter's current list when it rebuilds its score column.
                ScoreWriter.Instance.LoadScores("Level" + _currentLevelIndex);
                UIManager.Instance.LoadHighscores();

                GameManager.Instance.UpdateScoreUI();
            }
            else
            {
                GameManager.Instance.GoToMainMenu();
            }
        }

        /// <summary>
        /// Sets the index directly and loads it. An index above _lastLevelIndex builds nothing and
        /// only logs; it sets the index to _lastLevelIndex - 1 (5 with the current value).
        /// </summary>
        public void LoadLevel(int levelIndex)
        {
            if (levelIndex <= _lastLevelIndex)
            {
                _currentLevelIndex = levelIndex;
                LoadAssets();

                ScoreWriter.Instance.LoadScores("Level" + _currentLevelIndex);
                UIManager.Instance.LoadHighscores();

                GameManager.Instance.UpdateScoreUI();
            }
            else
            {
                System.Console.WriteLine("No such level as " + levelIndex + "!");
                _currentLevelIndex = _lastLevelIndex - 1;
            }
        }

        /// <summary>
        /// Rebuilds the whole scene for _currentLevelIndex. Both load methods depend on it, and it
        /// can also be called on its own to restart the current level.
        /// </summary>
        public void LoadAssets()
        {
            _currentLevel = _levelReader.GetDataFromLevelName( "Level" + _currentLevelIndex, out _curLevelSizeX, out _curLevelSizeY, out _curLevelSpriteScale );

            // CalculatedUnits is the on-screen size of one grid cell. It must be set before any
            // position below is computed, because every tile position is a multiple of it.
            Game1.SpriteScale = _curLevelSpriteScale;
            Game1.CalculatedUnits = Game1.SpriteScale * Game1.GameUnits;

            var game = Game1.Instance;
            var physics = Physics.Instance;

            // Clearing comes first so no object from the previous level stays drawn, updated or
            // simulated.
            game.CleanAllLists();
            physics.CleanAllLists();

            // Centring uses the monitor's display mode, not the game window.
            Vector2 screen = new Vector2(GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width,
                                         GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height);

            // Example: on a 1920x1080 display with a 20x10 grid and CalculatedUnits 48, the level
            // spans 960x480, so the origin is (960-480, 540-240) = (480, 300).
            LevelOrigin = screen / 2 - new Vector2(
                _curLevelSizeX * Game1.CalculatedUnits / 2,
                _curLevelSizeY * Game1.CalculatedUnits / 2);

            // The single ball is created before the loop so that every worm and the exit can hold
            // a reference to it. It joins the game lists only when a "1" cell places it. Its
            // origin and radius are both half the ball texture's width.
            Ball ball = new Ball(id: 0, _textureManager._textures["ball"], Vector2.Zero,
                useGravity: true, new Vector2(_textureManager._textures["ball"].Width / 2),
                _textureManager._textures["ball"].Width / 2);

            // The background scale is the grid size divided by 24 on each axis; for example, a
            // 48x24 grid gives a scale of (2, 1).
            Sprite bg = new Sprite(_textureManager._textures["level_bg"], LevelOrigin, new Vector2(_curLevelSizeX/24f, _curLevelSizeY/24f));
            game._drawables.Add(bg);

            // Columns are walked outermost, so objects are appended in column order: all of x = 0
            // top to bottom, then x = 1, and so on.
            for (int x = 0; x < _curLevelSizeX; x++)
            {
                for (int y = 0; y < _curLevelSizeY; y++)
                {
                    var tilePos = LevelOrigin + Game1.CalculatedUnits * new Vector2(x, y);
                    // The cell is switched on as a string; a character that matches no case
                    // creates nothing, so empty cells need no explicit case.
                    var element = _currentLevel[x, y].ToString();
                    switch (element)
                    {
                        case "1":
                            // The ball is centred horizontally in its cell but placed at the
                            // cell's top edge vertically. A second "1" moves the same ball and
                            // adds it to every list again.
                            ball.Position = LevelOrigin + Game1.CalculatedUnits
                                * new Vector2(x + 0.5f, y);
                            game._drawables.Add(ball);
                            game._updaters.Add(ball);
                            physics.AddCircle(ball);
                            physics.AddPhysics(ball);
                            break;

                        case "2":
                            Box box = new Box(_textureManager._textures["box"], tilePos,
                                new Vector2(_textureManager._textures["box"].Width,
                                _textureManager._textures["box"].Height));

                            game._drawables.Add(box);
                            break;

                        case "3":
                            // "3" and "5" both build a WedgeUp, and "4" and "6" both build a
                            // WedgeDown; each pair differs only in texture.
                            WedgeUp wedge1 = new WedgeUp(_textureManager._textures["wedge1"], tilePos);

                            game._drawables.Add(wedge1);
                            break;

                        case "4":
                            WedgeDown wedge2 = new WedgeDown(_textureManager._textures["wedge2"], tilePos);

                            game._drawables.Add(wedge2);
                            break;

                        case "5":
                            WedgeUp wedge3 = new WedgeUp(_textureManager._textures["wedge3"], tilePos);

                            game._drawables.Add(wedge3);
                            break;

                        case "6":
                            WedgeDown wedge4 = new WedgeDown(_textureManager._textures["wedge4"], tilePos);

                            game._drawables.Add(wedge4);
                            break;

                        // "t", "r", "b" and "l" each build their own type, using the texture of
                        // the same name at the cell's top-left corner.
                        case "t":
                            Top top = new Top(_textureManager._textures["top"], tilePos);

                            game._drawables.Add(top);
                            break;

                        case "r":
                            Right right = new Right(_textureManager._textures["right"], tilePos);

                            game._drawables.Add(right);
                            break;

                        case "b":
                            Bottom bottom = new Bottom(_textureManager._textures["bottom"], tilePos);

                            game._drawables.Add(bottom);
                            break;

                        case "l":
                            Left left = new Left(_textureManager._textures["left"], tilePos);

                            game._drawables.Add(left);
                            break;

                        case "e":
                            Sprite exitBg = new Sprite(_textureManager._textures["exit_bg"], tilePos);
                            // Unlike every other object, this one is inserted at the front of
                            // _drawables, ahead of even the level background added before the
                            // loop.
                            game._drawables.Insert(0, exitBg);

                            // The exit's size is 32 scaled by SpriteScale; for example, a scale of
                            // 1.5 gives 48.
                            LevelExit exit = new LevelExit(_textureManager._animations, tilePos,
                                32 * Game1.SpriteScale);

                            game._drawables.Add(exit);
                            game._updaters.Add(exit);

                            exit._ball = ball;
                            // GameManager holds a single exit, so if several "e" cells exist the
                            // last one in column order is kept.
                            GameManager.Instance._exit = exit;
                            break;

                        // "w", "x", "y" and "z" build the same Worm and differ only in the
                        // animation used for the offset, the last constructor vector and
                        // _moveDirection: w (0,1)/(-1,0), x (-1,0)/(0,1), y (0,-1)/(1,0), z
                        // (1,0)/(0,-1). The offset is CalculatedUnits minus half a frame; for
                        // example, 48 and a 32-wide frame give (32, 0).
                        case "w":
                            {
                                var worm = new Worm(_textureManager._animations, tilePos,
                                    new Vector2(Game1.CalculatedUnits - _textureManager._animations["worm_contract_left"].FrameWidth / 2, 0),
                                    0, new Rectangle(), new Vector2(0, 1));
                                // This method only ever adds to GameManager's enemy count and
                                // never resets it.
                                GameManager.Instance.NrOfEnemies += 1;

                                worm._moveDirection = new Vector2(-1,0);
                                // Worms stay in place, act as triggers without gravity, and all
                                // share the one ball reference.
                                worm.IsStatic = true;
                                worm.Ball = ball;
                                worm.IsTrigger = true;
                                worm.UseGravity = false;

                                game._drawables.Add(worm);
                                game._updaters.Add(worm);
                            }
                            break;

                        case "x":
                            {
                                var worm = new Worm(_textureManager._animations, tilePos,
                                    new Vector2(0, Game1.CalculatedUnits - _textureManager._animations["worm_contract_down_left"].FrameHeight / 2),
                                    0, new Rectangle(), new Vector2(-1, 0));
                                GameManager.Instance.NrOfEnemies += 1;

                                worm._moveDirection = new Vector2( 0, 1 );
                                worm.IsStatic = true;
                                worm.Ball = ball;
                                worm.IsTrigger = true;
                                worm.UseGravity = false;

                                game._drawables.Add(worm);
                                game._updaters.Add(worm);
                            }
                            break;

                        case "y":
                            {
                                var worm = new Worm(_textureManager._animations, tilePos,
                                    new Vector2(Game1.CalculatedUnits - _textureManager._animations["worm_contract_left"].FrameWidth / 2, 0),
                                    0, new Rectangle(), new Vector2(0, -1));
                                GameManager.Instance.NrOfEnemies += 1;

                                worm._moveDirection = new Vector2(1, 0);
                                worm.IsStatic = true;
                                worm.Ball = ball;
                                worm.IsTrigger = true;
                                worm.UseGravity = false;

                                game._drawables.Add(worm);
                                game._updaters.Add(worm);
                            }
                            break;

                        case "z":
                            {
                                var worm = new Worm(_textureManager._animations, tilePos,
                                    new Vector2(0, Game1.CalculatedUnits - _textureManager._animations["worm_contract_up_right"].FrameHeight / 2),
                                    0, new Rectangle(), new Vector2(1, 0));
                                GameManager.Instance.NrOfEnemies += 1;

                                worm._moveDirection = new Vector2(0, -1);
                                worm.IsStatic = true;
                                worm.Ball = ball;
                                worm.IsTrigger = true;
                                worm.UseGravity = false;

                                game._drawables.Add(worm);
                                game._updaters.Add(worm);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the grid and resets the index so that the next LoadNextLevel call starts at
        /// "Level1". LevelOrigin and the loaded scores are left unchanged.
        /// </summary>
        public void Unload()
        {
            _currentLevel = new char[0, 0];
            _currentLevelIndex = 0;

            Game1.Instance.CleanAllLists();
            Physics.Instance.CleanAllLists();
        }
    }
}
