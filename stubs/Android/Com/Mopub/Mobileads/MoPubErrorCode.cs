// Stand-in for MoPub's ad error codes.
namespace Com.Mopub.Mobileads
{
	public sealed class MoPubErrorCode : Java.Lang.Object
	{
		public static readonly MoPubErrorCode NoFill = new MoPubErrorCode();
	}
}
