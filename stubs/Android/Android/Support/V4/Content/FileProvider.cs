// Stand-in for the Support library's FileProvider: a content URI naming the authority and the file.
using Android.Content;

namespace Android.Support.V4.Content
{
	public class FileProvider : Java.Lang.Object
	{
		public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => Android.Net.Uri.Parse("content://" + authority + "/" + file.Name);
	}
}
