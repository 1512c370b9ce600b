// Stand-in for Android's WindowManagerFlags.
using System;

namespace Android.Views
{
	[Flags]
	public enum WindowManagerFlags
	{
		Fullscreen = 1024
	}
}
