namespace GalneVel.Shared
{
	/// <summary>
	/// The stats list prints type 18 as a percentage.
	/// </summary>
	public enum MatchStatisticType
	{
		ShotsTotal = 1,
		ShotsOnTarget = 2,
		Corners = 3,
		Fouls = 4,
		YellowCards = 5,
		Offsides = 6,
		Substitutions = 7,
		Possession = 18
	}
}
