/*
 * Three standing cell styles numbered 0 to 2, with Unknown as the default.
 */
namespace GalneVel.Shared
{
	public enum StandingCellStyle
	{
		Unknown,
		Header,
		Standing
	}
}
