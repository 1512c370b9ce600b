// Stand-in for the support ActionBar over a Toolbar: title and the home-as-up navigation.
using Android.Support.V7.Widget;
using Android.Views;

namespace Android.Support.V7.App
{
	public class ActionBar : Java.Lang.Object
	{
		// android.R.id.home
		internal const int HomeId = 16908332;

		readonly AppCompatActivity _activity;
		readonly Toolbar _toolbar;

		internal ActionBar(AppCompatActivity activity, Toolbar toolbar)
		{
			_activity = activity;
			_toolbar = toolbar;
		}

		public string Title
		{
			get => _toolbar.Title;
			set => _toolbar.Title = value;
		}

		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
		{
			if (showHomeAsUp)
				_toolbar.SetNavigationOnClickListener(new HomeListener(_activity));
		}

		public void SetHomeButtonEnabled(bool enabled) { }

		sealed class HomeListener : Java.Lang.Object, View.IOnClickListener
		{
			readonly AppCompatActivity _activity;

			public HomeListener(AppCompatActivity activity) { _activity = activity; }

			public void OnClick(View v)
			{
				var menu = new MenuBuilder(_activity);
				_activity.PerformOptionsItemSelected(menu.Add(0, HomeId, 0, ""));
			}
		}
	}
}
