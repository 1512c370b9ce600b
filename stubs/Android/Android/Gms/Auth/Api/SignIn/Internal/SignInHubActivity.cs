// Stand-in for Google's sign-in screen: signs the test account in at once and returns to the caller.
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Auth.Api.SignIn.Internal
{
	public class SignInHubActivity : Activity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetResult(Result.Ok, new Intent());
			Finish();
		}
	}
}
