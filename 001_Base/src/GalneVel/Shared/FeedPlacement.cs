/*
 * Four feed placements numbered 0 to 3, with Main as the default.
 */
namespace GalneVel.Shared
{
	public enum FeedPlacement
	{
		Main,
		Season,
		Team,
		Match
	}
}
