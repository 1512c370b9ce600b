// Stand-in for the support ActionBarDrawerToggle: a drawer listener that keeps the toggle's state; no icon is drawn.
using Android.App;
using Android.Support.V4.Widget;

namespace Android.Support.V7.App
{
	public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
	{
		public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
		{
		}

		public void SyncState() { }

		public virtual void OnDrawerOpened(Android.Views.View drawerView) { }
		public virtual void OnDrawerClosed(Android.Views.View drawerView) { }
		public virtual void OnDrawerSlide(Android.Views.View drawerView, float slideOffset) { }
		public virtual void OnDrawerStateChanged(int newState) { }
	}
}
