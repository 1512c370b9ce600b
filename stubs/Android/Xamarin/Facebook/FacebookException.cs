// Stand-in for Facebook's errors.
namespace Xamarin.Facebook
{
	public class FacebookException : Java.Lang.RuntimeException
	{
	}

	public class FacebookAuthorizationException : FacebookException
	{
	}
}
