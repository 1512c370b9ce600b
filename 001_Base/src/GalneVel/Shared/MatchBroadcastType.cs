namespace GalneVel.Shared
{
	public enum MatchBroadcastType
	{
		Comment,
		Goal,
		OwnGoal,
		PenaltyGoal,
		YellowCard,
		SecondYellowCard,
		RedCard,
		Substitution,
		FirstHalf,
		HalfTime,
		SecondHalf,
		MatchEnd,
		CountdownTimer,
		BetOffers,
		Advert,
		MoPubSmallAdvert
	}
}
