// Stand-in for Android's Manifest permission names.
namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string GetAccounts = "android.permission.GET_ACCOUNTS";
			public const string WakeLock = "android.permission.WAKE_LOCK";
		}
	}
}
