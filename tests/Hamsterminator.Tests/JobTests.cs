/*
 * Each test builds a fresh GameHarness, which deletes the level highscore files and runs Game1 up
 * to its main menu. The test then plays through the real input path: pointer moves, xdotool button
 * presses, taps on the key list and fixed 1/60 s frames. It checks the singletons LevelManager,
 * GameManager and ScoreWriter, the UI objects and private fields reached by reflection, and the
 * files under Levels. Tests share those singletons and files, so they rely on the harness's
 * assembly setting that stops tests from running in parallel.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Hamsterminator.Tests
{
	/// <summary>One test for each job in JOBS.md, played through the real game.</summary>
	public class JobTests
	{
		[Fact]
		public void Start_ShowsMainMenu_AndHoverSelectsButton ()
		{
			using var h = new GameHarness ();
			Assert.True (h.MainMenu.IsActive);
			Assert.Equal (0, LevelManager.Instance.CurrentLevelIndex);

			var start = GameHarness.Get<Button> (h.MainMenu, "_startButton");
			var selector = GameHarness.Get<Sprite> (h.MainMenu, "_selector");
			// A full second of frames lets the hover state settle before the checks: the button is
			// selected, its scale is past 0.9, and the selector sits 50 pixels above the button.
			h.MouseTo (start.Rectangle.Center.ToVector2 ());
			h.Step (1f);

			Assert.True (start._isSelected);
			Assert.True (start._curScale > 0.9f);
			Assert.Equal (start.Position.Y - 50, selector.Position.Y);
			Assert.True (selector.Position.X > -1f);
			// Text elements write in dark grey unless told otherwise
			Assert.Equal (new Color (33, 33, 33), GameHarness.Get<TextElement> (h.MainMenu, "_tipText").PenColour);
		}

		[Fact]
		public void NewGame_LoadsLevelOne ()
		{
			using var h = new GameHarness ();
			// The start button is clicked through the real mouse path: warp the pointer, step,
			// then press and release button 1.
			h.NewGame ();

			Assert.False (h.MainMenu.IsActive);
			Assert.Equal (1, LevelManager.Instance.CurrentLevelIndex);
			Assert.Contains (h.Ball, h.Game._drawables);
			Assert.NotEmpty (h.Worms);
			// GameManager's enemy count must match the worms actually in the updater list.
			Assert.Equal (h.Worms.Count, GameManager.Instance.NrOfEnemies);
			Assert.Contains (h.Exit, h.Game._drawables);
			Assert.Contains (h.Game._drawables, s => s is Top);
			Assert.True (h.ScoreUI.IsActive);
			Assert.Equal ("0", h.ScoreUI.RoundedScore.Text);
		}

		[Fact]
		public void Quit_EndsTheProgram ()
		{
			using var h = new GameHarness ();
			bool exiting = false;
			h.Game.Exiting += (sender, e) => exiting = true;
			h.Click (GameHarness.Get<Button> (h.MainMenu, "_quitButton"));
			// The click only asks the game to quit, so one more RunOneFrame is run before checking
			// that Exiting was raised.
			h.Game.RunOneFrame ();
			Assert.True (exiting);
		}

		[Fact]
		public void Shoot_SlowsTime_ThenFliesTowardCursor_AndFallsBackToFloor ()
		{
			using var h = new GameHarness ();
			h.NewGame ();
			// Six seconds let the ball come to rest on the floor, nine game units below the level
			// origin, with its centre one radius above it.
			h.Step (6f);
			var ball = h.Ball;
			var rest = ball.Position;
			float floor = LevelManager.Instance.LevelOrigin.Y + 9 * Game1.GameUnits;
			Assert.Equal (floor - ball.Radius, rest.Y, 2f);

			// The pointer is put 300 pixels straight above the ball, so the shot should have no
			// sideways part.
			h.MouseTo (rest + new Vector2 (0, -300));
			h.SetButton (1, true);
			h.Step (0.5f);
			// While button 1 is held, Physics runs at the ball's own time multiplier and the ball
			// stays in place; a second later the multiplier reads 1.2.
			Assert.Equal (ball._timeMultiplier, Physics._timeMultiplier);
			Assert.Equal (rest.Y, ball.Position.Y, 1f);
			h.Step (1f);
			Assert.Equal (1.2f, Physics._timeMultiplier);

			// Releasing the button fires the ball, and one frame later it is rising faster than
			// 800.
			h.SetButton (1, false);
			h.Step ();
			Assert.True (ball.Velocity.Y < -800f);
			Assert.Equal (0f, ball.Velocity.X, 1f);
			h.Step (0.2f);
			Assert.True (ball.Position.Y < rest.Y - 100);

			// Eight more seconds bring the ball back to the spot it rose from, within 2 pixels on
			// both axes.
			h.Step (8f);
			Assert.Equal (rest.Y, ball.Position.Y, 2f);
			Assert.Equal (rest.X, ball.Position.X, 2f);
		}

		[Fact]
		public void KillWorm_ThrowsBallOff_RaisesCombo_AndNextShotBanksScore ()
		{
			using var h = new GameHarness ();
			h.NewGame ();
			h.Step (0.5f);
			var worm = h.Worms[0];
			// The ball is dropped onto the worm's centre at 300 downward, like a ball falling on
			// it.
			h.Ball.Position = worm._rectangle.Center.ToVector2 ();
			h.Ball.Velocity = new Vector2 (0, 300);
			h.Step ();

			// A killed worm is parked at (-100, -100), off the play area.
			Assert.Equal (new Vector2 (-100), worm.Position);
			Assert.True (h.Ball.Velocity.Y <= -worm._ballReflectPower + 50);
			Assert.Equal (1f, GameManager.Instance.ComboMultiplier);
			// The kill's 250 is only pending at combo x1, and the banked score stays 0.
			Assert.Equal ("250", h.ScoreUI.AddedScore.Text);
			Assert.Equal ("x1", h.ScoreUI.Combo.Text);
			Assert.Equal ("0", h.ScoreUI.RoundedScore.Text);

			// Firing the next shot banks the pending 250 and drops the combo back to 0.5.
			h.Ball.ShootTowards (new Vector2 (1, 0), h.Ball._ballPower);
			Assert.Equal ("250", h.ScoreUI.RoundedScore.Text);
			Assert.Equal (0.5f, GameManager.Instance.ComboMultiplier);
		}

		[Fact]
		public void Exit_OpensAtLastWorm_SavesScore_LoadsNext_AndLevelSixEndsInMenu ()
		{
			using var h = new GameHarness ();
			h.NewGame ();
			h.Step (0.5f);
			var exit = h.Exit;
			// The exit stays shut until the last worm dies.
			Assert.False (GameHarness.Get<bool> (exit, "_isOpen"));
			h.KillWorms ();
			Assert.Equal (0, GameManager.Instance.NrOfEnemies);
			Assert.True (GameHarness.Get<bool> (exit, "_isOpen"));

			h.Step (0.5f);
			h.Ball.Velocity = Vector2.Zero;
			// The stopped ball is put 32 pixels right and down of the exit's position, inside it.
			h.Ball.Position = exit.Position + new Vector2 (32);
			h.Step (0.5f);
			// Entering closes the exit and turns off the ball's physics, but the next level only
			// loads within the following four seconds.
			Assert.False (GameHarness.Get<bool> (exit, "_isOpen"));
			Assert.False (h.Ball.PhysicsOn);
			Assert.Equal (1, LevelManager.Instance.CurrentLevelIndex);
			h.Step (4f);
			Assert.Equal (2, LevelManager.Instance.CurrentLevelIndex);
			// The harness deleted all score files at start, so this file holds only this run's
			// score.
			Assert.Equal (new[] { "score 250" }, File.ReadAllLines ("Levels/Level1_highscores.txt"));

			// Finishing levels 2 to 6 in turn ends the run in the main menu, with the index back
			// at 0.
			for (int level = 2; level <= 6; level++)
			{
				Assert.Equal (level, LevelManager.Instance.CurrentLevelIndex);
				h.FinishLevel ();
			}
			Assert.True (h.MainMenu.IsActive);
			Assert.Equal (0, LevelManager.Instance.CurrentLevelIndex);
			Assert.True (File.Exists ("Levels/Level6_highscores.txt"));
		}

		[Fact]
		public void Pause_ShowsHighscores_ResumeGoesOn_MenuGoesToMainMenu ()
		{
			using var h = new GameHarness ();
			// The file is written after the harness is built, because building it deletes score
			// files, so level 1 loads these two scores.
			File.WriteAllLines ("Levels/Level1_highscores.txt", new[] { "score 900", "score 400" });
			h.NewGame ();
			h.Step (2f);

			h.Tap (Keys.Escape);
			Assert.True (h.PauseMenu.IsActive);
			Assert.False (GameManager.Instance.IsActive);
			// The pause menu shows the bare numbers, each followed by a newline, best first.
			Assert.Equal ("900\n400\n", h.PauseMenu._scores.Text);
			Assert.Equal (new Color (225, 225, 225), h.PauseMenu._controls.PenColour);
			var ball = h.Ball.Position;
			// The ball is given a velocity while paused, and it must still not move.
			h.Ball.Velocity = new Vector2 (500, 0);
			h.Step (1f);
			Assert.Equal (ball, h.Ball.Position);

			h.Click (GameHarness.Get<Button> (h.PauseMenu, "_resumeButton"));
			Assert.False (h.PauseMenu.IsActive);
			Assert.True (GameManager.Instance.IsActive);
			Assert.True (h.ScoreUI.IsActive);

			// The second Escape unpauses, so two taps leave the game running.
			h.Tap (Keys.Escape);
			h.Tap (Keys.Escape);
			Assert.False (h.PauseMenu.IsActive);
			Assert.True (GameManager.Instance.IsActive);

			h.Tap (Keys.Escape);
			h.Click (GameHarness.Get<Button> (h.PauseMenu, "_menuButton"));
			Assert.True (h.MainMenu.IsActive);
			Assert.False (h.PauseMenu.IsActive);
			Assert.Equal (0, LevelManager.Instance.CurrentLevelIndex);
		}

		[Fact]
		public void Highscores_MissingFileCreatedEmpty_SavedBestFirst_ReadOnLoad ()
		{
			using var h = new GameHarness ();
			GameManager.Instance.LoadLevel (2);
			// Loading a level that has no score file creates an empty one.
			Assert.Equal (new string[0], File.ReadAllLines ("Levels/Level2_highscores.txt"));

			// The scores are saved out of order, and the file still comes back best first.
			foreach (int score in new[] { 100, 300, 200 })
				ScoreWriter.Instance.SaveHighscore ("Level2", score, "score");
			Assert.Equal (new[] { "score 300", "score 200", "score 100" }, File.ReadAllLines ("Levels/Level2_highscores.txt"));

			GameManager.Instance.LoadLevel (2);
			// Loading the level again reads the file back into ScoreWriter in the same order.
			Assert.Equal (new[] { 300, 200, 100 }, ScoreWriter.Instance.GetScores ().Select (s => s.Value));
		}
	}
}
