// Stand-in for Android's ShowAsAction flags.
using System;

namespace Android.Views
{
	[Flags]
	public enum ShowAsAction
	{
		Always = 2,
		WithText = 4
	}
}
