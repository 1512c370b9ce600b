// Stand-in for a signed-in Google account: the one local test account.
namespace Android.Gms.Auth.Api.SignIn
{
	public class GoogleSignInAccount : Java.Lang.Object
	{
		internal static readonly GoogleSignInAccount TestAccount = new GoogleSignInAccount();

		public string Id => "100000000000000000001";
		public string DisplayName => "Test User";
		public string Email => "test.user@example.com";
		public Android.Net.Uri PhotoUrl => null;
		public string IdToken => "local-google-id-token";
	}
}
