// Stand-in for Android's HideSoftInputFlags.
namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags
	{
		None = 0
	}
}
