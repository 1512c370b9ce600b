// Stand-in for the Support library's ContextCompat: colours from the app's Resources/values.
using Android.Content;

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
		public static int GetColor(Context context, int id) => context.Resources.GetColorArgb(id);
	}
}
