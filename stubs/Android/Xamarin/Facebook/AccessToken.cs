// Stand-in for a Facebook access token: the local test account's, set by a login.
namespace Xamarin.Facebook
{
	public class AccessToken : Java.Lang.Object
	{
		internal AccessToken(string token)
		{
			Token = token;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string Token { get; }
	}
}
