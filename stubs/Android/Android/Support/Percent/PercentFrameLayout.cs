// Stand-in for the Support Percent library's PercentFrameLayout: a frame whose children's params carry a width percentage.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Support.Percent
{
	public class PercentFrameLayout : FrameLayout
	{
		public new class LayoutParams : FrameLayout.LayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }

			public PercentLayoutHelper.PercentLayoutInfo PercentLayoutInfo { get; } = new PercentLayoutHelper.PercentLayoutInfo();
		}

		public PercentFrameLayout(Context context) : base(context) { }
		public PercentFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public override Android.Views.ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
	}
}
