// Stand-in for Android's Canvas: draws nothing.
namespace Android.Graphics
{
	public class Canvas : Java.Lang.Object
	{
		public void DrawColor(Color color) { }

		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }

		public void DrawPath(Path path, Paint paint) { }
	}
}
