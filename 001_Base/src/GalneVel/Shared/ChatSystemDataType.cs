namespace GalneVel.Shared
{
	public enum ChatSystemDataType
	{
		Score,
		OwnGoal,
		YellowCard,
		SecondYellowCard,
		RedCard,
		Substitution
	}
}
