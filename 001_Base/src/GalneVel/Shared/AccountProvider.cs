namespace GalneVel.Shared
{
	/// <summary>
	/// None must be 0: a missing stored provider reads as 0.
	/// </summary>
	public enum AccountProvider
	{
		None = 0,
		Facebook = 1,
		Google = 2
	}
}
