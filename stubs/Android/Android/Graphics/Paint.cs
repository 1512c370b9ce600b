// Stand-in for Android's Paint: keeps what is set on it, draws nothing.
namespace Android.Graphics
{
	public class Paint : Java.Lang.Object
	{
		public Paint() { }

		public Paint(PaintFlags flags) { }

		public Color Color { get; set; }
		public int Alpha { get; set; }
		public Typeface Typeface { get; private set; }
		public float StrokeWidth { get; set; }
		public bool FakeBoldText { get; set; }
		public float TextSkewX { get; set; }
		public ColorFilter ColorFilter { get; private set; }

		public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;

		public ColorFilter SetColorFilter(ColorFilter filter) => ColorFilter = filter;
	}
}
