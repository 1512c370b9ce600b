// Stand-in for the support ActionBar: title and home button flags the screen shows.
namespace Android.Support.V7.App
{
	public class ActionBar : Java.Lang.Object
	{
		public string Title { get; set; }

		internal bool HomeAsUp { get; private set; }

		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;

		public void SetHomeButtonEnabled(bool enabled) { }
	}
}
