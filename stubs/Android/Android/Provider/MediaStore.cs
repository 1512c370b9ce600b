// Stand-in for Android's MediaStore: a saved image goes into ANDROID_DATA/Pictures as PNG.
using System.IO;
using Android.Content;
using Android.Graphics;

namespace Android.Provider
{
	public static class MediaStore
	{
		public static class Images
		{
			public static class Media
			{
				/// <summary>
				/// Ignores title and description; Android stores both with the image.
				/// </summary>
				public static string InsertImage(ContentResolver cr, Bitmap source, string title, string description)
				{
					var dir = Context.Dir("Pictures").AbsolutePath;
					var path = System.IO.Path.Combine(dir, System.Guid.NewGuid().ToString("N") + ".png");
					using (var stream = File.Create(path))
						source.Compress(Bitmap.CompressFormat.Png, 100, stream);
					return "content://media/external/images/media/" + System.IO.Path.GetFileNameWithoutExtension(path);
				}
			}
		}
	}
}
