// Stand-in for Android's pixel Format values used as drawable opacity.
namespace Android.Graphics
{
	public enum Format
	{
		Opaque = -1,
		Transparent = -2,
		Translucent = -3
	}
}
