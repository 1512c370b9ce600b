/*
 * Three team cell styles numbered 0 to 2, with Default as zero.
 */
namespace GalneVel.Shared
{
	public enum TeamCellStyle
	{
		Default,
		Header,
		Player
	}
}
