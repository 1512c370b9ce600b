// Stand-in for Android's Toast: Show puts its text on the host's screen for a while.
using Android.Content;

namespace Android.Widget
{
	public class Toast : Java.Lang.Object
	{
		readonly string _text;

		Toast(string text) { _text = text; }

		public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.Resources.GetString(resId));

		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

		public void Show() => Android.App.AndroidHost.ShowToast(_text);
	}
}
