using Android.Views;

namespace XamarinAndroidPhotoViewer
{
	/// <summary>
	/// Turns the photo view's touches into drags, flings and pinch scales for its listener.
	/// </summary>
	public interface IGestureDetector
	{
		bool OnTouchEvent (MotionEvent ev);

		bool IsScaling ();

		void SetOnGestureListener (IOnGestureListener listener);
	}
}
