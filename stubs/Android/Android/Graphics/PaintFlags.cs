// Stand-in for Android's PaintFlags.
namespace Android.Graphics
{
	public enum PaintFlags
	{
		AntiAlias = 1
	}
}
