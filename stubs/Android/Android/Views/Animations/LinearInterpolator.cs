// Stand-in for Android's LinearInterpolator.
using Android.Animation;

namespace Android.Views.Animations
{
	public class LinearInterpolator : Java.Lang.Object, ITimeInterpolator
	{
	}
}
