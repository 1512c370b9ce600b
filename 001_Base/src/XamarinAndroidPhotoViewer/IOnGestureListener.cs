namespace XamarinAndroidPhotoViewer
{
	/// <summary>
	/// What the photo view is told by its gesture detector.
	/// </summary>
	public interface IOnGestureListener
	{
		/// <summary>
		/// The finger moved by dx, dy pixels since the last drag.
		/// </summary>
		void OnDrag (float dx, float dy);

		/// <summary>
		/// The finger lifted while moving this fast (pixels per second).
		/// </summary>
		void OnFling (float velocityX, float velocityY);

		/// <summary>
		/// The fingers' span grew by scaleFactor about their centre.
		/// </summary>
		void OnScale (float scaleFactor, float focusX, float focusY);
	}
}
