// Stand-in for AppCompatActivity: a FragmentActivity whose support action bar is a Toolbar of its layout.
using Android.Support.V7.Widget;

namespace Android.Support.V7.App
{
	public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
	{
		public ActionBar SupportActionBar { get; private set; }

		// The toolbar shows the activity's title from now on.
		public void SetSupportActionBar(Toolbar toolbar)
		{
			SupportActionBar = toolbar == null ? null : new ActionBar(toolbar) { Title = Title };
		}

		internal override void OnTitleChanged(string title)
		{
			if (SupportActionBar != null)
				SupportActionBar.Title = title;
		}
	}
}
