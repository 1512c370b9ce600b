/*
 * Clamps a comparable value into the range min to max; a null value yields default(T).
 */
using System;

namespace GalneVel.Shared
{
	public class MathExtensions
	{
		public static T Clamp<T>(T value, T min, T max)
                    where T : System.IComparable<T>
		{
			if (value == null)
			{
				return default(T);
			}
			if (value.CompareTo(min) < 0)
				return min;
			if (value.CompareTo(max) > 0)
				return max;
			return value;
		}
	}
}
