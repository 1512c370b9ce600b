// Stand-in for Android's ITimeInterpolator.
namespace Android.Animation
{
	public interface ITimeInterpolator
	{
	}
}
