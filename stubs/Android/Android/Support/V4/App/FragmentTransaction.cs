// Stand-in for the support FragmentTransaction: operations kept until Commit, then run on the UI queue; animations ignored.
using System.Collections.Generic;

namespace Android.Support.V4.App
{
	public class FragmentTransaction : Java.Lang.Object
	{
		public const int TransitNone = 0;
		public const int TransitFragmentOpen = 4097;

		internal enum Command { Add, Replace, Remove }

		internal sealed class Op
		{
			public Command Command;
			public Fragment Fragment;
			public int ContainerId;
			public string Tag;
			// Fragments a Replace took out (put back when the back stack pops).
			public List<Fragment> Removed = new List<Fragment>();
		}

		readonly FragmentManager _manager;
		bool _committed;

		internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

		internal List<Op> Ops { get; } = new List<Op>();
		internal bool AddedToBackStack { get; private set; }
		internal string Name { get; private set; }

		FragmentTransaction Do(Command command, int containerId, Fragment fragment, string tag)
		{
			Ops.Add(new Op { Command = command, ContainerId = containerId, Fragment = fragment, Tag = tag });
			return this;
		}

		public FragmentTransaction Add(Fragment fragment, string tag) => Do(Command.Add, 0, fragment, tag);
		public FragmentTransaction Add(int containerViewId, Fragment fragment) => Do(Command.Add, containerViewId, fragment, null);
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Do(Command.Add, containerViewId, fragment, tag);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Do(Command.Replace, containerViewId, fragment, null);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Do(Command.Replace, containerViewId, fragment, tag);
		public FragmentTransaction Remove(Fragment fragment) => Do(Command.Remove, 0, fragment, null);

		public FragmentTransaction AddToBackStack(string name)
		{
			AddedToBackStack = true;
			Name = name;
			return this;
		}

		public FragmentTransaction SetTransition(int transit) => this;

		public int Commit() => CommitInternal();

		public int CommitAllowingStateLoss() => CommitInternal();

		/// <summary>
		/// Runs at once without marking the transaction committed, and keeps it on the back stack
		/// if asked; Android throws IllegalStateException for a back-stack transaction or a second
		/// commit.
		/// </summary>
		public void CommitNow() => _manager.Execute(this);

		int CommitInternal()
		{
			if (_committed)
				throw new Java.Lang.IllegalStateException("commit already called");
			_committed = true;
			return _manager.Enqueue(this);
		}
	}
}
