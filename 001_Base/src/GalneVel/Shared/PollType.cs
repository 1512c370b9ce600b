namespace GalneVel.Shared
{
	public enum PollType
	{
		Feed,
		Match,
		MatchPrediction
	}
}
