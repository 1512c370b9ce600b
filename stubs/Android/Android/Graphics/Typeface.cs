// Stand-in for Android's Typeface: a font family name and style, never drawn.
namespace Android.Graphics
{
	public class Typeface : Java.Lang.Object
	{
		Typeface(string familyName, TypefaceStyle style)
		{
			FamilyName = familyName;
			Style = style;
		}

		public string FamilyName { get; }
		public TypefaceStyle Style { get; }

		public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName, style);
	}
}
