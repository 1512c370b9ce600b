// Stand-in for Xamarin's JniHandleOwnership (peer constructors only).
namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
	}
}
