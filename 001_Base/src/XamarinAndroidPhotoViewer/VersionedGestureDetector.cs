/*
 * Picks a gesture detector class by the running Android SDK level and attaches the listener before
 * returning it.
 */
using Android.Content;

namespace XamarinAndroidPhotoViewer
{
	public sealed class VersionedGestureDetector
	{
		public static IGestureDetector NewInstance (Context context, IOnGestureListener listener)
		{
			int sdkVersion =(int)Android.OS.Build.VERSION.SdkInt;
			IGestureDetector detector;

			// SDK levels below 5 get CupcakeGestureDetector, levels 5 to 7 get
			// EclairGestureDetector, and 8 or higher get FroyoGestureDetector.
			if (sdkVersion < 5) {
				detector = new CupcakeGestureDetector (context);
			} else if (sdkVersion < 8) {
				detector = new EclairGestureDetector (context);
			} else {
				detector = new FroyoGestureDetector (context);
			}

			detector.SetOnGestureListener (listener);
			return detector;
		}
	}
}
