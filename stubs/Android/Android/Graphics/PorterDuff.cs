// Stand-in for Android's PorterDuff (colour filter modes).
namespace Android.Graphics
{
	public class PorterDuff : Java.Lang.Object
	{
		public enum Mode
		{
			SrcIn
		}
	}
}
