// Stand-in for Android's MetricAffectingSpan.
namespace Android.Text.Style
{
	public abstract class MetricAffectingSpan : CharacterStyle
	{
		public abstract void UpdateDrawState(TextPaint tp);

		public abstract void UpdateMeasureState(TextPaint p);
	}
}
