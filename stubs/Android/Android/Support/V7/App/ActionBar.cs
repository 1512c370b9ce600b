// Stand-in for the support ActionBar over a Toolbar: its title is the toolbar's.
using Android.Support.V7.Widget;

namespace Android.Support.V7.App
{
	public class ActionBar : Java.Lang.Object
	{
		readonly Toolbar _toolbar;

		internal ActionBar(Toolbar toolbar) { _toolbar = toolbar; }

		public string Title
		{
			get => _toolbar.Title;
			set => _toolbar.Title = value;
		}

		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }

		public void SetHomeButtonEnabled(bool enabled) { }
	}
}
