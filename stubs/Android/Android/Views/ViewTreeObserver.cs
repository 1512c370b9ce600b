// Stand-in for Android's ViewTreeObserver: listeners are kept; no layout or scrolling happens to call them.
using System.Collections.Generic;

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

		readonly List<object> _listeners = new List<object>();

		public void AddOnScrollChangedListener(IOnScrollChangedListener listener) => _listeners.Add(listener);

		public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => _listeners.Add(listener);
	}
}
