// Stand-in for Android's Drawable: bounds and what it shows (a resource name or an image address), never drawn.
namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		public Rect Bounds { get; } = new Rect();
		public virtual int IntrinsicWidth => -1;
		public virtual int IntrinsicHeight => -1;
		public abstract int Opacity { get; }

		// What the screen print-out shows for it.
		internal string Source { get; set; }

		public abstract void Draw(Canvas canvas);

		public abstract void SetAlpha(int alpha);

		public abstract void SetColorFilter(ColorFilter colorFilter);

		public void SetColorFilter(Color color, PorterDuff.Mode mode) { }

		protected virtual void OnBoundsChange(Rect bounds) { }
	}
}
