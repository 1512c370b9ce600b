// Stand-in for MoPub's native ad error codes.
namespace Com.Mopub.Nativeads
{
	public sealed class NativeErrorCode : Java.Lang.Object
	{
		public static readonly NativeErrorCode NetworkNoFill = new NativeErrorCode();

		public string Name()
		{
			return "NETWORK_NO_FILL";
		}
	}
}
