// Stand-in for Android's DisplayMetrics: the host fills in the fixed phone (1080x1920, density 3).
namespace Android.Util
{
	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; }
		public float ScaledDensity { get; set; }
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
		public float Xdpi { get; set; }
		public float Ydpi { get; set; }
		public int DensityDpi { get; set; }
	}
}
