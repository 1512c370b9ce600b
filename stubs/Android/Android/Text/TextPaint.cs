// Stand-in for Android's TextPaint.
using Android.Graphics;

namespace Android.Text
{
	public class TextPaint : Paint
	{
	}
}
