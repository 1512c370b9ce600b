/*
 * Fourteen feed cell styles, numbered 0 to 13 in declaration order.
 */
namespace GalneVel.Shared
{
	public enum FeedCellStyle
	{
		News,
		Photo,
		Video,
		Poll,
		Briefly,
		AutoPost,
		AutoInstagram,
		AutoTwitter,
		AutoYoutube,
		Match,
		HotMatches,
		MoPubAdvertBig,
		OurSquareAdvert,
		OurSmallAdvert
	}
}
