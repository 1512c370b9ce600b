// Stand-in for the support FragmentStatePagerAdapter: pages are fragments added to the pager's container, as Android does.
using System.Collections.Generic;
using Android.Views;

namespace Android.Support.V4.App
{
	public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
	{
		readonly FragmentManager _fragmentManager;
		readonly Dictionary<int, Fragment> _fragments = new Dictionary<int, Fragment>();
		FragmentTransaction _transaction;
		Fragment _primary;

		protected FragmentStatePagerAdapter(FragmentManager fm) { _fragmentManager = fm; }

		public abstract Fragment GetItem(int position);

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			if (_fragments.TryGetValue(position, out var existing))
				return existing;
			_transaction ??= _fragmentManager.BeginTransaction();
			var fragment = GetItem(position);
			fragment.SetMenuVisibility(false);
			fragment.UserVisibleHint = false;
			_fragments[position] = fragment;
			_transaction.Add(container.Id, fragment);
			return fragment;
		}

		/// <summary>
		/// Unlike Android, the removed fragment's state is not saved, so a page that GetItem makes
		/// again starts fresh.
		/// </summary>
		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
		{
			_transaction ??= _fragmentManager.BeginTransaction();
			_fragments.Remove(position);
			_transaction.Remove((Fragment)@object);
		}

		public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
		{
			var fragment = (Fragment)@object;
			if (fragment == _primary)
				return;
			if (_primary != null)
			{
				_primary.SetMenuVisibility(false);
				_primary.UserVisibleHint = false;
			}
			if (fragment != null)
			{
				fragment.SetMenuVisibility(true);
				fragment.UserVisibleHint = true;
			}
			_primary = fragment;
		}

		public override void FinishUpdate(ViewGroup container)
		{
			if (_transaction == null)
				return;
			var transaction = _transaction;
			_transaction = null;
			transaction.CommitNow();
		}

		public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
	}
}
