// Stand-in for Android's Bitmap: no pixels; where it came from is kept.
using System.IO;

namespace Android.Graphics
{
	public sealed class Bitmap : Java.Lang.Object
	{
		public enum CompressFormat
		{
			Png
		}

		internal Bitmap(string source) { Source = source; }

		internal string Source { get; }

		// Nothing is drawn: the file holds where the picture came from.
		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			var bytes = System.Text.Encoding.UTF8.GetBytes(Source ?? "");
			stream.Write(bytes, 0, bytes.Length);
			return true;
		}
	}
}
