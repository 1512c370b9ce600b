// Stand-in for Android's TypedValue.
namespace Android.Util
{
	public class TypedValue : Java.Lang.Object
	{
		/// <summary>
		/// pt, in and mm pass unchanged here, while Android converts them.
		/// </summary>
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
		{
			ComplexUnitType.Dip => value * metrics.Density,
			ComplexUnitType.Sp => value * metrics.ScaledDensity,
			_ => value
		};
	}
}
