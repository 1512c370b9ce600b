namespace GalneVel.Shared
{
	/// <summary>
	/// The stats spinner shows the types in this order at position value - 1.
	/// </summary>
	public enum PlayerStatisticType
	{
		Goals = 1,
		Assists = 2,
		YellowCards = 3,
		RedCards = 4
	}
}
