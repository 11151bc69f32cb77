/*
 * Describes a sprite-sheet animation: one texture holds FrameCount frames side by side, frame size
 * is derived from it, and callers set and read the playback state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hamsterminator
{
    public class Animation
    {
        public int FrameHeight
        {
            get { return Texture.Height; }
        }

        public int FrameWidth
        {
            // Frames span the texture width, so a 256-pixel texture with 4 frames gives 64-pixel
            // frames; integer division drops any remainder.
            get { return Texture.Width / FrameCount; }
        }

        public int CurrentFrame { get; set; }

        public int FrameCount { get; private set; }

        public float FrameSpeed { get; set; }

        public bool IsLooping { get; set; }

        public bool IsPlaying { get; set; }

        public Texture2D Texture { get; private set; }

        public Animation(Texture2D texture, int frameCount)
        {
            IsPlaying = false;

            Texture = texture;
            FrameCount = frameCount;
            FrameSpeed = 0.2f;
        }

        /// <summary>
        /// The copy shares the same Texture object and starts stopped with CurrentFrame at zero.
        /// </summary>
        public Animation(Animation a)
        {
            Texture = a.Texture;
            FrameCount = a.FrameCount;
            FrameSpeed = a.FrameSpeed;
            IsLooping = a.IsLooping;

            IsPlaying = false;
        }
    }
}
