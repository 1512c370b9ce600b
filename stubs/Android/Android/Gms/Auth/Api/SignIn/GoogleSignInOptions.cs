// Stand-in for Google sign-in options: accepted and not needed by the local sign-in.
using Android.Gms.Common.Apis;

namespace Android.Gms.Auth.Api.SignIn
{
	public class GoogleSignInOptions : Java.Lang.Object
	{
		public static readonly GoogleSignInOptions DefaultSignIn = new GoogleSignInOptions();

		public class Builder : Java.Lang.Object
		{
			public Builder(GoogleSignInOptions googleSignInOptions)
			{
			}

			public Builder RequestIdToken(string serverClientId) => this;
			public Builder RequestEmail() => this;
			public Builder RequestScopes(Scope scope, params Scope[] scopes) => this;
			public GoogleSignInOptions Build() => new GoogleSignInOptions();
		}
	}
}
