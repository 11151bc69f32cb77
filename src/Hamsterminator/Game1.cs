using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace Hamsterminator
{
	/// <summary>
	/// This is the main type for your game.
	/// </summary>
	public class Game1 : Game
	{
		private static Game1 _instance;
		public static Game1 Instance
		{
			get { return _instance; }
		}
		private GraphicsDeviceManager _graphics;
		private SpriteBatch _spriteBatch;
		/// <summary>
		/// Read only when CalculatedUnits is computed in Initialize, so changing it later leaves
		/// CalculatedUnits as it was.
		/// </summary>
		public static float SpriteScale = 1f;
		public static float GameUnits = 64f;
		private Physics _phys;
		/// <summary>
		/// Drawn in list order, so later sprites appear over earlier ones.
		/// </summary>
		public List<Sprite> _drawables = new List<Sprite> ();
		public List<Sprite> _updaters = new List<Sprite> ();
		private Color _backgroundColour = Color.Black;
		public static float CalculatedUnits;
		public static float _dt = 0f;
		private LevelManager _levelManager;
		private UIManager _uiManager;
		private GameManager _gameManager;
		ButtonState _previousButtonStateBack;
		bool _previousKeyDownStateEsc;
		private TextureManager _textureManager;
		public Game1 ()
		{
			_instance = this;

			_graphics = new GraphicsDeviceManager (this);
            this._graphics.PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
            this._graphics.PreferredBackBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
            this._graphics.IsFullScreen = true;
            Content.RootDirectory = "Content";
		}

		/// <summary>
		/// Allows the game to perform any initialization it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		protected override void Initialize ()
		{
			// base.Initialize runs LoadContent, so the texture manager, physics and
			// CalculatedUnits must be set up before it.
			_textureManager = new TextureManager ();
			// Create physics engine instance
			_phys = new Physics ();
			IsMouseVisible = true;
			CalculatedUnits = Game1.GameUnits * SpriteScale; // Game uses units of 64x64px, so we scale any "GameUnit" by multiplying
                                                             // by CalculatedUnits
			base.Initialize ();

		}

		/// <summary>
		/// LoadContent will be called once per game and is the place to load
		/// all of your content.
		/// </summary>
		protected override void LoadContent ()
		{
			// Create a new SpriteBatch, which can be used to draw textures.
			_spriteBatch = new SpriteBatch (GraphicsDevice);
			_textureManager.LoadContent ();
			_levelManager = new LevelManager ();
            _uiManager = new UIManager();
			_gameManager = new GameManager();

			_gameManager.GoToMainMenu ();
		}

		/// <summary>
		/// UnloadContent will be called once per game and is the place to unload
		/// game-specific content.
		/// </summary>
		protected override void UnloadContent ()
		{
		}
		public void CleanAllLists ()
		{
			// New lists instead of Clear, so a foreach in Update still walking the old list
			// finishes without a modified-collection exception.
			_drawables = new List<Sprite> ();
			_updaters = new List<Sprite> ();
		}
		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Update (GameTime gameTime)
		{
			// Toggle the pause menu
			bool pauseShown = false;
			// Acts only on the frame Back or Escape goes from up to down. Pausing is refused on
			// the main menu, which is level index 0.
			if ((GamePad.GetState (PlayerIndex.One).Buttons.Back == ButtonState.Pressed && _previousButtonStateBack == ButtonState.Released) ||
				Keyboard.GetState ().IsKeyDown (Keys.Escape) && !_previousKeyDownStateEsc)
			{
				if (_gameManager.IsActive && LevelManager.Instance.CurrentLevelIndex != 0)
				{
					_uiManager.ShowPauseMenu ();
					_gameManager.TogglePause ();
					pauseShown = true;
				}
			}
			// pauseShown stops the same press that just paused from falling through to this branch
			// and unpausing at once.
			if (!pauseShown && ((GamePad.GetState (PlayerIndex.One).Buttons.Back == ButtonState.Pressed && _previousButtonStateBack == ButtonState.Released) ||
				Keyboard.GetState ().IsKeyDown (Keys.Escape) && !_previousKeyDownStateEsc))
			{
				if (!_gameManager.IsActive)
				{
					_uiManager.HidePauseMenu ();
					_gameManager.TogglePause ();
				}
			}
			// While paused, neither physics nor sprite updates run, so the world freezes. The UI
			// below still updates so the menu buttons work.
			if (_gameManager.IsActive)
			{
				var dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
				_dt = dt;
                _gameManager.SecondsSinceStart += dt;
				// Physics steps before sprite Update, so the multiplier Ball sets this frame takes
				// effect on the next frame.
				_phys.NextStep (dt);
				foreach (Sprite s in _updaters)
				{
					s.Update (dt);
				}
			}
			_uiManager.Update ((float)gameTime.ElapsedGameTime.TotalSeconds);
			_previousButtonStateBack = GamePad.GetState (PlayerIndex.One).Buttons.Back;
			_previousKeyDownStateEsc = Keyboard.GetState ().IsKeyDown (Keys.Escape);
			base.Update (gameTime);
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Draw (GameTime gameTime)
		{

			GraphicsDevice.Clear (_backgroundColour);

			//Do not scale delta time since its used to draw
			var dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
			_spriteBatch.Begin (transformMatrix: null); //Begin SpriteBatch without a transform matrix
			foreach (Sprite s in _drawables)
			{
				s.Draw (_spriteBatch, dt, SpriteScale);
			}
			_uiManager.Draw (_spriteBatch, (float)gameTime.ElapsedGameTime.TotalSeconds);
			_spriteBatch.End ();
			base.Draw (gameTime);
		}
	}
}
