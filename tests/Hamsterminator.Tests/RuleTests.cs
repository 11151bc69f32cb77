/*
 * These tests check the game rules directly, mostly by calling singletons such as GameManager,
 * LevelManager and ScoreWriter, or by setting the ball's position and velocity. They step frames
 * through GameHarness to watch the outcome. One test runs a private Physics instance outside the
 * game, with a Ball subclass that has no gravity and counts its triggers.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace Hamsterminator.Tests
{
	/// <summary>The rules and branches that the jobs rest on.</summary>
	public class RuleTests
	{
		[Fact]
		public void LevelReader_ReadsHeader_ThenRowsAsColumnsAndLines ()
		{
			// The level file has width, height and scale on its first three lines, then one line
			// per row; the data is indexed [column, row], so 'b' in "ab." is [1, 0].
			File.WriteAllText ("Levels/LevelReaderTest.txt", "3\n2\n1.5\nab.\ncde\n");
			try
			{
				var data = new LevelReader ().GetDataFromLevelName ("LevelReaderTest", out int x, out int y, out float scale);
				Assert.Equal ((3, 2, 1.5f), (x, y, scale));
				Assert.Equal ('b', data[1, 0]);
				Assert.Equal ('c', data[0, 1]);
				Assert.Equal ('e', data[2, 1]);
			}
			finally
			{
				File.Delete ("Levels/LevelReaderTest.txt");
			}
		}

		[Fact]
		public void ScoreWriter_KeepsAllScoresSorted_AndPauseMenuShowsTheBestTen ()
		{
			using var h = new GameHarness ();
			int[] scores = { 50, 1200, 300, 75, 900, 10, 640, 480, 20, 1100, 5, 700 };
			foreach (int score in scores)
				ScoreWriter.Instance.SaveHighscore ("Level3", score, "score");
			var best = scores.OrderByDescending (s => s).ToArray ();
			// All twelve scores are kept in the file, in descending order.
			Assert.Equal (best.Select (s => "score " + s), File.ReadAllLines ("Levels/Level3_highscores.txt"));

			GameManager.Instance.LoadLevel (3);
			// The pause menu lists only the first ten, from 1200 down to 20, so 10 and 5 are left
			// out.
			Assert.Equal (string.Concat (best.Take (10).Select (s => s + "\n")), h.PauseMenu._scores.Text);
		}

		[Fact]
		public void GameManager_CapsCombo_BanksScoreOnGround_AndExitSavesIt ()
		{
			using var h = new GameHarness ();
			var game = GameManager.Instance;
			game.LoadLevel (1);
			// With twenty enemies, none of the ten kills is the last one.
			game.NrOfEnemies = 20;
			for (int i = 0; i < 10; i++)
				game.EnemyKilled (0.5f);
			// Ten kills worth 0.5 each bring the combo to 5, and the score stays pending.
			Assert.Equal (5f, game.ComboMultiplier);
			Assert.Equal ("12500", h.ScoreUI.AddedScore.Text);
			Assert.Equal ("0", h.ScoreUI.RoundedScore.Text);

			// Touching the ground banks the pending score, clears it and resets the combo to 0.5.
			game.BallOnGround ();
			Assert.Equal ("12500", h.ScoreUI.RoundedScore.Text);
			Assert.Equal ("0", h.ScoreUI.AddedScore.Text);
			Assert.Equal (0.5f, game.ComboMultiplier);
			// The setter will not go below 0.5, so setting 0 reads back as 0.5.
			game.ComboMultiplier = 0;
			Assert.Equal (0.5f, game.ComboMultiplier);

			// Reaching the exit saves the banked score to Level1's file, loads level 2 and resets
			// the shown score.
			game.ExitReached ();
			Assert.Equal (new[] { "score 12500" }, File.ReadAllLines ("Levels/Level1_highscores.txt"));
			Assert.Equal (2, LevelManager.Instance.CurrentLevelIndex);
			Assert.Equal ("0", h.ScoreUI.RoundedScore.Text);
		}

		[Fact]
		public void LevelManager_LoadLevelPastTheLast_LoadsNothing ()
		{
			using var h = new GameHarness ();
			LevelManager.Instance.LoadLevel (7);
			Assert.Equal (5, LevelManager.Instance.CurrentLevelIndex);
			Assert.Empty (h.Game._drawables);
		}

		[Fact]
		public void Pause_OnlyInsideALevel_AlsoAfterLeavingOneThroughThePauseMenu ()
		{
			using var h = new GameHarness ();
			// In the main menu Escape does nothing: no pause menu and no score UI appear.
			h.Tap (Microsoft.Xna.Framework.Input.Keys.Escape);
			Assert.False (h.PauseMenu.IsActive);
			Assert.False (h.ScoreUI.IsActive);

			h.NewGame ();
			h.Tap (Microsoft.Xna.Framework.Input.Keys.Escape);
			h.Click (GameHarness.Get<Button> (h.PauseMenu, "_menuButton"));
			// After leaving a level through the pause menu, Escape must not pause again.
			h.Tap (Microsoft.Xna.Framework.Input.Keys.Escape);
			Assert.True (h.MainMenu.IsActive);
			Assert.False (h.PauseMenu.IsActive);
			Assert.False (h.ScoreUI.IsActive);
		}

		[Fact]
		public void Physics_BouncesOffWallsAndWedges_AndTheRightButtonBrakes ()
		{
			using var h = new GameHarness ();
			h.NewGame ();
			var origin = LevelManager.Instance.LevelOrigin;
			var ball = h.Ball;

			// The ball starts 150 pixels right of the left wall's inner face at origin.X + 64 and
			// moves left at 900, so it reaches the wall within the 30 frames.
			ball.Position = origin + new Vector2 (64 + 150, 300);
			ball.Velocity = new Vector2 (-900, 0);
			float leftmost = ball.Position.X;
			for (int i = 0; i < 30; i++)
			{
				h.Step ();
				leftmost = Math.Min (leftmost, ball.Position.X);
			}
			Assert.True (ball.Velocity.X > 0);
			// At its leftmost point the ball's centre is about one radius from the wall, with 20
			// pixels of slack for the frame step.
			Assert.InRange (leftmost, origin.X + 64 + ball.Radius - 1, origin.X + 64 + ball.Radius + 20);

			h.Step (4f);
			ball.Velocity = new Vector2 (800, 0);
			h.Step (0.5f);
			// Rolling at 800 with no brake, the ball is still faster than 500 after half a second.
			Assert.True (ball.Velocity.X > 500);
			// The ball is put on the floor, one radius above 9 × 64, so that braking acts on a
			// rolling ball.
			ball.Position = origin + new Vector2 (160, 9 * 64 - ball.Radius);
			ball.Velocity = new Vector2 (800, 0);
			// Holding button 3 brakes: below 450 after half a second and nearly stopped after two
			// seconds.
			h.SetButton (3, true);
			h.Step (0.5f);
			Assert.True (ball.Velocity.X < 450);
			h.Step (1.5f);
			h.SetButton (3, false);
			Assert.True (Math.Abs (ball.Velocity.X) < 12);

			GameManager.Instance.LoadLevel (4);
			ball = h.Ball;
			var wedge = h.Game._drawables.OfType<WedgeUp> ().Single ();
			// In level 4 the ball is dropped from rest 128 pixels above the wedge, 32 pixels in
			// from its position.
			ball.Position = wedge.Position + new Vector2 (32, -128);
			ball.Velocity = Vector2.Zero;
			h.Step (0.6f);
			// The slope turns the fall into leftward motion.
			Assert.True (ball.Velocity.X < -50);
			Assert.True (ball.Position.X < wedge.Position.X + 32);

			// Two balls step together: an overlapping pair meets once in each of the 20 substeps,
			// and balls meeting head-on bounce apart, mirrored about where they met
			var physics = new Physics ();
			// The still pair starts 10 pixels apart, so they overlap; only the second is a
			// trigger, yet both count.
			var still = new[] { new CountedBall (new Vector2 (0), 0), new CountedBall (new Vector2 (10, 0), 0) { IsTrigger = true } };
			// The moving pair starts with its midpoint at x = 150. They meet after about 0.09 s
			// (52 pixels to close at 600 combined), inside the 0.2 s step. Positions that sum to
			// 300 keep that midpoint after the bounce.
			var moving = new[] { new CountedBall (new Vector2 (100, 0), 300), new CountedBall (new Vector2 (200, 0), -300) };
			foreach (var b in still.Concat (moving))
			{
				physics.AddCircle (b);
				physics.AddPhysics (b);
			}
			physics.NextStep (0.2f);
			Assert.Equal (new[] { 20, 20 }, still.Select (b => b.Triggers));
			Assert.True (moving[0].Velocity.X < 0 && moving[1].Velocity.X > 0);
			Assert.Equal (300, moving[0].Position.X + moving[1].Position.X, 0.01f);
		}

		/// <summary>A ball of mass 1 without gravity that counts the triggers it gets.</summary>
		sealed class CountedBall : Ball, ICircleCollider
		{
			/// <summary>
			/// Counts the OnTrigger calls this ball receives.
			/// </summary>
			public int Triggers;

			public CountedBall (Vector2 position, float speed) : base (1, null, position, true, Vector2.Zero, 24)
			{
				// Zeroing the acceleration removes gravity, so only collisions change the
				// velocity.
				SetAcceleration (Vector2.Zero);
				Mass = 1;
				Velocity = new Vector2 (speed, 0);
			}

			/// <summary>
			/// The class lists ICircleCollider again, so calls made through that interface reach
			/// this method instead of Ball's.
			/// </summary>
			public new void OnTrigger (Sprite other) => Triggers++;
		}

		[Fact]
		public void Worm_CrawlsAnimated_TurnsAtTheEndOfItsPath ()
		{
			using var h = new GameHarness ();
			h.NewGame ();
			var worm = h.Worms[0];
			var start = GameHarness.Get<Vector2> (worm, "_startPosition");
			h.Step (0.5f);
			// After half a second the worm is playing its left-facing expand animation past the
			// first frame and is moving left.
			Assert.Same (TextureManager.Instance._animations["worm_expand_left"].Texture, worm._animationManager.Animation.Texture);
			Assert.True (worm._animationManager.CurrentFrame > 0);
			Assert.Equal (new Vector2 (-1, 0), worm._moveDirection);

			float farthest = 0;
			// Over five seconds the worm strays at most one game unit from its start, then turns
			// around and heads right.
			for (int i = 0; i < 5 * 60; i++)
			{
				h.Step ();
				farthest = Math.Max (farthest, Vector2.Distance (worm.Position, start));
			}
			Assert.Equal (new Vector2 (1, 0), worm._moveDirection);
			Assert.Equal (Game1.GameUnits, farthest, 1f);
			Assert.True (worm.Position.X > start.X - Game1.GameUnits);
		}

		[Fact]
		public void Worm_ThrowsTheBallAwayFromItsSurface_OnFloorCeilingAndBothWalls ()
		{
			using var h = new GameHarness ();
			// Level 6 has worms on four different surfaces, so their normals are all distinct.
			GameManager.Instance.LoadLevel (6);
			h.Step (0.5f);
			var worms = h.Worms;
			Assert.Equal (4, worms.Select (w => w.Normal).Distinct ().Count ());
			foreach (var worm in worms)
			{
				// A worm's normal points up as +Y (a floor worm has (0, 1)), the screen's Y grows downward
				var away = new Vector2 (worm.Normal.X, -worm.Normal.Y);
				h.Ball.Position = worm._rectangle.Center.ToVector2 ();
				// The ball is sent into each worm's surface at 300.
				h.Ball.Velocity = -300 * away;
				h.Step ();
				Assert.Equal (new Vector2 (-100), worm.Position);
				// After the kill, the ball's velocity points away from that surface.
				Assert.True (Vector2.Dot (h.Ball.Velocity, away) > 0, "worm with normal " + worm.Normal);
			}
			Assert.Equal (0, GameManager.Instance.NrOfEnemies);
			// Four kills in a row leave the combo at 2.5, where a single kill in level 1 gives 1.
			Assert.Equal (2.5f, GameManager.Instance.ComboMultiplier);
		}
	}
}
