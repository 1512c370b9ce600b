/*
 * Five match cell styles numbered 0 to 4, with Nothing as the default.
 */
namespace GalneVel.Shared
{
	public enum MatchCellStyle
	{
		Nothing,
		Header,
		HeaderSimple,
		Match,
		MatchSimple
	}
}
