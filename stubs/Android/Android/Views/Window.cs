// Stand-in for Android's Window: holds the decor view; window flags and looks are not kept.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
	public class Window : Java.Lang.Object
	{
		public Window(Context context) { DecorView = new Android.Widget.FrameLayout(context); }

		public View DecorView { get; }

		public void SetContentView(int layoutResID)
		{
			var decor = (ViewGroup)DecorView;
			decor.RemoveAllViews();
			LayoutInflater.From(DecorView.Context).Inflate(layoutResID, decor, true);
		}

		public void SetContentView(View view)
		{
			var decor = (ViewGroup)DecorView;
			decor.RemoveAllViews();
			decor.AddView(view);
		}

		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }

		public void SetStatusBarColor(Color color) { }

		public void SetLayout(int width, int height) { }

		public void SetBackgroundDrawable(Drawable drawable) { }

		public void SetDimAmount(float amount) { }

		/// <summary>
		/// Always true here; Android returns false for an unsupported feature and throws once
		/// content has been set.
		/// </summary>
		public bool RequestFeature(WindowFeatures featureId) => true;
	}
}
