using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace XamarinAndroidPhotoViewer
{
	/// <summary>
	/// The gallery's photo view: an image view the gallery fills with a photo and reads it back
	/// from (Drawable) to save or share it. A pinch zooms the photo about the fingers' centre, from
	/// its fitted size (the view's) up to MAX_SCALE; a drag pans it while zoomed, inside the photo's
	/// edges; a fling goes on panning until the scroller stops.
	/// </summary>
	public class PhotoView : ImageView, IOnGestureListener
	{
		private const float MAX_SCALE = 3f;

		private const int FRAME_MILLIS = 16;

		private readonly IGestureDetector _gestureDetector;

		private readonly Matrix _matrix = new Matrix ();

		private GingerScroller _scroller;

		private float _scale = 1f;

		/// <summary>
		/// Where the zoomed photo's top left corner is in the view.
		/// </summary>
		private float _offsetX, _offsetY;

		public PhotoView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			_gestureDetector = VersionedGestureDetector.NewInstance (context, this);
		}

		public override bool OnTouchEvent (MotionEvent e)
		{
			// A finger down stops the photo's fling.
			if (e.ActionMasked == MotionEventActions.Down) {
				_scroller?.ForceFinished (true);
			}
			return _gestureDetector.OnTouchEvent (e);
		}

		public void OnDrag (float dx, float dy)
		{
			// While two fingers zoom, the one that moves does not pan.
			if (!_gestureDetector.IsScaling ()) {
				MoveTo (_offsetX + dx, _offsetY + dy);
			}
		}

		public void OnFling (float velocityX, float velocityY)
		{
			var scroller = _scroller = new IcsScroller (Context);
			scroller.Fling ((int)Math.Round (_offsetX), (int)Math.Round (_offsetY), (int)velocityX, (int)velocityY, (int)(Width - Width * _scale), 0, (int)(Height - Height * _scale), 0);

			void Step ()
			{
				if (scroller.ComputeScrollOffset ()) {
					MoveTo (scroller.CurrX, scroller.CurrY);
					PostDelayed (Step, FRAME_MILLIS);
				}
			}
			Post (Step);
		}

		public void OnScale (float scaleFactor, float focusX, float focusY)
		{
			var scale = Math.Max (1f, Math.Min (MAX_SCALE, _scale * scaleFactor));
			// The point of the photo under the fingers' centre stays under it.
			var ratio = scale / _scale;
			_scale = scale;
			MoveTo (focusX - (focusX - _offsetX) * ratio, focusY - (focusY - _offsetY) * ratio);
		}

		/// <summary>
		/// Puts the zoomed photo's corner there, keeping its edges at or beyond the view's, and
		/// shows it so.
		/// </summary>
		private void MoveTo (float x, float y)
		{
			_offsetX = Math.Max (Width - Width * _scale, Math.Min (0, x));
			_offsetY = Math.Max (Height - Height * _scale, Math.Min (0, y));
			_matrix.SetScale (_scale, _scale);
			_matrix.PostTranslate (_offsetX, _offsetY);
			ImageMatrix = _matrix;
		}
	}
}
