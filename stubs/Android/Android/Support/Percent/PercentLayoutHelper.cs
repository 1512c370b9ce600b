// Stand-in for the Support Percent library's PercentLayoutHelper: the percentages a child's layout params carry.
namespace Android.Support.Percent
{
	public class PercentLayoutHelper : Java.Lang.Object
	{
		public class PercentLayoutInfo : Java.Lang.Object
		{
			public float WidthPercent { get; set; } = -1;
		}
	}
}
