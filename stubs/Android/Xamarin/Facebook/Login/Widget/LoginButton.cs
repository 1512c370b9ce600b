// Stand-in for Facebook's login button: a click starts the login from the button's activity.
using Android.App;
using Android.Content;

namespace Xamarin.Facebook.Login.Widget
{
	public class LoginButton : Android.Widget.Button
	{
		public LoginButton(Context context)
			: base(context)
		{
			Click += (sender, e) => LoginManager.Instance.LogIn((Activity)Context);
		}

		public void SetReadPermissions(params string[] permissions)
		{
		}

		public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
		{
			LoginManager.Instance.RegisterCallback(callbackManager, callback);
		}
	}
}
