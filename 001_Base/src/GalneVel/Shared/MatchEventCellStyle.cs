/*
 * Six match event cell styles numbered 0 to 5, with None as the default.
 */
namespace GalneVel.Shared
{
	public enum MatchEventCellStyle
	{
		None,
		Match,
		MatchEvent,
		MatchInfo,
		MatchPrediction,
		MoPubAdvertSmall
	}
}
