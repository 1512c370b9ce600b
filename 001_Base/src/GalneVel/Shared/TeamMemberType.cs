namespace GalneVel.Shared
{
	/// <summary>
	/// The squad list shows the groups 10 to 50 in this order.
	/// </summary>
	public enum TeamMemberType
	{
		Coach = 10,
		Goalkeeper = 20,
		Defender = 30,
		Midfielder = 40,
		Forward = 50
	}
}
