// Stand-in for Google Play services' Auth entry point: the Google sign-in API.
using Android.Gms.Auth.Api.SignIn;

namespace Android.Gms.Auth.Api
{
	public static class Auth
	{
		public static readonly Common.Apis.Api GOOGLE_SIGN_IN_API = new Common.Apis.Api();

		public static IGoogleSignInApi GoogleSignInApi { get; } = new LocalGoogleSignInApi();
	}
}
