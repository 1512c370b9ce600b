// Stand-in for the support Fragment: a piece of a screen, moved through Android's lifecycle by its FragmentManager.
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
	public class Fragment : Java.Lang.Object
	{
		internal enum State { Initializing, Created, ActivityCreated, Started, Resumed }

		FragmentManager _childFragmentManager;

		public Fragment() { }

		/// <summary>
		/// Both arguments are ignored; there is no Java peer to wrap.
		/// </summary>
		public Fragment(IntPtr javaReference, JniHandleOwnership transfer) { }

		internal State LifecycleState { get; set; }
		internal int ContainerId { get; set; }

		public Bundle Arguments { get; set; }

		public FragmentActivity Activity { get; internal set; }

		public Context Context => Activity;

		/// <summary>
		/// When detached this throws InvalidOperationException; Android throws
		/// IllegalStateException.
		/// </summary>
		public Resources Resources => Activity?.Resources ?? throw new InvalidOperationException("Fragment " + this + " not attached to Activity");

		public Android.Views.View View { get; internal set; }

		public FragmentManager FragmentManager { get; internal set; }

		public FragmentManager ChildFragmentManager => _childFragmentManager ??= new FragmentManager(Activity, this);

		internal FragmentManager ChildManagerOrNull => _childFragmentManager;

		public string Tag { get; internal set; }

		public bool IsAdded { get; internal set; }

		public bool IsRemoving { get; internal set; }

		public bool IsResumed => LifecycleState == State.Resumed;

		public bool HasOptionsMenu { get; set; }

		public virtual bool UserVisibleHint { get; set; } = true;

		internal bool MenuVisible { get; private set; } = true;

		/// <summary>
		/// Only the flag changes; unlike Android, the activity's options menu is not invalidated
		/// here.
		/// </summary>
		public virtual void SetMenuVisibility(bool menuVisible) => MenuVisible = menuVisible;

		public string GetString(int resId) => Resources.GetString(resId);

		public void StartActivity(Intent intent) => Activity.StartActivity(intent);

		public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);

		public virtual void OnAttach(Context context) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }
		public virtual void OnDetach() { }
		public virtual void OnSaveInstanceState(Bundle outState) { }
		public virtual void OnLowMemory() { }
		public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
		public virtual void OnPrepareOptionsMenu(IMenu menu) { }
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		// Where the view goes: DialogFragment keeps it in its dialog instead of a container.
		internal virtual void PerformCreateView(ViewGroup container)
		{
			View = OnCreateView(LayoutInflater.From(Activity), container, null);
			if (View != null && container != null)
			{
				// A fragment's view covers the views added to its container before it.
				View.CoversSiblings = true;
				container.AddView(View);
			}
			if (View != null)
				OnViewCreated(View, null);
		}

		internal virtual void PerformDestroyView()
		{
			OnDestroyView();
			(View?.Parent as ViewGroup)?.RemoveView(View);
			View = null;
		}
	}
}
