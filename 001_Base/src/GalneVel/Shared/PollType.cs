/*
 * Three poll kinds numbered 1 to 3, with no member for zero.
 */
namespace GalneVel.Shared
{
	public enum PollType
	{
		Feed = 1,
		Match = 2,
		MatchPrediction = 3
	}
}
