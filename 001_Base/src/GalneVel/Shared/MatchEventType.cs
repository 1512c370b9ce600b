namespace GalneVel.Shared
{
	/// <summary>
	/// The match cells test OwnGoal as 3 and PenaltyGoal as 4.
	/// </summary>
	public enum MatchEventType
	{
		Goal = 1,
		PenaltyShootoutGoal = 2,
		OwnGoal = 3,
		PenaltyGoal = 4,
		YellowCard = 5,
		SecondYellowCard = 6,
		RedCard = 7,
		SubstituteIn = 8,
		FirstHalf = 9,
		SecondHalf = 10,
		MatchEnd = 11
	}
}
