namespace GalneVel.Shared
{
	public enum MatchEventType
	{
		Goal,
		OwnGoal,
		PenaltyGoal,
		PenaltyShootoutGoal,
		YellowCard,
		SecondYellowCard,
		RedCard,
		SubstituteIn,
		FirstHalf,
		SecondHalf,
		MatchEnd
	}
}
