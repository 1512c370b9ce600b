// Stand-in for the Support library's ResourcesCompat: the app imports its namespace and calls nothing in it.
namespace Android.Support.V4.Content.Res
{
	public static class ResourcesCompat
	{
	}
}
