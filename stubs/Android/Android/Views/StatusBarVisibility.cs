// Stand-in for Android's StatusBarVisibility.
using System;

namespace Android.Views
{
	[Flags]
	public enum StatusBarVisibility
	{
		Visible = 0
	}
}
