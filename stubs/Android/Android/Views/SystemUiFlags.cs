// Stand-in for Android's SystemUiFlags.
using System;

namespace Android.Views
{
	[Flags]
	public enum SystemUiFlags
	{
		LayoutStable = 256,
		LayoutFullscreen = 1024
	}
}
