/*
 * Controls the ball: a sprite the physics engine moves and collides as a circle, while its own
 * Update reads the mouse. Holding the left button turns on slow motion by writing
 * Physics._timeMultiplier, releasing it launches the ball toward the cursor, and holding the right
 * button brakes. Physics.NextStep sets SimTimeRemaining and then calls NextStep once per sub-step,
 * which integrates gravity, drag and movement. Once LerpTo is called, NextStep instead glides the
 * ball toward a target and shrinks it, but only when the gravity branch is skipped.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Hamsterminator
{
	internal class Ball : Sprite, IPhysics, ICircleCollider
	{
		public bool PhysicsOn {
			get { return _physEnabled; }
			set { _physEnabled = value; }
		}
		public bool IsStatic {
			get { return _isStatic; }
			set { _isStatic = value; }
		}
		public Vector2 Velocity {
			get { return _velocity; }
			set { _velocity = value; }
		}
		public bool UseGravity {
			get { return _useGravity; }
			set { _useGravity = value; }
		}
		#region Physics variables
		private bool _physEnabled = true;
		public Vector2 Acceleration {
			get { return _acceleration; }
			set { _acceleration = value; }
		}
		private float _mass = 10f;
		public float Mass {
			get { return _mass; }
			// Negative values are replaced by 1; zero is accepted.
			set { _mass = value >= 0 ? value : 1f; }
		}
		/// <summary>
		/// Length of the current sub-step: Physics.NextStep resets it before each NextStep call,
		/// and circle collisions subtract the time they used.
		/// </summary>
		private float _simTimeRemaining = 1f;
		public float SimTimeRemaining {
			get { return _simTimeRemaining; }
			set { _simTimeRemaining = value; }
		}
		private Vector2 _oldPosition;
		public Vector2 OldPosition {
			get { return _oldPosition; }
			set { _oldPosition = value; }
		}
		#endregion
		#region Ball
		public int _id;
		public float _ballPower = 950f;
		/// <summary>
		/// Physics time multiplier written while slow motion runs; _timeDefaultValue is written the
		/// rest of the time.
		/// </summary>
		public float _timeMultiplier = 0.25f;
		public float _bounciness = 0.75f;
		private float _drag = 0.5f;
		public float _brakePower = 650f;
		private bool _isColliding;
		public bool IsColliding { get { return _isColliding; } set { _isColliding = value; } }
		public bool IsTrigger{ get; set; }
		public float Radius{ get; set; }
		public Vector2 Center{ get; set; }

		private bool _isStatic;

		private Vector2 _velocity;

		private bool _useGravity;

		private Vector2 _acceleration;

		private ButtonState _prevButtonState;

		private float _slowMotionDuration = 1.2f;
		private float _timeDefaultValue = 1.2f;
		bool _slowMotionActive;
		float _slowMotionTimer = 0f;
		bool _lerpTo;
		Vector2 _lerpTarget;
		float _lerpRatio;
		float _curSize;
		public Ball (int id, Texture2D texture, Vector2 position, bool useGravity, Vector2 center, float radius)
			: base (texture, position)
		{
			_id = id;
			_useGravity = useGravity;
			_velocity = new Vector2 (0f, 0f);
			// Gravity in pixels per second squared, pointing down (positive Y): if CalculatedUnits
			// is 64, this is about 627.6.
			_acceleration = new Vector2 (0f, 9.807f * Game1.CalculatedUnits);
			Radius = radius * Game1.SpriteScale;
			Center = center * Game1.SpriteScale;
			_mass *= Game1.CalculatedUnits;
			_ballPower *= Game1.SpriteScale;
			_curSize = Game1.SpriteScale;
		}
		#endregion
		/// <summary>
		/// Runs once per frame with unscaled dt. Only the ball with id 0 reads input.
		/// </summary>
		public override void Update (float dt)
		{
			// Only one ball in our game so this works
			if (_id == 0)
			{
				#region Update time
				// Update Time
				if (_slowMotionActive && _slowMotionTimer < _slowMotionDuration)
				{
					// The timer counts unscaled frame time, so slow motion ends after
					// _slowMotionDuration seconds even though the simulation runs slower.
					_slowMotionTimer += dt;
					Physics._timeMultiplier = _timeMultiplier;
				} else
				{
					_slowMotionTimer = 0f;
					_slowMotionActive = false;
					Physics._timeMultiplier = _timeDefaultValue;
				}
				#endregion
				MouseState _mouseState = Mouse.GetState ();
				// Button is released
				if (_prevButtonState != ButtonState.Released && _mouseState.LeftButton == ButtonState.Released)
				{
					_slowMotionActive = false;
					// Direction from the ball's centre to the cursor. ShootTowards replaces the
					// velocity rather than adding to it.
					Vector2 _shootDir = new Vector2 (_mouseState.X, _mouseState.Y) - Position;
					_shootDir.Normalize ();
					ShootTowards (_shootDir, _ballPower);
				}
				// Button is pressed
				else if (_prevButtonState != ButtonState.Pressed && _mouseState.LeftButton == ButtonState.Pressed)
				{
					_slowMotionActive = true;
				}
				// Brake feature
				if (_mouseState.RightButton == ButtonState.Pressed)
				{
					// Negative Y means moving up, so braking only slows a rise. At 60 fps each
					// frame removes 650/60 ≈ 10.8 from the speed.
					if (Velocity.Y < 0f)
						Velocity = new Vector2 (Velocity.X, Velocity.Y + _brakePower * dt);
					if (Velocity.X > 0.1f)
						Velocity = new Vector2 (Velocity.X - _brakePower * dt, Velocity.Y);
					else if (Velocity.X < -0.1f)
						Velocity = new Vector2 (Velocity.X + _brakePower * dt, Velocity.Y);
					else
						Velocity = new Vector2 (0f, Velocity.Y);
				}
				// Stored after the checks so the next frame can detect the press and release
				// edges.
				_prevButtonState = Mouse.GetState ().LeftButton;
			}
		}

		public override void Draw (SpriteBatch spriteBatch, float dt, float scale)
		{
			// The origin at the texture centre makes Position the ball's centre, which is where
			// the engine's edge test measures from. _curSize sets the scale and shrinks during
			// LerpTo.
			spriteBatch.Draw (_texture, Position, null, Color.White, 0f,
				new Vector2 (_texture.Width / 2, _texture.Height / 2),
				new Vector2 (_curSize, _curSize), SpriteEffects.None, 0f);
		}

		/// <summary>
		/// Next physics step for the ball.
		/// </summary>
		/// <param name="dt">Delta time</param>
		public void NextStep (float dt, float timeMultiplier)
		{
			// Update postion only while simulationr remaining greater than 0
			if (PhysicsOn && _simTimeRemaining > 0f && _useGravity)
			{
				//Velocities also affect the X component so this magic happens
				_velocity += _acceleration * _simTimeRemaining * timeMultiplier;
				// Drag acts only on X. With a 1/60 s frame split into 20 sub-steps and multiplier
				// 1.2, each sub-step keeps 1 − 0.5 × (1/1200) × 1.2 = 99.95% of the horizontal
				// speed.
				_velocity.X *= 1f - _drag * _simTimeRemaining * timeMultiplier;
				Position += _velocity * _simTimeRemaining * timeMultiplier;
			} else if(_lerpTo)
			{
				// Each sub-step covers _lerpRatio × SimTimeRemaining of the remaining distance.
				// For example, ratio 10 and a 1/1200 s sub-step cover 1/120 of it, and the size
				// falls toward 0 at half that rate.
				Position = Vector2.Lerp (Position, _lerpTarget, _lerpRatio * _simTimeRemaining);
				_curSize = Util.LerpFloat (_curSize, 0f, _lerpRatio * _simTimeRemaining / 2f);
			}
		}

		/// <summary>
		/// Set the acceleration value
		/// </summary>
		/// <param name="acceleration">Acceleration.</param>
		public void SetAcceleration (Vector2 acceleration)
		{
			_acceleration = acceleration;
		}

		/// <summary>
		/// Sets the ball in motion in the specified direction.
		/// </summary>
		/// <param name="shootDirection">Direction.</param>
		/// <param name="shootPower">Power.</param>
		public void ShootTowards (Vector2 shootDirection, float shootPower)
		{
			_velocity = shootDirection * shootPower;
			GameManager.Instance.BallOnGround ();
		}

		/// <summary>
		/// Method for handling physics collisions
		/// </summary>
		/// <param name="other">The sprite is is collising with</param>
		public void OnCollision (Sprite other)
		{
			// Applies to anything that is not a circle collider, null included. Because it damps
			// only upward motion, it scales the rebound after the engine has reflected it: −400
			// becomes −300.
			if (!(other is ICircleCollider))
			{
				if (_velocity.Y < 0f)
					_velocity.Y *= _bounciness;
			}
		}

		/// <summary>
		/// Method for handling physic triggers.
		/// </summary>
		/// <param name="other">The sprite it is triggering with.</param>
		public void OnTrigger (Sprite other)
		{

		}

		/// <summary>
		/// On Box collision, used possibly for debugging
		/// </summary>
		/// <param name="other">Other.</param>
		public void OnBoxCollision (Sprite other, Vector2 closestPoint)
		{

		}

		/// <summary>
		/// Only sets state; NextStep performs the motion.
		/// </summary>
		public void LerpTo (Vector2 target, float ratio)
		{
			_lerpTo = true;
			_lerpTarget = target;
			_lerpRatio = ratio;
		}
	}
}
