/*
 * Two squad list cell styles: Header is 0 and SquadMember is 1.
 */
namespace GalneVel.Shared
{
	public enum SquadCellStyle
	{
		Header,
		SquadMember
	}
}
