// Stand-in for the GCM client's service base: dispatches a registration or a message to the app's overrides.
using Android.App;
using Android.Content;

namespace Gcm.Client
{
	public abstract class GcmServiceBase : IntentService
	{
		protected GcmServiceBase(params string[] senderIds)
		{
		}

		internal void Handle(Context context, Intent intent)
		{
			// Error or unregistered extras are not checked here, so OnError and OnUnRegistered
			// never run; the GCM client calls them.
			if (intent.Action == Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK)
			{
				OnRegistered(context, intent.GetStringExtra(Constants.EXTRA_REGISTRATION_ID));
			}
			else if (intent.Action == Constants.INTENT_FROM_GCM_MESSAGE)
			{
				OnMessage(context, intent);
			}
		}

		protected override void OnHandleIntent(Intent intent)
		{
			Handle(ApplicationContext, intent);
		}

		protected abstract void OnRegistered(Context context, string registrationId);
		protected abstract void OnUnRegistered(Context context, string registrationId);
		protected abstract void OnMessage(Context context, Intent intent);
		protected abstract void OnError(Context context, string errorId);

		protected virtual bool OnRecoverableError(Context context, string errorId)
		{
			return true;
		}
	}
}
