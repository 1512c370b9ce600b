namespace GalneVel.Shared
{
	public enum TeamMemberType
	{
		Coach,
		Goalkeeper,
		Defender,
		Midfielder,
		Forward
	}
}
