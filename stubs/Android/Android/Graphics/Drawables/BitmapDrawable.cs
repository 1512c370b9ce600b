// Stand-in for Android's BitmapDrawable.
namespace Android.Graphics.Drawables
{
	/// <summary>
	/// Always opaque, whatever the bitmap's alpha.
	/// </summary>
	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap)
		{
			Bitmap = bitmap;
			Source = bitmap?.Source;
		}

		public Bitmap Bitmap { get; }
		public override int Opacity => (int)Format.Opaque;

		public override void Draw(Canvas canvas) { }

		public override void SetAlpha(int alpha) { }

		public override void SetColorFilter(ColorFilter colorFilter) { }
	}
}
