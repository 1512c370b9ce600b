// Stand-in for Android's IViewParent: what a view's Parent is.
namespace Android.Views
{
	public interface IViewParent
	{
	}
}
