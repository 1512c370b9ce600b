// Stand-in for Android's InputMethodManager: there is no soft keyboard, so showing and hiding it do nothing.
namespace Android.Views.InputMethods
{
	public sealed class InputMethodManager : Java.Lang.Object
	{
		internal static InputMethodManager Instance { get; } = new InputMethodManager();

		InputMethodManager() { }

		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;

		public bool ShowSoftInput(View view, ShowFlags flags) => true;
	}
}
