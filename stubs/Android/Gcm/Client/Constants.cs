// Stand-in for the GCM client's constants (intent actions and the permission the app's receiver declares).
namespace Gcm.Client
{
	public class Constants
	{
		public const string INTENT_FROM_GCM_REGISTRATION_CALLBACK = "com.google.android.c2dm.intent.REGISTRATION";
		public const string INTENT_FROM_GCM_LIBRARY_RETRY = "com.google.android.gcm.intent.RETRY";
		public const string INTENT_FROM_GCM_MESSAGE = "com.google.android.c2dm.intent.RECEIVE";
		public const string EXTRA_REGISTRATION_ID = "registration_id";
		public const string PERMISSION_GCM_INTENTS = "com.google.android.c2dm.permission.SEND";
	}
}
