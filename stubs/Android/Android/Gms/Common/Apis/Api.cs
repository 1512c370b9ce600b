// Stand-in for a Google Play services API key (what GoogleApiClient.Builder.AddApi is given).
namespace Android.Gms.Common.Apis
{
	public class Api : Java.Lang.Object
	{
	}
}
