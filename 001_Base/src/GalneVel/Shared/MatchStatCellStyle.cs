/*
 * Three stats list cell styles, numbered 0 to 2 in declaration order.
 */
namespace GalneVel.Shared
{
	public enum MatchStatCellStyle
	{
		Stat,
		Divider,
		MoPubAdvertSmall
	}
}
