// Stand-in for the support NotificationCompat.Builder: builds the notification the status bar lists.
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
	public class NotificationCompat : Java.Lang.Object
	{
		public class Builder : Java.Lang.Object
		{
			readonly Notification _notification = new Notification();

			public Builder(Context context) { }

			public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
			public Builder SetContentText(string text) { _notification.Text = text; return this; }
			public Builder SetAutoCancel(bool autoCancel) { _notification.AutoCancel = autoCancel; return this; }
			/// <summary>
			/// Priority is ignored here, as are visibility, category, small icon and sound, unlike
			/// Android, which puts them on the notification.
			/// </summary>
			public Builder SetPriority(int pri) => this;
			public Builder SetVisibility(int visibility) => this;
			public Builder SetCategory(string category) => this;
			public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
			public Builder SetSmallIcon(int icon) => this;
			public Builder SetSound(Android.Net.Uri sound) => this;

			public Notification Build() => _notification;
		}
	}
}
