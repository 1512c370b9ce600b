// Stand-in for the Support library's AllCapsTransformationMethod: the app imports its namespace and calls nothing in it.
namespace Android.Support.V7.Text
{
	public class AllCapsTransformationMethod : Java.Lang.Object
	{
	}
}
