/*
 * Six event kinds numbered 1 to 6, with no member for zero.
 */
namespace GalneVel.Shared
{
	public enum ChatSystemDataType
	{
		Score = 1,
		OwnGoal = 2,
		YellowCard = 3,
		SecondYellowCard = 4,
		RedCard = 5,
		Substitution = 6
	}
}
