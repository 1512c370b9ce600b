// Stand-in for Android's LinkMovementMethod (its namespace is imported; links are not followed).
namespace Android.Text.Method
{
	public class LinkMovementMethod : Java.Lang.Object
	{
	}
}
