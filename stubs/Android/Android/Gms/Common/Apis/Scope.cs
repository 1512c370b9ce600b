// Stand-in for an OAuth scope asked of Google sign-in.
namespace Android.Gms.Common.Apis
{
	public class Scope : Java.Lang.Object
	{
		public Scope(string scopeUri)
		{
		}
	}
}
