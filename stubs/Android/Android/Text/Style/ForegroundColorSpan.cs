// Stand-in for Android's ForegroundColorSpan.
using Android.Graphics;

namespace Android.Text.Style
{
	public class ForegroundColorSpan : CharacterStyle
	{
		public ForegroundColorSpan(Color color) { }
	}
}
