using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.IO;

namespace Hamsterminator
{
	public class Score
	{
		private string _name;
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		private int _value;
		public int Value
		{
			get { return _value; }
			set { _value = value; }
		}
		public Score (string name, int value)
		{
			_name = name;
			_value = value;
		}
		public override string ToString ()
		{
			// SaveHighscore and LoadScores split this "name value" form on a space, so names must
			// not contain spaces.
			return string.Format ("{0} {1}", Name, Value);
		}
	}
	public class ScoreWriter
	{

		public List<Score> _scores;
		public string _path = "Levels/";
		public int _maxScores = 10 + 1;
		private static ScoreWriter _instance;
		public static ScoreWriter Instance
		{
			get { return _instance; }
		}
		public ScoreWriter ()
		{
			_instance = this;
		}

		/// <summary>
		/// Save highscore to the file
		/// </summary>
		/// <param name="levelName">Level name.</param>
		/// <param name="score">Score.</param>
		/// <param name="name">Name.</param>
		public void SaveHighscore (string levelName, int score, string name)
		{
			_scores = new List<Score> (); // Create an empty List for new scores
			Score _s = new Score (name, score); //Create new Score object with given values
			string _filePath = _path + levelName + "_highscores.txt"; // Create level highscore file path. We keep highscores for each level separately

			if (File.Exists (_filePath)) //Fetch current highscores
			{
				StreamReader _reader = new StreamReader (_filePath);
				while (!_reader.EndOfStream)
				{
					string[] _sc = _reader.ReadLine ().Split (' '); // Each player has "name score" on a single line, separated by a space
					// A line without a space or without an integer score throws here.
					Score temp = new Score (_sc [0], int.Parse (_sc [1])); // Create temp Score object from the string
					_scores.Add (temp); // Add the temporary object to the _scores List
				}
				_reader.Close ();
				_reader.Dispose ();
				if (!_scores.Contains (_s))
					_scores.Add (_s);
				// Sorted ascending here and written back in reverse, so the file lists the best
				// score first.
				SortScores ();
				WriteHighscoreFile (levelName);
			} else
			{
				_scores.Add (_s);
				WriteHighscoreFile (levelName);
			}
		}

		/// <summary>
		/// The sorting algorithm
		/// </summary>
		private void SortScores ()
		{
			// Insertion sort that swaps Name and Value between the Score objects instead of moving
			// the objects. The strict < keeps equal scores in their order.
			for (int i = 1; i < _scores.Count; i++)
			{
				int temp = _scores [i].Value;
				string tempName = _scores [i].Name;
				int j = i;
				while (j > 0 && temp < _scores [j - 1].Value)
				{
					int tempOld = _scores [j - 1].Value;
					string tempOldName = _scores [j - 1].Name;
					_scores [j - 1].Value = temp;
					_scores [j - 1].Name = tempName;
					_scores [j].Value = tempOld;
					_scores [j].Name = tempOldName;
					j = j - 1;
				}
			}
		}

		/// <summary>
		/// Write the highscores to a file
		/// </summary>
		private void WriteHighscoreFile (string levelName)
		{
			// The StreamWriter constructor truncates an existing file, so every save rewrites the
			// whole list.
			StreamWriter _writer = new StreamWriter (_path + levelName + "_highscores.txt");
			for (int i = _scores.Count-1; i >=0; i--)
			{
				_writer.WriteLine (_scores [i].ToString ());
			}
			_writer.Close ();
			_writer.Dispose ();
		}

		private void WriteEmptyHighscoreFile (string levelName)
		{
			StreamWriter _writer = new StreamWriter (_path + levelName + "_highscores.txt");
			_writer.Close ();
			_writer.Dispose ();
		}


		/// <summary>
		/// Gets the scores.
		/// </summary>
		/// <returns>An empty list if the scores are not loaded otherwise a list of Scores</returns>
		public List<Score> GetScores ()
		{
			// When scores are loaded, this returns the live list, not a copy.
			return _scores != null && _scores.Count > 0 ? _scores : new List<Score> ();
		}

		/// <summary>
		/// Loads the scores for a given level
		/// </summary>
		/// <param name="levelName">The level name.</param>
		public void LoadScores (string levelName)
		{
			_scores = new List<Score> ();
			string _filePath = _path + levelName + "_highscores.txt"; // Create level highscore file path. We keep highscores for each level separately

			if (File.Exists (_filePath)) //Fetch current highscores
			{
				StreamReader _reader = new StreamReader (_filePath);
				while (!_reader.EndOfStream && _scores.Count <= _maxScores)
				{
					string[] _sc = _reader.ReadLine ().Split (' '); // Each player has "name score" on a single line, separated by a space
					Score temp = new Score (_sc [0], int.Parse (_sc [1])); // Create temp Score object from the string
					_scores.Add (temp); // Add the temporary object to the _scores List
				}
				_reader.Close ();
				_reader.Dispose ();
			} else
			{
				// A missing file is created empty, so later reads find it.
				WriteEmptyHighscoreFile (levelName);
			}
		}
	}
}
