// Stand-in for Android's ImageSpan.
using Android.Content;

namespace Android.Text.Style
{
	public class ImageSpan : CharacterStyle
	{
		public ImageSpan(Context context, int resourceId) { }
	}
}
