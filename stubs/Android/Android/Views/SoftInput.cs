// Stand-in for Android's SoftInput.
using System;

namespace Android.Views
{
	[Flags]
	public enum SoftInput
	{
		AdjustResize = 16
	}
}
