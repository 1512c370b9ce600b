// Stand-in for Android's ProgressBar: shown as a spinner, or as its progress when it has a maximum.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int Progress { get; set; }
		public int Max { get; set; } = 100;

		internal override string ScreenText => Progress == 0 ? "(loading)" : "(progress " + Progress + "/" + Max + ")";
	}
}
