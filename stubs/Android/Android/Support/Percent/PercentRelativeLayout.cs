// Stand-in for the Support Percent library's PercentRelativeLayout: a relative layout whose children's params carry a width percentage.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Support.Percent
{
	public class PercentRelativeLayout : RelativeLayout
	{
		public new class LayoutParams : RelativeLayout.LayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }

			public PercentLayoutHelper.PercentLayoutInfo PercentLayoutInfo { get; } = new PercentLayoutHelper.PercentLayoutInfo();
		}

		public PercentRelativeLayout(Context context) : base(context) { }
		public PercentRelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public override Android.Views.ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
	}
}
