// Stand-in for Android's ShowFlags (InputMethodManager.ShowSoftInput).
namespace Android.Views.InputMethods
{
	public enum ShowFlags
	{
		Implicit = 1
	}
}
