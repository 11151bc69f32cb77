using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Hamsterminator.Tests
{
	/// <summary>
	/// Runs the real Game1 under Xvfb: RunOneFrame loads the content and shows the main menu,
	/// then each frame is stepped through Game1's own Update and Draw, with a fixed 1/60 s.
	/// The mouse is the X server's (xdotool presses its buttons, SDL warps the pointer); keys go into the list
	/// that Keyboard.GetState reads, since no window manager gives the window the focus.
	/// </summary>
	internal sealed class GameHarness : IDisposable
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		// The keys held down, as the platform hands them to Keyboard.GetState
		static List<Keys> KeysDown => (List<Keys>)typeof (Keyboard).GetField ("_keys", Any).GetValue (null);
		TimeSpan _total;

		public Game1 Game { get; }

		public GameHarness ()
		{
			// Deletes saved highscores so each test starts with none.
			foreach (var file in Directory.GetFiles ("Levels", "*_highscores.txt"))
				File.Delete (file);
			Game = new Game1 ();
			// RunOneFrame runs Initialize, and with it LoadContent and the main menu, plus one
			// frame.
			Game.RunOneFrame ();
			KeysDown.Clear ();
			// Releases the X server's buttons in case an earlier test left one down.
			SetButton (1, false);
			SetButton (3, false);
		}

		public static T Get<T> (object owner, string field) =>
			(T)owner.GetType ().GetField (field, Any).GetValue (owner);

		public UIManager UI => UIManager.Instance;
		public MainMenu MainMenu => Get<MainMenu> (UI, "_mainMenu");
		public PauseMenu PauseMenu => Get<PauseMenu> (UI, "_pauseMenu");
		public ScoreUI ScoreUI => Get<ScoreUI> (UI, "_scoreUI");
		public Ball Ball => Game._updaters.OfType<Ball> ().Single ();
		public List<Worm> Worms => Game._updaters.OfType<Worm> ().ToList ();
		public LevelExit Exit => Game._updaters.OfType<LevelExit> ().Single ();

		public void Step (float seconds = 1 / 60f)
		{
			// Each frame is exactly 1/60 s in ticks. The count is seconds * 60 rounded, at least
			// one, so Step(0.5f) runs 30 frames.
			var dt = TimeSpan.FromTicks (TimeSpan.TicksPerSecond / 60);
			for (int i = 0; i < Math.Max (1, (int)Math.Round (seconds * 60)); i++)
			{
				_total += dt;
				var time = new GameTime (_total, dt);
				// Update and Draw are protected, so they are called through reflection.
				typeof (Game1).GetMethod ("Update", Any).Invoke (Game, new object[] { time });
				typeof (Game1).GetMethod ("Draw", Any).Invoke (Game, new object[] { time });
			}
		}

		public void Key (Keys key, bool down)
		{
			if (down)
				KeysDown.Add (key);
			else
				KeysDown.Remove (key);
			Step ();
		}

		public void Tap (Keys key)
		{
			Key (key, true);
			Key (key, false);
		}

		/// <summary>Puts the pointer at (x, y) of the full-screen window, wherever the window manager put it.</summary>
		public void MouseTo (Vector2 target)
		{
			int x = (int)target.X, y = (int)target.Y;
			// Where the window sits is unknown, so each try shifts the request by the remaining
			// error, for up to 50 tries.
			for (int i = 0; i < 50; i++)
			{
				Mouse.SetPosition (x, y);
				Thread.Sleep (10);
				Pump ();
				var state = Mouse.GetState ();
				if (state.X == (int)target.X && state.Y == (int)target.Y)
					break;
				x += (int)target.X - state.X;
				y += (int)target.Y - state.Y;
			}
		}

		// Reads the X server's events into SDL, as MonoGame's run loop does before each frame
		void Pump ()
		{
			object platform = typeof (Game).GetField ("Platform", Any).GetValue (Game);
			platform.GetType ().GetMethod ("SdlRunLoop", Any).Invoke (platform, null);
		}

		/// <summary>Presses (or releases) the X server's mouse button 1 or 3 with xdotool, then steps a frame.</summary>
		public void SetButton (int button, bool down)
		{
			Process.Start ("xdotool", (down ? "mousedown " : "mouseup ") + button).WaitForExit ();
			var expected = down ? ButtonState.Pressed : ButtonState.Released;
			// Polls for up to 200 × 10 ms until SDL sees the new button state.
			for (int i = 0; i < 200; i++)
			{
				Pump ();
				var state = Mouse.GetState ();
				if ((button == 1 ? state.LeftButton : state.RightButton) == expected)
					break;
				Thread.Sleep (10);
			}
			Step ();
		}

		public void Click (Button button)
		{
			MouseTo (button.Rectangle.Center.ToVector2 ());
			// One frame with the pointer on the button before pressing, so the hover is seen
			// first.
			Step ();
			SetButton (1, true);
			SetButton (1, false);
		}

		public void NewGame () => Click (Get<Button> (MainMenu, "_startButton"));

		/// <summary>Puts the ball on each worm in turn, as a shot that hits it would.</summary>
		public void KillWorms ()
		{
			foreach (var worm in Worms)
			{
				Ball.Position = worm._rectangle.Center.ToVector2 ();
				Step ();
			}
		}

		/// <summary>Kills the worms, rolls the ball into the exit and waits for the next level.</summary>
		public void FinishLevel ()
		{
			KillWorms ();
			Ball.Velocity = Vector2.Zero;
			// 32 px, half a 64 px game unit, past the exit's position on both axes.
			Ball.Position = Exit.Position + new Vector2 (32);
			Step (5f);
		}

		public void Dispose ()
		{
			// Keyboard's key list is static, so it is cleared for the next test.
			KeysDown.Clear ();
			Game.Dispose ();
		}
	}
}
