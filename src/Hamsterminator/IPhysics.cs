/*
 * Contract for simulated bodies: enable, static and gravity flags, velocity, acceleration, mass,
 * leftover simulation time and previous position, advanced by NextStep.
 */
using Microsoft.Xna.Framework;

namespace Hamsterminator
{
    interface IPhysics
    {
        bool PhysicsOn { get; set; }
        bool IsStatic { get; set; }
        bool IsColliding { get; set; }
        Vector2 Velocity { get; set; }
        bool UseGravity { get; set; }
        Vector2 Acceleration { get; set; }
        float Mass { get; set; }

        float SimTimeRemaining { get; set; }

        Vector2 OldPosition { get; set; }

        void NextStep(float dt, float timeMultiplier);
    }
}
