// Stand-in for Google Play services' connection result: connecting always succeeds.
namespace Android.Gms.Common
{
	public class ConnectionResult : Java.Lang.Object
	{
		public const int Success = 0;

		public bool IsSuccess => ErrorCode == Success;
		public int ErrorCode => Success;
		public string ErrorMessage => null;
	}
}
