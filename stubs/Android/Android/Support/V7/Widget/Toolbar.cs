// Stand-in for the Support library's Toolbar: title, navigation icon and its click; no drawing.
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
	public class Toolbar : ViewGroup
	{
		View.IOnClickListener _navigationListener;

		public Toolbar(Context context) : base(context) { }
		public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public string Title { get; set; }
		public Drawable NavigationIcon { get; set; }

		internal override string ScreenText => Title;

		public void SetNavigationIcon(int resId) => NavigationIcon = Resources.GetDrawable(resId);

		public void SetNavigationOnClickListener(View.IOnClickListener listener) => _navigationListener = listener;

		// For the launcher's `up`: the user taps the navigation icon.
		public void PerformNavigationClick() => _navigationListener?.OnClick(this);
	}
}
