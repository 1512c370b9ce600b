// Stand-in for Android's ViewTreeObserver: no layout or scrolling happens to call its listeners.

namespace Android.Views
{
	public class ViewTreeObserver : Java.Lang.Object
	{
		public interface IOnScrollChangedListener
		{
			void OnScrollChanged();
		}

		public interface IOnGlobalLayoutListener
		{
			void OnGlobalLayout();
		}

		public void AddOnScrollChangedListener(IOnScrollChangedListener listener) { }

		public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) { }
	}
}
