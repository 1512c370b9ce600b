// Stand-in for the GCM client: Register hands a generated registration id to the app's receiver, and DeliverMessage
// (the device's part, used by the launcher's push command) hands it a push message, as GCM would broadcast them.
using System;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Gcm.Client
{
	public static class GcmClient
	{
		public static void CheckDevice(Context context)
		{
		}

		public static void CheckManifest(Context context)
		{
		}

		public static void Register(Context context, params string[] senderIds)
		{
			var intent = new Intent(Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK);
			intent.PutExtra(Constants.EXTRA_REGISTRATION_ID, "local-" + Guid.NewGuid().ToString("N"));
			Broadcast(context, intent);
		}

		public static void DeliverMessage(Context context, Bundle extras)
		{
			var intent = new Intent(Constants.INTENT_FROM_GCM_MESSAGE);
			intent.PutExtras(extras);
			Broadcast(context, intent);
		}

		static void Broadcast(Context context, Intent intent)
		{
			var receiverType = Android.App.AndroidHost.AppAssembly.GetTypes()
				.First(t => !t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(GcmBroadcastReceiverBase<>));
			((BroadcastReceiver)Activator.CreateInstance(receiverType)).OnReceive(context, intent);
		}
	}
}
