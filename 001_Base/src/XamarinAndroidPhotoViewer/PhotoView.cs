using Android.Content;
using Android.Util;
using Android.Widget;

namespace XamarinAndroidPhotoViewer
{
	/// <summary>
	/// The gallery's photo view: an image view the gallery fills with a photo and reads it back
	/// from (Drawable) to save or share it.
	/// </summary>
	public class PhotoView : ImageView
	{
		public PhotoView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}
	}
}
