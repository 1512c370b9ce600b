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

		// Nothing is drawn, so nothing is written.
		public bool Compress(CompressFormat format, int quality, Stream stream) => true;
	}
}
