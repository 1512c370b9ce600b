// Stand-in for Facebook's login manager: a login opens the (stand-in) Facebook screen for a result; it signs in the one local test account.
using Android.App;
using Android.Content;

namespace Xamarin.Facebook.Login
{
	public class LoginManager : Java.Lang.Object
	{
		const int LoginRequestCode = 64206;

		public static LoginManager Instance { get; } = new LoginManager();

		internal void LogIn(Activity activity)
		{
			activity.StartActivityForResult(new Intent(activity, typeof(FacebookActivity)), LoginRequestCode);
		}

		internal void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
		{
			((CallbackManager)callbackManager).Register(LoginRequestCode, (resultCode, data) =>
			{
				if (resultCode != (int)Result.Ok)
				{
					callback.OnCancel();
					return;
				}
				AccessToken.CurrentAccessToken = new AccessToken("local-facebook-access-token");
				Profile.CurrentProfile = new Profile("100000000000002", "Test User");
				callback.OnSuccess(new LoginResult(AccessToken.CurrentAccessToken));
			});
		}

		public void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			Profile.CurrentProfile = null;
		}
	}
}
