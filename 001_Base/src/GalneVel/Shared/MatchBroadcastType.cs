/*
 * Sixteen broadcast event kinds numbered 1 to 16. The numbers differ from MatchEventType's:
 * YellowCard is 4 here and 5 there.
 */
namespace GalneVel.Shared
{
	public enum MatchBroadcastType
	{
		Goal = 1,
		OwnGoal = 2,
		PenaltyGoal = 3,
		YellowCard = 4,
		SecondYellowCard = 5,
		RedCard = 6,
		Substitution = 7,
		Comment = 8,
		FirstHalf = 9,
		HalfTime = 10,
		SecondHalf = 11,
		MatchEnd = 12,
		CountdownTimer = 13,
		BetOffers = 14,
		Advert = 15,
		MoPubSmallAdvert = 16
	}
}
