// Stand-in for Android's StyleSpan.
using Android.Graphics;

namespace Android.Text.Style
{
	public class StyleSpan : MetricAffectingSpan
	{
		/// <summary>
		/// The style is ignored; Android's span applies bold or italic to the paint.
		/// </summary>
		public StyleSpan(TypefaceStyle style) { }

		public override void UpdateDrawState(TextPaint tp) { }

		public override void UpdateMeasureState(TextPaint p) { }
	}
}
