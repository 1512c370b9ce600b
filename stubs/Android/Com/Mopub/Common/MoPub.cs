// Stand-in for MoPub's common package: the app imports it (MoPubManager) and calls nothing in it.
namespace Com.Mopub.Common
{
	public static class MoPub
	{
	}
}
