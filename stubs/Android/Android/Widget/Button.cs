// Stand-in for Android's Button.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
	public class Button : TextView
	{
		public Button(Context context) : base(context) { }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
		/// <summary>
		/// Style arguments are ignored here; Android applies them.
		/// </summary>
		public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}
}
