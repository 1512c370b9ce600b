// Stand-in for Facebook app events: the activation is recorded, nothing is sent.
using Android.App;

namespace Xamarin.Facebook.AppEvents
{
	public class AppEventsLogger : Java.Lang.Object
	{
		public static string ActivatedAppId { get; private set; }

		public static void ActivateApp(Application application, string applicationId)
		{
			ActivatedAppId = applicationId;
		}
	}
}
