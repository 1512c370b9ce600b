// Stand-in for Android's LinearLayout: children in order, no measuring.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class LinearLayout : ViewGroup
	{
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
		}

		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Orientation Orientation { get; set; }

		/// <summary>
		/// Ignores attrs: each child gets match-parent width and wrap-content height, where Android
		/// reads layout_width and layout_height.
		/// </summary>
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
	}
}
