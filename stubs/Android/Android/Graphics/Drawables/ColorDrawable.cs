// Stand-in for Android's ColorDrawable; also the blank placeholder for drawable resources.
namespace Android.Graphics.Drawables
{
	public class ColorDrawable : Drawable
	{
		public ColorDrawable() { }

		public ColorDrawable(Color color) { Color = color; }

		public Color Color { get; set; }
		public override int Opacity => (int)Format.Opaque;

		public override void Draw(Canvas canvas) { }

		public override void SetAlpha(int alpha) { }

		public override void SetColorFilter(ColorFilter colorFilter) { }
	}
}
