// Stand-in for Android's ImageButton.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		/// <summary>
		/// Style arguments are ignored here; Android applies them.
		/// </summary>
		public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}
}
