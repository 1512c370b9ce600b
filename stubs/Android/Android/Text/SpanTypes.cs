// Stand-in for Android's SpanTypes.
namespace Android.Text
{
	public enum SpanTypes
	{
		ExclusiveExclusive = 33
	}
}
