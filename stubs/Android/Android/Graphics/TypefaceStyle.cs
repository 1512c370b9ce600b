// Stand-in for Android's TypefaceStyle.
namespace Android.Graphics
{
	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2
	}
}
