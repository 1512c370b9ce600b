namespace GalneVel.Shared
{
	public enum AdvertType
	{
		MoPubFullscreen,
		MoPubFullscreenTablet,
		MoPubNativeBig,
		MoPubNativeSmall
	}
}
