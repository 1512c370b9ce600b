// Stand-in for the Support Design TabLayout: tabs made from a ViewPager's page titles, kept in step with its current page.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace Android.Support.Design.Widget
{
	public class TabLayout : ViewGroup
	{
		public const int ModeScrollable = 0;
		public const int ModeFixed = 1;

		public sealed class Tab : Java.Lang.Object
		{
			internal TabLayout Parent;

			public string Text { get; set; }
			public Drawable Icon { get; private set; }
			public View CustomView { get; private set; }
			public int Position => Parent._tabs.IndexOf(this);
			public bool IsSelected => Parent._selected == this;

			public Tab SetCustomView(View view)
			{
				CustomView = view;
				return this;
			}

			public Tab SetIcon(int resId)
			{
				Icon = Parent.Resources.GetDrawable(resId);
				return this;
			}

			// Its title, or "<icon>" for a tab without one.
			internal string ScreenText => string.IsNullOrEmpty(Text) && Icon != null ? "<" + Icon.Source + ">" : Text;

			public void Select() => Parent.SelectTab(this);
		}

		readonly List<Tab> _tabs = new List<Tab>();
		Tab _selected;
		ViewPager _viewPager;

		public TabLayout(Context context) : base(context) { }
		public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public int TabMode { get; set; } = ModeFixed;

		public int TabCount => _tabs.Count;

		// The tabs in order, the selected one between asterisks.
		internal override string ScreenText => _tabs.Count == 0 ? null : string.Join(" | ", _tabs.ConvertAll(t => t.IsSelected ? "*" + t.ScreenText + "*" : t.ScreenText));

		public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

		/// <summary>
		/// Tabs are built once from the adapter's titles; unlike the real TabLayout, later changes
		/// to the adapter's pages do not rebuild them.
		/// </summary>
		public void SetupWithViewPager(ViewPager viewPager)
		{
			if (_viewPager != null)
				_viewPager.PageSelected -= PagerPageSelected;
			_viewPager = viewPager;
			_tabs.Clear();
			_selected = null;
			if (viewPager == null)
				return;
			viewPager.PageSelected += PagerPageSelected;
			var adapter = viewPager.Adapter;
			for (var i = 0; i < (adapter?.Count ?? 0); i++)
				_tabs.Add(new Tab { Parent = this, Text = adapter.GetPageTitleFormatted(i)?.ToString() });
			_selected = GetTabAt(viewPager.CurrentItem);
		}

		void SelectTab(Tab tab)
		{
			if (_selected == tab)
				return;
			_selected = tab;
			if (_viewPager != null)
				_viewPager.CurrentItem = tab.Position;
		}

		void PagerPageSelected(object sender, ViewPager.PageSelectedEventArgs e) => _selected = GetTabAt(e.Position);
	}
}
