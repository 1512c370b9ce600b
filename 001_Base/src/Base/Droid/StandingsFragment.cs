/*
 * Shows a season's group standings by hosting a SharedStandingsFragment for the season id taken
 * from its arguments. OnCreateView sets the title, inflates an empty toolbar layout and adds the
 * child fragment into its coordinator layout. From there the child loads and draws the table
 * itself, while this fragment supplies only the title, the container and the route string.
 */
using System;

using Android.OS;
using Android.Views;

using Square.Picasso;

using Plugin.Settings.Abstractions;

using GalneVel.Shared;
using GalneVel.Shared.Extensions;

using Android.Support.V4.Widget;

namespace Base.Droid
{
	public class StandingsFragment : BaseFragment
	{
		#region Internal Constants

		private const string SEASON_ID_BUNDLE_KEY               = "SeasonId";

		#endregion


		#region Private Members

		private           int                     _seasonId;
		private           SharedStandingsFragment _standingsFragment;

		#endregion


		#region Public Properties

		public override bool IsNavigationRootFragment => true;

		#endregion


		#region Constructors and Destructor

		public StandingsFragment() { }

		#endregion


		#region Public Static Methods

		public static StandingsFragment NewInstance(int seasonId)
		{
		    var fragment = new StandingsFragment();
		    var args = new Bundle();
		    args.PutInt(SEASON_ID_BUNDLE_KEY, seasonId);
		    fragment.Arguments = args;
		    return fragment;
		}

		#endregion


		#region Public Methods

		public override string OnBecomeVisible()
		{
		    return $"season/{_seasonId}/groups";
		}

		#endregion


		#region Overrides of FragmentEx

		/// <summary>
		/// Reads the season id from the arguments; without the key it stays 0.
		/// </summary>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

		    // Get arguments
            if (Arguments != null
		        && Arguments.ContainsKey(SEASON_ID_BUNDLE_KEY))
		        _seasonId = Arguments.GetInt(SEASON_ID_BUNDLE_KEY, 0);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// No view is created while the fragment is detached from an activity.
			if (Activity == null)
				return null;
		    
			Activity.SetTitle(Resource.String.groups);
			var fragmentView = inflater.Inflate(Resource.Layout.SmallToolbarEmptyFragment, container, false);

			// The child is added only once per instance, so re-creating this view does not stack a
			// second table.
			if (_standingsFragment == null)
			{
				_standingsFragment = SharedStandingsFragment.NewInstance(_seasonId);
				var tag = BaseActivity.GenerateFragmentTag(_standingsFragment, _seasonId.ToString());

				var transaction = ChildFragmentManager.BeginTransaction();
				transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitNone);
				transaction.Add(Resource.Id.coordinatorLayout, _standingsFragment, tag);
				// Allows the commit even after state has been saved; in that case the transaction
				// is not part of the saved state.
				transaction.CommitAllowingStateLoss();
			}

			return fragmentView;
		}

		public override string SetYandexMetricaAlias()
		{
			return string.Empty;
		}

		#endregion
	}
}
