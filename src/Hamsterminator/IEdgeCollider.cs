/*
 * Contract for line-segment colliders, given by settable start and end points and a trigger flag.
 */
using Microsoft.Xna.Framework;



namespace Hamsterminator
{
    interface IEdgeCollider
    {
        bool IsTrigger { get; set; }

        Vector2 Start
        {
            get;
            set;
        }

        Vector2 End
        {
            get;
            set;
        }
    }
}
