// Stand-in for Android's Path: nothing is drawn, so the points are not kept.
namespace Android.Graphics
{
	public class Path : Java.Lang.Object
	{
		public void MoveTo(float x, float y) { }

		public void LineTo(float x, float y) { }

		public void Close() { }
	}
}
