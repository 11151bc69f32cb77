/*
 * A movable line segment from Start to End that implements IEdgeCollider. It carries an IsTrigger
 * flag, and its OnEdgeCollision has an empty body.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hamsterminator
{
    public class Edge : IEdgeCollider
    {
        private Vector2 _start;
        private Vector2 _end;

        public Vector2 Start
        {
            get { return _start; }
            set { _start = value; }
        }

        public Vector2 End
        {
            get { return _end; }
            set { _end = value; }
        }

        public bool IsTrigger { get; set; }

        public Edge(Vector2 start, Vector2 end)
        {
            _start = start;
            _end = end;
        }

        public void OnEdgeCollision(Sprite other)
        {

        }
    }
}
