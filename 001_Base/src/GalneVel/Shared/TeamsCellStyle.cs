/*
 * Four teams cell styles numbered 0 to 3, with Default as zero.
 */
namespace GalneVel.Shared
{
	public enum TeamsCellStyle
	{
		Default,
		Empty,
		Team,
		TeamSelector
	}
}
