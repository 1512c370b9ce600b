// Stand-in for the Support library's DrawerLayout: the first child is the content, the others are drawers; opening and closing end on the UI queue, as after the slide.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Widget
{
	public class DrawerLayout : ViewGroup
	{
		public interface IDrawerListener
		{
			void OnDrawerClosed(Android.Views.View drawerView);
			void OnDrawerOpened(Android.Views.View drawerView);
			void OnDrawerSlide(Android.Views.View drawerView, float slideOffset);
			void OnDrawerStateChanged(int newState);
		}

		public class DrawerClosedEventArgs : EventArgs
		{
			public DrawerClosedEventArgs(Android.Views.View drawerView) { DrawerView = drawerView; }

			public Android.Views.View DrawerView { get; }
		}

		public class DrawerOpenedEventArgs : EventArgs
		{
			public DrawerOpenedEventArgs(Android.Views.View drawerView) { DrawerView = drawerView; }

			public Android.Views.View DrawerView { get; }
		}

		readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();
		bool _open;

		public DrawerLayout(Context context) : base(context) { }
		public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<DrawerClosedEventArgs> DrawerClosed;
		public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;

		public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);

		/// <summary>
		/// The gravity is ignored, unlike Android, which asks about the drawer at that edge: one
		/// flag stands for every drawer.
		/// </summary>
		public bool IsDrawerOpen(int drawerGravity) => _open;

		// A closed drawer is invisible, as Android's layout leaves it.
		public override void AddView(Android.Views.View child, int index)
		{
			base.AddView(child, index);
			ShowDrawers();
		}

		public void OpenDrawer(int gravity)
		{
			if (_open)
				return;
			_open = true;
			ShowDrawers();
			Post(() =>
			{
				// Listeners hear only of opening and closing, never of slide offsets or state
				// changes as on Android.
				var drawer = GetChildAt(1);
				foreach (var listener in _listeners.ToArray())
					listener.OnDrawerOpened(drawer);
				DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(drawer));
			});
		}

		public void CloseDrawers()
		{
			if (!_open)
				return;
			_open = false;
			Post(() =>
			{
				ShowDrawers();
				var drawer = GetChildAt(1);
				foreach (var listener in _listeners.ToArray())
					listener.OnDrawerClosed(drawer);
				DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(drawer));
			});
		}

		void ShowDrawers()
		{
			for (var i = 1; i < ChildCount; i++)
				GetChildAt(i).Visibility = _open ? ViewStates.Visible : ViewStates.Invisible;
		}
	}
}
