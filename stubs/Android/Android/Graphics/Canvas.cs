// Stand-in for Android's Canvas: draws nothing.
namespace Android.Graphics
{
	public class Canvas : Java.Lang.Object
	{
		public void DrawColor(Color color) { }

		public void DrawPath(Path path, Paint paint) { }
	}
}
