// Stand-in for Android's IntentService: the work an intent asks for, handled by OnHandleIntent.
using Android.Content;

namespace Android.App
{
	public abstract class IntentService : Service
	{
		protected IntentService() { }

		protected IntentService(string name) { }

		protected abstract void OnHandleIntent(Intent intent);
	}
}
