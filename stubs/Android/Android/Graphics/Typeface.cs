// Stand-in for Android's Typeface: a style, never drawn.
namespace Android.Graphics
{
	public class Typeface : Java.Lang.Object
	{
		Typeface(TypefaceStyle style) { Style = style; }

		public TypefaceStyle Style { get; }

		public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(style);

		public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(style);
	}
}
