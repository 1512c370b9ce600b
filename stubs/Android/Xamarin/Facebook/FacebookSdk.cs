// Stand-in for the Facebook SDK's entry point: nothing to set up, no network.
using Android.Content;

namespace Xamarin.Facebook
{
	public static class FacebookSdk
	{
		public static void SdkInitialize(Context applicationContext)
		{
		}
	}
}
