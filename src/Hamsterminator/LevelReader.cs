/*
 * Parses a level text file into a character grid indexed [column, row]. Width, height and sprite
 * scale come from the first three lines, and each later line fills one row. Malformed header
 * numbers make Parse throw.
 */
using System.IO;

namespace Hamsterminator
{
	internal class LevelReader
	{
		public LevelReader () { }
		public char[,] GetDataFromLevelName (string levelName, out int levelSizeX, out int levelSizeY, out float levelSpriteScale)
		{
			StreamReader _levelReader = new StreamReader ("Levels/" + levelName + ".txt");

			int _levelSizeX = 0;
			int _levelSizeY = 0;
			float _levelSpriteScale = 0f;
			int _currentLine = 0;

			char[,] _returnData = new char[0, 0];

			while (!_levelReader.EndOfStream)
			{
				string _line = _levelReader.ReadLine ();

				// Grid lines are stored only once all three header values are positive; otherwise
				// they are skipped and an empty array is returned. For example, the header 3, 2,
				// 1.5 followed by abc and def gives [2,1] = 'f'.
				if (_levelSizeX > 0 && _levelSizeY > 0 && _levelSpriteScale > 0)
				{
					if (_returnData.Length == 0)
						_returnData = new char[_levelSizeX, _levelSizeY];

					for (int i = 0; i < _levelSizeX; i++)
					{
						_returnData [i, _currentLine - 3] = _line [i];
					}
				}
				else
				{
					switch (_currentLine)
					{
					case 0:
						_levelSizeX = int.Parse (_line);
						break;
					case 1:
						_levelSizeY = int.Parse (_line);
						break;
					case 2:
						_levelSpriteScale = float.Parse (_line);
						break;
					default:
						break;
					}
				}
				_currentLine++;
			}
			_levelReader.Dispose ();
			levelSizeX = _levelSizeX;
			levelSizeY = _levelSizeY;
			levelSpriteScale = _levelSpriteScale;
			return _returnData;
		}
	}
}
