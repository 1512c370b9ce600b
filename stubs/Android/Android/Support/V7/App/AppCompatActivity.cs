// Stand-in for AppCompatActivity: a FragmentActivity with a support action bar.
namespace Android.Support.V7.App
{
	public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
	{
		ActionBar _actionBar;

		public ActionBar SupportActionBar => _actionBar;
	}
}
