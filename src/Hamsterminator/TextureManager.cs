/*
 * Loads and holds all textures, sprite-sheet animations and fonts, addressed by short string keys
 * that other classes such as MainMenu look up. The constructor registers the instance as the
 * static Instance, and the last one constructed wins. LoadContent needs Game1.Instance and its
 * ContentManager to be ready, and must run before anything reads the dictionaries. It first loads
 * plain textures, then creates one Animation per key, then adjusts the animation settings, and
 * finally loads fonts. Dictionary.Add throws ArgumentException on a repeated key, so calling
 * LoadContent twice on the same instance fails.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace Hamsterminator
{
    public class TextureManager
    {
        private static TextureManager _instance;
        /// <summary>
        /// Returns null until a TextureManager has been constructed.
        /// </summary>
        public static TextureManager Instance { get { return _instance; } }

        private Game1 _game;

        /// <summary>
        /// Public and keyed by short names. A missing key in a lookup throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();
        /// <summary>
        /// One Animation instance per key. Because the frame position lives on the Animation, every
        /// holder of the same entry shares it.
        /// </summary>
        public Dictionary<string, Animation> _animations = new Dictionary<string, Animation>();

        public SpriteFont _alataRegular;
        public SpriteFont _juraLight;
        public SpriteFont _luckiestGuy;

        public TextureManager()
        {
            _instance = this;
        }

        public void LoadContent()
        {
            _game = Game1.Instance;
            // Asset names are relative to the content root and omit file extensions. An asset that
            // cannot be found makes the Load call throw, so no partial set is reported.
            ContentManager content = _game.Content;

            // level
            _textures.Add("level_bg", content.Load<Texture2D>("Sprites/level_bg"));
            // The key differs from the asset name, and callers use the key.
            _textures.Add("ball", content.Load<Texture2D>("Sprites/hamsterball085"));

            _textures.Add("box", content.Load<Texture2D>("Sprites/LevelTiles/box"));
            _textures.Add("wedge1", content.Load<Texture2D>("Sprites/LevelTiles/wedge1"));
            _textures.Add("wedge2", content.Load<Texture2D>("Sprites/LevelTiles/wedge2"));
            _textures.Add("wedge3", content.Load<Texture2D>("Sprites/LevelTiles/wedge3"));
            _textures.Add("wedge4", content.Load<Texture2D>("Sprites/LevelTiles/wedge4"));
            _textures.Add("top", content.Load<Texture2D>("Sprites/LevelTiles/top"));
            _textures.Add("bottom", content.Load<Texture2D>("Sprites/LevelTiles/bottom"));
            _textures.Add("left", content.Load<Texture2D>("Sprites/LevelTiles/left"));
            _textures.Add("right", content.Load<Texture2D>("Sprites/LevelTiles/right"));

            _textures.Add("exit_bg", content.Load<Texture2D>("Sprites/levelExit_bg"));

            _textures.Add("button_mid", content.Load<Texture2D>("UIElements/button_mid"));
            _textures.Add("pause_midline", content.Load<Texture2D>("UIElements/pause_midline"));
            _textures.Add("pause_selector", content.Load<Texture2D>("UIElements/pause_selector"));
            _textures.Add("pause_highscore", content.Load<Texture2D>("UIElements/pause_highscore"));
            _textures.Add("score_bg", content.Load<Texture2D>("UIElements/score_bg"));
            _textures.Add("score_added_bg", content.Load<Texture2D>("UIElements/score_added_bg"));
            _textures.Add("score_combo_bg", content.Load<Texture2D>("UIElements/score_combo_bg"));
            _textures.Add("controls_bg", content.Load<Texture2D>("UIElements/controls_bg"));
            _textures.Add("new_highscore_bg", content.Load<Texture2D>("UIElements/new_highscore_bg"));
            _textures.Add("new_highscore_button", content.Load<Texture2D>("UIElements/new_highscore_button"));
            _textures.Add("new_highscore_input", content.Load<Texture2D>("UIElements/new_highscore_input"));

            // menu
            _textures.Add("menu_button_bg", content.Load<Texture2D>("UIElements/menu_button_bg"));
            _textures.Add("menu_tip", content.Load<Texture2D>("UIElements/menu_tip"));
            _textures.Add("menu_selector", content.Load<Texture2D>("UIElements/menu_selector"));
            _textures.Add("menu_image", content.Load<Texture2D>("UIElements/menu_image"));
            _textures.Add("logo", content.Load<Texture2D>("UIElements/logo"));

            // animations
            _animations.Add("levelExit_closed", new Animation(content.Load<Texture2D>("Sprites/levelExit_closed"), 1));
            _animations.Add("levelExit_open", new Animation(content.Load<Texture2D>("Sprites/levelExit_open"), 5));
            _animations.Add("levelExit_close", new Animation(content.Load<Texture2D>("Sprites/levelExit_close"), 5));
            _animations.Add("worm_contract_left", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_contract_left"), 4));
            _animations.Add("worm_expand_left", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_expand_left"), 4));
            _animations.Add("worm_contract_right", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_contract_right"), 4));
            _animations.Add("worm_expand_right", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_expand_right"), 4));
            _animations.Add("worm_contract_left_top", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_contract_left_top"), 4));
            _animations.Add("worm_expand_left_top", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_expand_left_top"), 4));
            _animations.Add("worm_contract_right_top", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_contract_right_top"), 4));
            _animations.Add("worm_expand_right_top", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_expand_right_top"), 4));
            _animations.Add("worm_contract_up_left", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_contract_up_left"), 4));
            _animations.Add("worm_expand_up_left", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_expand_up_left"), 4));
            _animations.Add("worm_contract_up_right", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_contract_up_right"), 4));
            _animations.Add("worm_expand_up_right", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_expand_up_right"), 4));
            _animations.Add("worm_contract_down_left", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_contract_down_left"), 4));
            _animations.Add("worm_expand_down_left", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_expand_down_left"), 4));
            _animations.Add("worm_contract_down_right", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_contract_down_right"), 4));
            _animations.Add("worm_expand_down_right", new Animation(content.Load<Texture2D>("Sprites/Worm/worm_expand_down_right"), 4));

            // settings
            _animations["levelExit_open"].IsLooping = false;
            // AnimationManager advances at most one frame per Update. With dt 1/60 the timer
            // passes 0.01 every update, so any smaller value would play no faster.
            _animations["levelExit_open"].FrameSpeed = 0.01f;
            _animations["levelExit_closed"].IsLooping = false;
            // With dt 0.016, the timer passes 0.1 on the 7th update (0.112), so each frame shows
            // for about seven updates.
            _animations["levelExit_close"].FrameSpeed = 0.1f;
            _animations["levelExit_close"].IsLooping = false;
            // The worm animations all play once and then hold their last frame, because
            // AnimationManager stops non-looping animations there.
            _animations["worm_contract_left"].IsLooping = false;
            _animations["worm_expand_left"].IsLooping = false;
            _animations["worm_contract_right"].IsLooping = false;
            _animations["worm_expand_right"].IsLooping = false;
            _animations["worm_contract_left_top"].IsLooping = false;
            _animations["worm_expand_left_top"].IsLooping = false;
            _animations["worm_contract_right_top"].IsLooping = false;
            _animations["worm_expand_right_top"].IsLooping = false;
            _animations["worm_contract_up_left"].IsLooping = false;
            _animations["worm_expand_up_left"].IsLooping = false;
            _animations["worm_contract_up_right"].IsLooping = false;
            _animations["worm_expand_up_right"].IsLooping = false;
            _animations["worm_contract_down_left"].IsLooping = false;
            _animations["worm_expand_down_left"].IsLooping = false;
            _animations["worm_contract_down_right"].IsLooping = false;
            _animations["worm_expand_down_right"].IsLooping = false;

            // fonts
            _alataRegular = content.Load<SpriteFont>("Fonts/alata_regular");
            _juraLight = content.Load<SpriteFont>("Fonts/jura_light");
            _luckiestGuy = content.Load<SpriteFont>("Fonts/luckiest_guy");
        }
    }
}
