// Stand-in for Android's Build: a fixed phone on Android 7.0.
namespace Android.OS
{
	public static class Build
	{
		public static string Manufacturer => "Stand-in";
		public static string Model => "Phone";

		public static class VERSION
		{
			public static string Release => "7.0";
			public static string Sdk => "24";
			public static BuildVersionCodes SdkInt => BuildVersionCodes.N;
		}
	}

	public enum BuildVersionCodes
	{
		Lollipop = 21,
		N = 24,
	}
}
