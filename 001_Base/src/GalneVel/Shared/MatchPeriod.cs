/*
 * Four match periods numbered 1 to 4, with no member for zero.
 */
namespace GalneVel.Shared
{
	public enum MatchPeriod
	{
		FirstHalf = 1,
		HalfTime = 2,
		SecondHalf = 3,
		FullTime = 4
	}
}
