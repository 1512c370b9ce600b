// Stand-in for Android's Configuration: the locale resources are chosen by.
namespace Android.Content.Res
{
	public class Configuration : Java.Lang.Object
	{
		public Java.Util.Locale Locale { get; set; }
	}
}
