// Stand-in for Google sign-in: every sign-in completes with the one local test account, no network.
using Android.Content;
using Android.Gms.Auth.Api.SignIn.Internal;
using Android.Gms.Common.Apis;

namespace Android.Gms.Auth.Api.SignIn
{
	/// <summary>
	/// Unlike Google's, every sign-in gives the fixed test account with no network, and a null
	/// intent gives a failed result.
	/// </summary>
	public interface IGoogleSignInApi
	{
		Intent GetSignInIntent(GoogleApiClient client);
		GoogleSignInResult GetSignInResultFromIntent(Intent data);
		PendingResult SilentSignIn(GoogleApiClient client);
		PendingResult SignOut(GoogleApiClient client);
	}

	class LocalGoogleSignInApi : IGoogleSignInApi
	{
		public Intent GetSignInIntent(GoogleApiClient client)
		{
			return new Intent(client.Context, typeof(SignInHubActivity));
		}

		public GoogleSignInResult GetSignInResultFromIntent(Intent data)
		{
			return new GoogleSignInResult(data == null ? null : GoogleSignInAccount.TestAccount);
		}

		public PendingResult SilentSignIn(GoogleApiClient client)
		{
			return new PendingResult(new GoogleSignInResult(GoogleSignInAccount.TestAccount));
		}

		public PendingResult SignOut(GoogleApiClient client)
		{
			return new PendingResult(null);
		}
	}
}
