namespace GalneVel.Shared
{
	public enum MatchPeriod
	{
		FirstHalf,
		HalfTime,
		SecondHalf,
		FullTime
	}
}
