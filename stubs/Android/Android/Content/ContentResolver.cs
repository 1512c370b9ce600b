// Stand-in for Android's ContentResolver: no providers behind it.
namespace Android.Content
{
	public class ContentResolver : Java.Lang.Object
	{
		internal static ContentResolver Instance { get; } = new ContentResolver();

		public string GetType(Android.Net.Uri url) => url.ToString().EndsWith(".png") ? "image/png" : null;
	}
}
