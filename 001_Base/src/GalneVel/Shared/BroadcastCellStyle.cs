/*
 * Row styles of a broadcast list; Default is 0.
 */
namespace GalneVel.Shared
{
	public enum BroadcastCellStyle
	{
		Default,
		Bet,
		Card,
		Comment,
		Countdown,
		Goal,
		MoPubSmallAdvert,
		RotationAdvert,
		StartEnd,
		Substitution
	}
}
