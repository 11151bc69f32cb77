/*
 * Score panel made of three TextElements: a rounded total, an added-score tab that slides out
 * beneath it, and a combo badge that rides on the tab. Sliding is done by easing positions toward
 * targets in Update. OpenAddedScore and CloseAddedScore switch the tab's target between its
 * visible and hidden positions, and UpdateCombo sets how far the badge slides right relative to
 * the tab. The Position setter recomputes all anchors and snaps the tab back to hidden. UIManager
 * drives all of these calls.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Hamsterminator
{
    internal class ScoreUI
    {
        public bool IsActive { get; set; } = false;

        public TextElement RoundedScore { get; set; }

        public TextElement AddedScore { get; set; }

        public TextElement Combo { get; set; }

        public List<Sprite> _sprites = new List<Sprite>();

        Vector2 _position = Vector2.Zero;

        TextureManager _textureManager;

        /// <summary>
        /// The visible position is under RoundedScore, horizontally centred and overlapping its
        /// bottom by 14 px; the hidden position is one tab height higher.
        /// </summary>
        Vector2 _addedScoreHiddenPosition;

        Vector2 _addedScoreVisiblePosition;

        Vector2 _addedScoreTarget;

        /// <summary>
        /// The combo badge's offset from the tab: the current value eases toward the target value.
        /// </summary>
        Vector2 _comboTargetOffset;

        Vector2 _comboPositionOffset;

        public Vector2 Position
        {
            get { return _position; }

            set
            {
                _position = value;
                RoundedScore.Position = _position;

                // Example: RoundedScore at (800, 0) with size 320x100 and a 200x60 tab gives
                // visible (860, 86) and hidden (860, 26).
                _addedScoreVisiblePosition = RoundedScore.Position +
                    new Vector2(RoundedScore.Width / 2 - _textureManager._textures["score_added_bg"].Width / 2,
                    RoundedScore.Height - 14);

                _addedScoreHiddenPosition = _addedScoreVisiblePosition -
                    new Vector2(0, _textureManager._textures["score_added_bg"].Height);

                // Moving the panel resets the target and position to hidden, so a tab that was
                // open is closed.
                _addedScoreTarget = _addedScoreHiddenPosition;

                AddedScore.Position = _addedScoreHiddenPosition;

                // Update overwrites this on its next call, using AddedScore.Position plus
                // _comboPositionOffset.
                Combo.Position = AddedScore.Position + new Vector2(AddedScore.Width - 15, 0);
            }
        }

        public ScoreUI(Vector2 position)
        {
            _position = position;

            _textureManager = TextureManager.Instance;

            RoundedScore = new TextElement(_textureManager._textures["score_bg"],
                _position, _textureManager._alataRegular,
                _textureManager._textures["score_bg"].Width, _textureManager._textures["score_bg"].Height,
                TextElement.TextAlignment.Center);

            RoundedScore.Text = "42069";
            RoundedScore.PenColour = new Color(33, 33, 33);
            RoundedScore.TextureScale = 1;
            RoundedScore.TextScale = 0.6f;
            RoundedScore.TextOffset = new Vector2(0, 10);
            RoundedScore.LayerDepth = 0;

            // This is the same offset the Position setter computes; the two must stay in step.
            var _addedScoreOffset = new Vector2(RoundedScore.Width / 2 - _textureManager._textures["score_added_bg"].Width / 2,
                    RoundedScore.Height - 14);

            _addedScoreVisiblePosition = RoundedScore.Position + _addedScoreOffset;

            _addedScoreHiddenPosition = _addedScoreVisiblePosition -
                new Vector2(0, _textureManager._textures["score_added_bg"].Height);

            _addedScoreTarget = _addedScoreHiddenPosition;

            AddedScore = new TextElement(_textureManager._textures["score_added_bg"],
                _addedScoreHiddenPosition, _textureManager._juraLight,
                _textureManager._textures["score_added_bg"].Width, _textureManager._textures["score_added_bg"].Height,
                TextElement.TextAlignment.Center);

            AddedScore.Text = "3600";
            AddedScore.TextureScale = 1;
            AddedScore.TextScale = 1f;
            AddedScore.TextOffset = new Vector2(0, 5);
            AddedScore.LayerDepth = 0.5f;


            // The variable is reused here for the combo badge's starting offset: the tab's width
            // minus 15.
            _addedScoreOffset = new Vector2(AddedScore.Width - 15, 0);

            _comboTargetOffset = Vector2.Zero;
            _comboPositionOffset = Vector2.Zero;

            Combo = new TextElement(_textureManager._textures["score_combo_bg"],
                AddedScore.Position + _addedScoreOffset, _textureManager._luckiestGuy,
                _textureManager._textures["score_combo_bg"].Width, _textureManager._textures["score_combo_bg"].Height,
                TextElement.TextAlignment.Center);

            Combo.Text = "x4.5"; 
            Combo.PenColour = new Color(212, 203, 0);
            Combo.TextureScale = 1;
            Combo.TextScale = 0.25f;
            Combo.TextOffset = new Vector2(0, 0);
            Combo.LayerDepth = 0.5f;


            // Drawn in the order combo, tab, total.
            _sprites.Add(Combo);
            _sprites.Add(AddedScore);
            _sprites.Add(RoundedScore);

            IsActive = false;
        }

        public void Update(float dt)
        {
            foreach (var sprite in _sprites)
            {
                sprite.Update(dt);
            }

            // Closes 30% of the gap per call and stops once it is within 0.5 px, so the tab can
            // rest up to half a pixel from its target.
            if (Vector2.Distance(AddedScore.Position, _addedScoreTarget) >= 0.5f)
            {
                AddedScore.Position = Vector2.Lerp(AddedScore.Position, _addedScoreTarget, 0.3f);
            }

            // The badge is placed using last frame's offset before that offset is eased, so it
            // trails by one call.
            Combo.Position = AddedScore.Position + _comboPositionOffset;

            if(Vector2.Distance(_comboPositionOffset, _comboTargetOffset) >= 0.5f)
            {
                _comboPositionOffset = Vector2.Lerp(_comboPositionOffset, _comboTargetOffset, 0.3f);
            }
        }

        public void Draw(SpriteBatch spriteBatch, float dt)
        {
            foreach (var sprite in _sprites)
            {
                sprite.Draw(spriteBatch, dt, 1);
            }
        }

        public void OpenAddedScore()
        {
            _addedScoreTarget = _addedScoreVisiblePosition;
        }

        /// <summary>
        /// The badge offset is zeroed immediately, so the badge snaps onto the tab's origin while
        /// the tab slides up.
        /// </summary>
        public void CloseAddedScore()
        {
            _addedScoreTarget = _addedScoreHiddenPosition;
            _comboPositionOffset = Vector2.Zero;
        }

        /// <summary>
        /// A value below 1 lets the badge ease back onto the tab. Any value of 1 or more restarts
        /// the slide from zero toward Width - 15; for example, a 200-wide tab gives a target of
        /// (185, 0).
        /// </summary>
        public void UpdateCombo(float value)
        {
            if(value < 1f)
            {
                _comboTargetOffset = Vector2.Zero;
                return;
            }

            _comboPositionOffset = Vector2.Zero;

            _comboTargetOffset = new Vector2(AddedScore.Width - 15, 0);
        }
    }
}
