// Stand-in for the support FragmentManager: added fragments, the back stack, and moving fragments with their host's state.
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity _activity;
		readonly Fragment _parent;
		readonly List<Fragment> _added = new List<Fragment>();
		readonly List<FragmentTransaction> _backStack = new List<FragmentTransaction>();
		readonly List<FragmentTransaction> _pending = new List<FragmentTransaction>();
		int _nextId;

		internal FragmentManager(FragmentActivity activity, Fragment parent)
		{
			_activity = activity;
			_parent = parent;
		}

		public int BackStackEntryCount => _backStack.Count;

		public IList<Fragment> Fragments => _added.ToList();

		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

		// Added fragments first, then those the back stack keeps.
		public Fragment FindFragmentByTag(string tag) =>
			_added.LastOrDefault(f => f.Tag == tag) ?? Kept().LastOrDefault(f => f.Tag == tag);

		public void PopBackStack() => Looper.MainLooper.Post(() => PopBackStackImmediate());

		public bool PopBackStackImmediate()
		{
			ExecutePendingTransactions();
			if (_backStack.Count == 0)
				return false;
			var record = _backStack[_backStack.Count - 1];
			_backStack.RemoveAt(_backStack.Count - 1);
			foreach (var op in Enumerable.Reverse(record.Ops))
			{
				switch (op.Command)
				{
					case FragmentTransaction.Command.Add:
						Remove(op.Fragment, false);
						break;
					case FragmentTransaction.Command.Replace:
						Remove(op.Fragment, false);
						foreach (var f in op.Removed)
							Add(f, f.ContainerId, f.Tag);
						break;
					case FragmentTransaction.Command.Remove:
						Add(op.Fragment, op.Fragment.ContainerId, op.Fragment.Tag);
						break;
				}
			}
			_activity.InvalidateOptionsMenu();
			return true;
		}

		public bool ExecutePendingTransactions()
		{
			var any = false;
			while (_pending.Count > 0)
			{
				var t = _pending[0];
				Execute(t);
				any = true;
			}
			return any;
		}

		IEnumerable<Fragment> Kept() => _backStack.SelectMany(t => t.Ops.SelectMany(o => o.Removed.Append(o.Fragment)));

		internal int Enqueue(FragmentTransaction transaction)
		{
			_pending.Add(transaction);
			Looper.MainLooper.Post(() =>
			{
				if (_pending.Contains(transaction))
					Execute(transaction);
			});
			return transaction.AddedToBackStack ? _nextId++ : -1;
		}

		internal void Execute(FragmentTransaction transaction)
		{
			_pending.Remove(transaction);
			var keep = transaction.AddedToBackStack;
			foreach (var op in transaction.Ops)
			{
				switch (op.Command)
				{
					case FragmentTransaction.Command.Add:
						Add(op.Fragment, op.ContainerId, op.Tag);
						break;
					case FragmentTransaction.Command.Replace:
						foreach (var old in _added.Where(f => f.ContainerId == op.ContainerId).ToList())
						{
							op.Removed.Add(old);
							Remove(old, keep);
						}
						Add(op.Fragment, op.ContainerId, op.Tag);
						break;
					case FragmentTransaction.Command.Remove:
						Remove(op.Fragment, keep);
						break;
				}
			}
			if (keep)
				_backStack.Add(transaction);
			_activity.InvalidateOptionsMenu();
		}

		void Add(Fragment fragment, int containerId, string tag)
		{
			fragment.ContainerId = containerId;
			if (tag != null)
				fragment.Tag = tag;
			fragment.IsAdded = true;
			fragment.IsRemoving = false;
			// A fragment that is already added is listed a second time here; Android throws
			// IllegalStateException instead.
			_added.Add(fragment);
			MoveToState(fragment, HostState);
		}

		// A fragment the back stack keeps loses only its view; otherwise it is destroyed and detached.
		void Remove(Fragment fragment, bool keep)
		{
			if (!_added.Remove(fragment))
				return;
			fragment.IsRemoving = true;
			fragment.IsAdded = false;
			MoveToState(fragment, keep ? Fragment.State.Created : Fragment.State.Initializing);
		}

		// The state fragments follow: the activity's, or the parent fragment's.
		Fragment.State HostState
		{
			get
			{
				if (_parent != null)
					return _parent.LifecycleState;
				switch (_activity.LifecycleState)
				{
					case Android.App.Activity.State.Created:
					case Android.App.Activity.State.Stopped:
						return Fragment.State.ActivityCreated;
					case Android.App.Activity.State.Started:
					case Android.App.Activity.State.Paused:
						return Fragment.State.Started;
					case Android.App.Activity.State.Resumed:
						return Fragment.State.Resumed;
					default:
						return Fragment.State.Initializing;
				}
			}
		}

		// The host moved: every added fragment follows.
		internal void DispatchState()
		{
			foreach (var f in _added.ToList())
				MoveToState(f, HostState);
		}

		internal void MoveToState(Fragment f, Fragment.State target)
		{
			if (f.LifecycleState < Fragment.State.Created && target >= Fragment.State.Created)
			{
				f.Activity = _activity;
				f.FragmentManager = this;
				f.OnAttach(_activity);
				// Each callback here gets a null Bundle, as on a first creation, so saved state is
				// not restored the way Android does after the activity is recreated.
				f.OnCreate(null);
				f.LifecycleState = Fragment.State.Created;
			}
			if (f.LifecycleState < Fragment.State.ActivityCreated && target >= Fragment.State.ActivityCreated)
			{
				f.PerformCreateView(f.ContainerId == 0 ? null : Container(f.ContainerId));
				f.OnActivityCreated(null);
				f.LifecycleState = Fragment.State.ActivityCreated;
				f.ChildManagerOrNull?.DispatchState();
			}
			if (f.LifecycleState < Fragment.State.Started && target >= Fragment.State.Started)
			{
				f.OnStart();
				f.LifecycleState = Fragment.State.Started;
				f.ChildManagerOrNull?.DispatchState();
			}
			if (f.LifecycleState < Fragment.State.Resumed && target >= Fragment.State.Resumed)
			{
				f.OnResume();
				f.LifecycleState = Fragment.State.Resumed;
				f.ChildManagerOrNull?.DispatchState();
			}
			if (f.LifecycleState == Fragment.State.Resumed && target < Fragment.State.Resumed)
			{
				f.LifecycleState = Fragment.State.Started;
				f.ChildManagerOrNull?.DispatchState();
				f.OnPause();
			}
			if (f.LifecycleState == Fragment.State.Started && target < Fragment.State.Started)
			{
				f.LifecycleState = Fragment.State.ActivityCreated;
				f.ChildManagerOrNull?.DispatchState();
				f.OnStop();
			}
			if (f.LifecycleState == Fragment.State.ActivityCreated && target < Fragment.State.ActivityCreated)
			{
				f.LifecycleState = Fragment.State.Created;
				f.ChildManagerOrNull?.DispatchState();
				f.PerformDestroyView();
			}
			if (f.LifecycleState == Fragment.State.Created && target < Fragment.State.Created)
			{
				f.LifecycleState = Fragment.State.Initializing;
				f.ChildManagerOrNull?.DispatchState();
				f.OnDestroy();
				f.OnDetach();
			}
		}

		// The container view: in the parent fragment's view, else in the activity's.
		ViewGroup Container(int id) => _parent != null ? _parent.View?.FindViewById<ViewGroup>(id) : _activity.FindViewById<ViewGroup>(id);

		// Fragments with a menu, in order, with their children.
		internal IEnumerable<Fragment> MenuFragments() =>
			_added.Where(f => f.LifecycleState >= Fragment.State.ActivityCreated && f.MenuVisible).SelectMany(f =>
				(f.HasOptionsMenu ? new[] { f } : new Fragment[0]).Concat(f.ChildManagerOrNull?.MenuFragments() ?? new Fragment[0]));
	}
}
