// Stand-in for Android's Window: the decor view and window flags, kept but not drawn.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
	public class Window : Java.Lang.Object
	{
		public Window(Context context) { DecorView = new FrameLayoutDecor(context); }

		public View DecorView { get; }

		public WindowManagerFlags Flags { get; private set; }

		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { Flags = (Flags & ~mask) | (flags & mask); }

		public void SetStatusBarColor(Color color) { }

		public void SetLayout(int width, int height) { }

		public void SetBackgroundDrawable(Drawable drawable) { }

		public void SetDimAmount(float amount) { }

		public bool RequestFeature(WindowFeatures featureId) => true;

		sealed class FrameLayoutDecor : ViewGroup
		{
			public FrameLayoutDecor(Context context) : base(context) { }
		}
	}
}
