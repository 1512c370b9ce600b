// Stand-in for Android's TextChangedEventArgs (TextView.TextChanged); the app reads none of its values.
using System;

namespace Android.Text
{
	public class TextChangedEventArgs : EventArgs
	{
	}
}
