/*
 * Advert kinds, numbered explicitly from 1; AdvertManager tries them in the caller's order.
 */
namespace GalneVel.Shared
{
	public enum AdvertType
	{
		MoPubNativeBig = 1,
		MoPubNativeSmall = 2,
		MoPubFullscreen = 3,
		MoPubFullscreenTablet = 4
	}
}
