// Stand-in for the result of a Google Play services call.
namespace Android.Gms.Common.Apis
{
	public interface IResult
	{
	}
}
