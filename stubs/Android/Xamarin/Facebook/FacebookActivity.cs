// Stand-in for Facebook's login screen: the local test account signs in at once and the screen returns to the caller.
using Android.App;
using Android.OS;

namespace Xamarin.Facebook
{
	public class FacebookActivity : Activity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetResult(Result.Ok);
			Finish();
		}
	}
}
