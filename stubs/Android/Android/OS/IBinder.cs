// Stand-in for Android's IBinder (window tokens only).
using Android.Runtime;

namespace Android.OS
{
	public interface IBinder : IJavaObject
	{
	}
}
