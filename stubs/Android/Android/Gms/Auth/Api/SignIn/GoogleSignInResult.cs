// Stand-in for a Google sign-in result: successful when it carries an account.
using Android.Gms.Common.Apis;

namespace Android.Gms.Auth.Api.SignIn
{
	public class GoogleSignInResult : Java.Lang.Object, IResult
	{
		public GoogleSignInResult(GoogleSignInAccount signInAccount)
		{
			SignInAccount = signInAccount;
		}

		public GoogleSignInAccount SignInAccount { get; }

		public bool IsSuccess => SignInAccount != null;
	}
}
