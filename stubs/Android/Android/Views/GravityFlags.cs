// Stand-in for Android's GravityFlags.
using System;

namespace Android.Views
{
	[Flags]
	public enum GravityFlags
	{
		Start = 8388611
	}
}
