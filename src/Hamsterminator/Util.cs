/*
 * Linear interpolation helper: ratio 0 gives a, 1 gives b, 0.5 the midpoint.
 */
namespace Hamsterminator
{
    public static class Util
    {
			public static float LerpFloat(float a, float b, float ratio)
			{
				return a + ratio * (b - a);
			}
		}
	}
