// Stand-in for the Support library's ActionProvider: the base of menu item action providers.
using Android.Content;

namespace Android.Support.V4.View
{
	public abstract class ActionProvider : Java.Lang.Object
	{
		protected ActionProvider(Context context) { }

		// The user tapped the provider's menu item (the host calls it after the activity's handler).
		internal virtual void OnMenuItemSelected() { }
	}
}
