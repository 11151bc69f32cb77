/*
 * Contract for circle colliders: trigger flag, read-only center, settable radius, and collision
 * and trigger callbacks.
 */
using Microsoft.Xna.Framework;


namespace Hamsterminator
{
    interface ICircleCollider
    {
        bool IsTrigger { get; set; }    
        Vector2 Center { get; }
        float Radius { get; set; }

        void OnCollision(Sprite other);
        void OnTrigger(Sprite other);

    }
}
