/*
 * Receives GCM push messages and turns each one into a notification that opens the app's launch
 * activity. GcmBroadcastReceiver passes its broadcasts to the GCM client base class, which runs
 * them through PushHandlerService. OnRegistered stores the registration token in settings.
 * OnMessage collects the intent extras and keeps their text dump in shared preferences under
 * last_msg. It then calls CreateNotification with the ids it parsed, which become launch-intent
 * extras only when they are above 0.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Gcm.Client;
using Plugin.Settings;
using System;
using System.Text;

[assembly: Permission(Name = "@PACKAGE_NAME@.permission.C2D_MESSAGE")]
[assembly: UsesPermission(Name = "@PACKAGE_NAME@.permission.C2D_MESSAGE")]
[assembly: UsesPermission(Name = "com.google.android.c2dm.permission.RECEIVE")]

//GET_ACCOUNTS is only needed for android versions 4.0.3 and below
[assembly: UsesPermission(Name = Android.Manifest.Permission.GetAccounts)]
[assembly: UsesPermission(Name = Android.Manifest.Permission.WakeLock)]

namespace Base.Droid
{
	[BroadcastReceiver(Permission = Constants.PERMISSION_GCM_INTENTS)]
	[IntentFilter(new[] { Intent.ActionBootCompleted })]
	[IntentFilter(new[] { Constants.INTENT_FROM_GCM_MESSAGE },
				  Categories = new[] { "@PACKAGE_NAME@" })]
	[IntentFilter(new[] { Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK },
				  Categories = new[] { "@PACKAGE_NAME@" })]
	[IntentFilter(new[] { Constants.INTENT_FROM_GCM_LIBRARY_RETRY },
				  Categories = new[] { "@PACKAGE_NAME@" })]
	[IntentFilter(new[] { Intent.ActionBootCompleted })]

	public class GcmBroadcastReceiver : GcmBroadcastReceiverBase<PushHandlerService>
	{
		// Read by the PushHandlerService constructor and by GcmClient.Register in the splash
		// screen; a new array is built on each read.
		public static string[] SENDER_IDS { get { return new string[] { "YOUR_GCM_SENDER_ID" }; } }

		public const string TAG = "GCM-BROADCAST-RECEIVER";

		#region implemented abstract members of BroadcastReceiver

		/// <summary>
		/// Raises the receive event.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="intent">Intent.</param>
		public override void OnReceive(Context context, Intent intent)
		{
			// переход на onMessage PushHandlerService
			base.OnReceive(context, intent);

			Log.Info(TAG, "=============================== GCM OnReceive:");
		}
		#endregion
	}

	[Service]
	public class PushHandlerService : GcmServiceBase
	{		
		private const string TAG = "GCM-SERVICE";
		/// <summary>
		/// The sender ids are passed to the GCM base class.
		/// </summary>
		public PushHandlerService() : base(GcmBroadcastReceiver.SENDER_IDS) { }

		protected override void OnRegistered(Context context, string registrationId)
		{
			Log.Verbose(TAG, "GCM Registered");
			// Stored under PushNotificationsTokenKey; each new registration overwrites the earlier
			// token.
			CrossSettings.Current.AddOrUpdateValue<string>("PushNotificationsTokenKey", registrationId);
		}

		protected override void OnUnRegistered(Context context, string registrationId)
		{
			Log.Verbose(TAG, "GCM Unregistered");
		}

		protected override void OnMessage(Context context, Intent intent)
		{
			Log.Info(TAG, "GCM Message Received!");

			StringBuilder sb = new StringBuilder();
			string text = string.Empty;
			// -1 marks an id that is absent, and a failed TryParse sets 0; both fail the checks
			// for values above 0 in CreateNotification.
			int newsIdPush = -1;
			int matchIdPush = -1;
            int chatMessageIdPush = -1;
            int chatRoomTypePush = -1;
            int chatRoomItemIdPush = -1;
			bool playSound = true;
			if (intent != null && intent.Extras != null)
			{
				var keys = intent.Extras.KeySet();
				if (keys != null)
				{
					foreach (var key in keys)
					{
						var value = intent.Extras.Get(key);
						if (value != null)
						{
							// Every non-null extra goes into the dump as one key=value line.
							sb.AppendLine(key + "=" + value);
							if (key == "alert")
							{
								text = value.ToString();
							}
							// An empty sound value turns sound off, while a missing sound key
							// leaves it on.
							if (key == "sound" && String.IsNullOrEmpty(value.ToString()))
							{
								playSound = false;
							}
							if (key == "open-chatmessage-id")
							{
								Int32.TryParse(value.ToString(), out chatMessageIdPush);
							}
							if (key == "chat-room-type")
							{
								Int32.TryParse(value.ToString(), out chatRoomTypePush);
							}
							if (key == "chat-room-item-id")
							{
								Int32.TryParse(value.ToString(), out chatRoomItemIdPush);
							}
							if (key == "open-news-id")
							{
								Int32.TryParse(value.ToString(), out newsIdPush);
							}
							if (key == "open-match-id")
							{
								Int32.TryParse(value.ToString(), out matchIdPush);
							}
						}
					}
				}
			}
			if (context != null)
			{
				// Preferences named after the package and private to the app; each message
				// overwrites last_msg.
				var preferences = GetSharedPreferences(context.PackageName, FileCreationMode.Private);
				if (preferences != null)
				{
					var editor = preferences.Edit();
					if (editor != null)
					{
						editor.PutString("last_msg", sb.ToString());
						editor.Commit();
					}
				}
				
				string title = Resources.GetString(Resource.String.app_name);
				
				// If the alert key was missing, the text stays empty and the notification shows
				// only the app name as its title.
				CreateNotification(context, title, text, playSound, newsIdPush, matchIdPush, chatMessageIdPush, chatRoomTypePush, chatRoomItemIdPush);	
			}
		}

		protected override bool OnRecoverableError(Context context, string errorId)
		{
			Log.Warn(TAG, "Recoverable Error: " + errorId);
			return base.OnRecoverableError(context, errorId);
		}

		protected override void OnError(Context context, string errorId)
		{
			Log.Error(TAG, "GCM Error: " + errorId);
		}

		/// <summary>
		/// Create a notification to inform the user that server has sent a message.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="title"></param>
		/// <param name="text"></param>
		/// <param name="playSound"></param>
		private void CreateNotification(Context context, string title, string text, bool playSound, int newsId, 
			int matchId, int chatMessageId, int chatRoomType, int chatRoomItemId)
		{
			// Any failure while building or posting the notification is caught below and only
			// logged, so the service goes on running.
			try
			{
				Intent intent = context.PackageManager.GetLaunchIntentForPackage(context.PackageName);
				if (newsId > 0)
				{
					intent.PutExtra("NewsId", newsId);
				}
				if (matchId > 0)
				{
					intent.PutExtra("MatchId", matchId);
				}

                if (chatMessageId > 0)
                {
                    // Chat room type and item id are passed only together with a positive message
                    // id, and are passed even when they are -1.
                    intent.PutExtra("ChatMessageId", chatMessageId);
                    intent.PutExtra("ChatRoomType", chatRoomType);
                    intent.PutExtra("ChatRoomItemId", chatRoomItemId);
                }

                // The request code is built from the day of month, hour, minute, second and tenth
                // of a second; its largest value, 311235599, fits in an Int32.
                int requestCode = Convert.ToInt32(DateTime.UtcNow.ToString("ddHHmmssf"));
				// The distinct request code keeps this pending intent from matching earlier ones
				// made for the same launch intent, and OneShot lets it fire only once.
				PendingIntent pendingIntent = PendingIntent.GetActivity(context, requestCode, intent, PendingIntentFlags.OneShot);

				var builder = new NotificationCompat.Builder(context)
								.SetContentTitle(title)
								.SetAutoCancel(true)
								.SetContentText(text)
								.SetPriority((int)NotificationPriority.High)
								.SetVisibility((int)NotificationVisibility.Public)
								.SetCategory(Notification.CategoryAlarm)
								.SetContentIntent(pendingIntent)
								.SetSmallIcon(Resource.Drawable.ic_notification_live_24dp);

				if (playSound)
				{
					builder.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification));
				}
				
				Notification notification = builder.Build();

				var manager = (NotificationManager)context.GetSystemService(NotificationService);
				// The request code is also the notification id, so two messages within the same
				// tenth of a second share an id and the second replaces the first.
				manager.Notify(requestCode, notification);	
			}
			catch (Exception ex)
			{
				Log.Error(TAG, "GCM CreateNotification error: " + ex.Message);
			}
		}
	}
}
