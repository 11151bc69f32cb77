using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Hamsterminator
{
	internal class Physics
	{
		private static Physics _instance;
		public static Physics Instance
		{
			get { return _instance; }
		}
		private List<IPhysics> _physObjects;
		public List<IPhysics> PhysObjects
		{
			get { return _physObjects; }
		}
		private List<IBoxCollider> _boxColliders;
		public List<IBoxCollider> BoxColliders
		{
			get { return _boxColliders; }
		}
		private List<ICircleCollider> _circleColliders;
		public List<ICircleCollider> CircleColliders
		{
			get { return _circleColliders; }
		}
		private List<IEdgeCollider> _edgeColliders;
		/// <summary>
		/// Scales every substep's time. Ball sets it each frame to 0.25 in slow motion and 1.2
		/// otherwise.
		/// </summary>
		public static float _timeMultiplier = 1f;
		private static int _simulationUpdates = 20;
		private static float _simulationDeltaTime = 1f;

		public Physics ()
		{
			_instance = this;
			_physObjects = new List<IPhysics> ();
			_boxColliders = new List<IBoxCollider> ();
			_circleColliders = new List<ICircleCollider> ();
			_edgeColliders = new List<IEdgeCollider> ();
		}

		/// <summary>
		/// The actual Update method for the Physics engine
		/// Splits the passed delta time into a fixed number of
		/// simulation steps. This method handles all collisions as well
		/// </summary>
		/// <param name="dt">Delta time</param>
		public void NextStep (float dt)
		{
			// The frame time is cut into 20 equal substeps, so a 1/60 s frame gives substeps of
			// 1/1200 s.
			_simulationDeltaTime = dt / _simulationUpdates;
			for (int j = 0; j < _simulationUpdates; j++)
			{
				for (int i = 0; i < _physObjects.Count; i++)
				{
					// Each object's time budget is reset to a full substep before it moves.
					_physObjects [i].SimTimeRemaining = _simulationDeltaTime;
					_physObjects [i].NextStep (_simulationDeltaTime, _timeMultiplier);
				}
				// Objects move first, then overlaps are resolved, edges before circles.
				this.CircleOnEdge ();
				this.CircleOnCircle ();
			}
		}

		/// <summary>
		/// Adds an object implementing IPhysics to the physics engine
		/// </summary>
		/// <param name="o">The IPhysics object.</param>
		public void AddPhysics (IPhysics o)
		{
			_physObjects.Add (o);
		}

		/// <summary>
		/// Adds an object implementing IBoxCollider to the physics engine
		/// </summary>
		/// <param name="o">The IBoxCollider object.</param>
		public void AddBox (IBoxCollider o)
		{
			_boxColliders.Add (o);
		}

		/// <summary>
		/// Adds an object implementing ICircleCollider to the physics engine
		/// </summary>
		/// <param name="o">The ICircleCollider object.</param>
		public void AddCircle (ICircleCollider o)
		{
			_circleColliders.Add (o);
		}

		/// <summary>
		/// Adds an object implementing IEdgeCollider to the physics engine
		/// </summary>
		/// <param name="o">The IEdgeCollider object.</param>
		public void AddEdge (IEdgeCollider o)
		{
			_edgeColliders.Add (o);
		}

		/// <summary>
		/// Removes an object implementing IPhysics from the physics engine.
		/// </summary>
		/// <param name="o">The IPhysics object.</param>
		public void RemoveObject (IPhysics o)
		{
			_physObjects.Remove (o);
		}
		/// <summary>
		/// Cleans all physic, collider objects and other lists
		/// </summary>
		public void CleanAllLists ()
		{
			_physObjects = new List<IPhysics> ();
			_boxColliders = new List<IBoxCollider> ();
			_circleColliders = new List<ICircleCollider> ();
			_edgeColliders = new List<IEdgeCollider> ();
		}

		/// <summary>
		/// Handles collisions between all circcle colliders
		/// </summary>
		private void CircleOnCircle ()
		{
			for (int i = 0; i < _circleColliders.Count; i++)
			{
				ICircleCollider c1 = _circleColliders [i];
				for (int j = i + 1; j < _circleColliders.Count; j++)
				{
					ICircleCollider c2 = _circleColliders [j];
					if (CircleIntersects (c1, c2))
					{
						if (!c1.IsTrigger && !c2.IsTrigger)
							DynamicCircleToCircleCollision (c1 as Sprite, c2 as Sprite);
						else
						{
							c1.OnTrigger (c2 as Sprite);
							c2.OnTrigger (c1 as Sprite);
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles collisions between all cicrcle colliders and
		/// all edge colliders
		/// </summary>
		private void CircleOnEdge ()
		{
			foreach (ICircleCollider circle in _circleColliders)
			{
				// Only Ball instances are tested against edges; other circles pass through them.
				if (circle is Ball)
				{
					foreach (IEdgeCollider edge in _edgeColliders)
					{
						CircleOnEdge (circle, edge);
					}
				}
			}
		}
		/// <summary>
		/// Checks for intersection between two Circle Colliders
		/// </summary>
		/// <returns><c>true</c>, if intersects was circled, 
		/// <c>false</c> otherwise.</returns>
		/// <param name="c1">C1.</param>
		/// <param name="c2">C2.</param>
		private bool CircleIntersects (ICircleCollider c1, ICircleCollider c2)
		{
			// Both circles use Position + Center. Touching circles, where the distance equals the
			// radius sum, count as a hit.
			if ((((Sprite)c2).Position + c2.Center - (((Sprite)c1).Position + c1.Center)).Length () <= c1.Radius + c2.Radius)
				return true;
			else
				return false;
		}
		/// <summary>
		/// Handles a collision between two circles
		/// Both objects must implement the ICircleCollider
		/// interface
		/// </summary>
		private void DynamicCircleToCircleCollision (Sprite c1, Sprite c2)
		{
			IPhysics o1 = c1 as IPhysics;
			IPhysics o2 = c2 as IPhysics;
			ICircleCollider circle1 = c1 as ICircleCollider;
			ICircleCollider circle2 = c2 as ICircleCollider;
			o1.OldPosition = c1.Position;
			o2.OldPosition = c2.Position;
			float distance = Vector2.Distance (c1.Position, c2.Position);
			// Negative while overlapping, and half the overlap, so each circle is pushed out by
			// half.
			float correction = 0.5f * (distance - circle1.Radius - circle2.Radius);
			Vector2 n = Vector2.Normalize (c2.Position - c1.Position);
			Vector2 t = new Vector2 (-n.Y, n.X);
			float vel1tan = Vector2.Dot (o1.Velocity, t);
			float vel2tan = Vector2.Dot (o2.Velocity, t);
			float vel1norm = Vector2.Dot (o1.Velocity, n);
			float vel2norm = Vector2.Dot (o2.Velocity, n);
			// One-dimensional elastic collision along the normal, with tangential speeds kept.
			// Equal masses simply swap normal speeds, so 5 and -3 become -3 and 5.
			float vel1normfinal = (vel1norm * (o1.Mass - o2.Mass) + 2f * o2.Mass * vel2norm) / (o1.Mass + o2.Mass);
			float vel2normfinal = (vel2norm * (o2.Mass - o1.Mass) + 2f * o1.Mass * vel1norm) / (o1.Mass + o2.Mass);
			// Because correction is negative, this points from c1 toward c2. Subtracting it from
			// c1 and adding it to c2 pushes them apart.
			Vector2 movement = correction * Vector2.Normalize (c1.Position - c2.Position);

			//If one of the objects is static
			// undo its position correction so it stays in place
			c1.Position -= movement;
			c2.Position += movement;
			if (!o1.IsStatic)
				o1.Velocity = t * vel1tan + n * vel1normfinal;
			else if (o1.IsStatic)
				c1.Position += movement;

			if (!o2.IsStatic)
				o2.Velocity = t * vel2tan + n * vel2normfinal;
			else if (o2.IsStatic)
				c2.Position -= movement;


			// Both callbacks run after positions and velocities are settled.
			circle1.OnCollision (c2);
			circle2.OnCollision (c1);
			//Work out correct simulation remaining
			float vel1 = o1.Velocity.Length ();
			float timeTaken1 = Vector2.Distance (o1.OldPosition, c1.Position) / vel1;
			o1.SimTimeRemaining -= timeTaken1;

			float vel2 = o2.Velocity.Length ();
			float timeTaken2 = Vector2.Distance (o2.OldPosition, c2.Position) / vel2;
			o2.SimTimeRemaining -= timeTaken2;
		}

		/// <summary>
		/// Collision test between all <para c>ICircleCollider</para> and
		/// <para e>IEdgeCollider</para> objects
		/// </summary>
		/// <returns><c>true</c>, if circle on Edge was hit, <c>false</c> otherwise.</returns>
		/// <param name="c">The <para c>ICircleCollider</para></param>
		/// <param name="e">The <para e>IEdgeCollider</para>.</param>
		private bool CircleOnEdge (ICircleCollider c, IEdgeCollider e)
		{
			Vector2 v = e.End - e.Start;
			Vector2 w = e.Start - ((Sprite)c).Position;
			// This reduces to -dot(w, v) / |v|², the fraction along the edge of the point nearest
			// the circle's centre, then clamped to the segment ends.
			float t = -(Vector2.Dot (w, v) / (w.Length () * v.Length ())) * w.Length () / v.Length ();
			if (t < 0f) t = 0f;
			else if (t > 1f)	t = 1f;
			Vector2 closestPoint = e.Start + v * t;
			float d = Vector2.Distance (((Sprite)c).Position, closestPoint);

			if (d < c.Radius)
			{
				Sprite cs = c as Sprite;
				IPhysics p = cs as IPhysics;
				Vector2 normal = Vector2.Normalize (closestPoint - cs.Position);
				Vector2 tang = new Vector2 (-normal.Y, normal.X);
				float tangVel = Vector2.Dot (p.Velocity, tang);
				// Moves the circle out along the normal by exactly the overlap, so it ends up
				// touching the edge.
				cs.Position -= normal * (c.Radius - d);
				float normVel = Vector2.Dot (p.Velocity, normal);
				// The masses cancel to -normVel, so the normal speed is fully reversed.
				// Ball.OnCollision then damps any upward result.
				float normVelFinal = 2 * p.Mass * -normVel / (p.Mass + p.Mass);
				p.Velocity = tang * tangVel + normal * normVelFinal;
				c.OnCollision (e as Sprite);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles a box collider collison with circle collider
		/// </summary>
		private void BoxOnCircle ()
		{
			foreach (ICircleCollider circle in _circleColliders)
			{
				foreach (IBoxCollider box in _boxColliders)
				{
					Vector2 closestPoint;
					if (box.BoxColliderOn && CircleInBox (circle, box, out closestPoint))
					{
						circle.OnCollision (box as Sprite);
					}
				}
			}
		}
		/// <summary>
		/// Tests for Circle intersection with a Box
		/// </summary>
		/// <returns><c>true</c>, if in box was circled, <c>false</c> otherwise.</returns>
		/// <param name="c">The Circle</param>
		/// <param name="b">The Box</param>
		/// <param name="closestPoint">the closest point between the two objects</param>
		private bool CircleInBox (ICircleCollider circle, IBoxCollider box, out Vector2 closestPoint)
		{
			Vector2 c = ((Sprite)circle).Position;
			Vector2 b = ((Sprite)box).Position;
			float r = circle.Radius;
			closestPoint = c;
			// Clamps the centre into the box, from Position to Position + Bounds, to find the
			// nearest point. A centre inside the box gives distance 0.
			if (c.X < b.X)
				closestPoint.X = b.X;
			else if (c.X > b.X + box.Bounds.X)
				closestPoint.X = b.X + box.Bounds.X;
			if (c.Y < b.Y)
				closestPoint.Y = b.Y;
			else if (c.Y > b.Y + box.Bounds.Y)
				closestPoint.Y = b.Y + box.Bounds.Y;
			if ((closestPoint - c).Length () <= r)
				return true;
			else
				return false;
		}
	}
}
