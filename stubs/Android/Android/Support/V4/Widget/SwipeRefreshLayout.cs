// Stand-in for the Support library's SwipeRefreshLayout: the user's pull (the launcher's `refresh`) shows the spinner and raises Refresh.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Widget
{
	public class SwipeRefreshLayout : ViewGroup
	{
		public SwipeRefreshLayout(Context context) : base(context) { }
		public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler Refresh;

		public bool Refreshing { get; set; }

		// For the launcher: the user pulls the list down.
		public void PullToRefresh()
		{
			if (!Enabled || Refreshing)
				return;
			Refreshing = true;
			Refresh?.Invoke(this, EventArgs.Empty);
		}
	}
}
