/*
 * Holds shared Typeface instances, built once on first use of the class from system font family
 * names, so views reuse them. Both Din names use the condensed family, bold for Medium and normal
 * for Regular.
 */
using Android.Graphics;

namespace Base.Droid
{
    /// <summary>
    /// Typefaces of the app's texts, created once from the system font families.
    /// </summary>
    public static class Font
    {
        public static Typeface RobotoRegular { get; } = Typeface.Create("sans-serif", TypefaceStyle.Normal);

        public static Typeface RobotoMedium { get; } = Typeface.Create("sans-serif-medium", TypefaceStyle.Normal);

        public static Typeface RobotoCondensedLight { get; } = Typeface.Create("sans-serif-condensed-light", TypefaceStyle.Normal);

        public static Typeface RobotoCondensedRegular { get; } = Typeface.Create("sans-serif-condensed", TypefaceStyle.Normal);

        public static Typeface DinDisplayProMedium { get; } = Typeface.Create("sans-serif-condensed", TypefaceStyle.Bold);

        public static Typeface DinDisplayProRegular { get; } = Typeface.Create("sans-serif-condensed", TypefaceStyle.Normal);
    }
}
