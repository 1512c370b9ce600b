// Stand-in for the support FragmentActivity: an activity whose fragments follow its lifecycle, back stack and options menu.
using System.Linq;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	public class FragmentActivity : Android.App.Activity
	{
		FragmentManager _fragments;

		public FragmentManager SupportFragmentManager => _fragments ??= new FragmentManager(this, null);

		public override void OnBackPressed()
		{
			if (!SupportFragmentManager.PopBackStackImmediate())
				base.OnBackPressed();
		}

		/// <summary>
		/// Here and in OnPrepareOptionsMenu only the activity's own result is returned; on Android,
		/// fragments that add items also make the menu show.
		/// </summary>
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			var show = base.OnCreateOptionsMenu(menu);
			foreach (var f in SupportFragmentManager.MenuFragments())
				f.OnCreateOptionsMenu(menu, MenuInflater);
			return show;
		}

		public override bool OnPrepareOptionsMenu(IMenu menu)
		{
			var show = base.OnPrepareOptionsMenu(menu);
			foreach (var f in SupportFragmentManager.MenuFragments())
				f.OnPrepareOptionsMenu(menu);
			return show;
		}

		internal override bool PerformOptionsItemSelected(IMenuItem item) =>
			base.PerformOptionsItemSelected(item) || SupportFragmentManager.MenuFragments().Any(f => f.OnOptionsItemSelected(item));

		internal override void PerformCreate(Bundle state)
		{
			base.PerformCreate(state);
			SupportFragmentManager.DispatchState();
		}

		// As on Android, transactions committed in OnCreate run before the activity starts.
		internal override void PerformStart()
		{
			SupportFragmentManager.ExecutePendingTransactions();
			base.PerformStart();
			SupportFragmentManager.DispatchState();
		}

		internal override void PerformResume()
		{
			base.PerformResume();
			SupportFragmentManager.DispatchState();
		}

		internal override void PerformPause()
		{
			base.PerformPause();
			SupportFragmentManager.DispatchState();
		}

		internal override void PerformStop()
		{
			base.PerformStop();
			SupportFragmentManager.DispatchState();
		}

		internal override void PerformDestroy()
		{
			base.PerformDestroy();
			SupportFragmentManager.DispatchState();
		}
	}
}
