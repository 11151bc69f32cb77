/*
 * Contract for box colliders: trigger and enable flags, a size, and callbacks for collisions and
 * triggers.
 */
using Microsoft.Xna.Framework;



namespace Hamsterminator
{
    interface IBoxCollider
    {
        bool IsTrigger { get; set; }
        bool BoxColliderOn { get; set; }
        Vector2 Bounds { get; set; }

        void OnBoxCollision(Sprite other);
        void OnBoxTrigger(Sprite other);

    }
}
