namespace GalneVel.Shared
{
	public enum MatchStatisticType
	{
		Possession,
		ShotsTotal,
		ShotsOnTarget,
		Corners,
		Fouls,
		YellowCards,
		Offsides,
		Substitutions
	}
}
