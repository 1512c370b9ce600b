// Stand-in for Android's BitmapFactory.
namespace Android.Graphics
{
	public static class BitmapFactory
	{
		/// <summary>
		/// Decodes nothing and ignores data and offset, unlike Android, which decodes the pixels.
		/// </summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => new Bitmap(length + " bytes");
	}
}
