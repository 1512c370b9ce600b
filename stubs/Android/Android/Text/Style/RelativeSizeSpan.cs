// Stand-in for Android's RelativeSizeSpan.
namespace Android.Text.Style
{
	public class RelativeSizeSpan : MetricAffectingSpan
	{
		/// <summary>
		/// The proportion is ignored, and both update methods below do nothing; Android's span
		/// scales the paint's text size by it.
		/// </summary>
		public RelativeSizeSpan(float proportion) { }

		public override void UpdateDrawState(TextPaint tp) { }

		public override void UpdateMeasureState(TextPaint p) { }
	}
}
