/*
 * Applies a given typeface to a span of text for both measuring and drawing, so the layout width
 * matches what is painted. Bold or italic that the previous typeface had but the new one lacks is
 * imitated with fake bold and a skew.
 */
using static Android.Graphics.Typeface;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace Base.Droid
{
    public class CustomTypefaceSpan : MetricAffectingSpan
    {
        private Typeface _typeface;

        public CustomTypefaceSpan(Typeface typeface)
        {
            _typeface = typeface;
        }

        public override void UpdateDrawState(TextPaint tp)
        {
            Apply(tp);
        }

        public override void UpdateMeasureState(TextPaint p)
        {
            Apply(p);
        }

        private void Apply(Paint paint)
        {
            var old = paint.Typeface;
            int oldStyle = old != null ? (int)old.Style : 0;
            // Keeps the style bits set in the old typeface but missing from the new one. Old
            // bold-italic 3 with new normal 0 gives 3, so both are faked. A null old typeface
            // fakes nothing.
            int fake = oldStyle & ~(int)_typeface.Style;

            if ((fake & (int)TypefaceStyle.Bold) != 0)
            {
                paint.FakeBoldText = true;
            }

            if ((fake & (int)TypefaceStyle.Italic) != 0)
            {
                paint.TextSkewX = (-0.25f);
            }

            paint.SetTypeface(_typeface);
        }
    }
}
