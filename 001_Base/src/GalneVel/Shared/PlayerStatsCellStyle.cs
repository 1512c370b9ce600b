/*
 * Two player stats cell styles: Header is 0 and Stat is 1.
 */
namespace GalneVel.Shared
{
	public enum PlayerStatsCellStyle
	{
		Header,
		Stat
	}
}
