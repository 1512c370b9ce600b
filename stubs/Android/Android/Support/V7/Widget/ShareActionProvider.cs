// Stand-in for the Support library's ShareActionProvider: keeps the intent a share would send.
using Android.Content;

namespace Android.Support.V7.Widget
{
	public class ShareActionProvider : Android.Support.V4.View.ActionProvider
	{
		public ShareActionProvider(Context context) : base(context) { }

		public Intent ShareIntent { get; private set; }

		public void SetShareIntent(Intent shareIntent) => ShareIntent = shareIntent;

		// The item lists the apps to share with: the user picks one.
		internal override void OnMenuItemSelected()
		{
			if (ShareIntent != null)
				Android.App.AndroidHost.OpenOutside(ShareIntent);
		}
	}
}
