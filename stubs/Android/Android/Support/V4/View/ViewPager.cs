// Stand-in for the Support library's ViewPager: asks its adapter for the current page and its neighbours on the UI queue, as a layout pass does; no swiping but the launcher's.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
	public class ViewPager : ViewGroup
	{
		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs(int position) { Position = position; }

			public int Position { get; }
		}

		readonly SortedDictionary<int, Java.Lang.Object> _items = new SortedDictionary<int, Java.Lang.Object>();
		PagerAdapter _adapter;
		int _currentItem;
		int _offscreenPageLimit = 1;
		bool _populatePending;

		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<PageSelectedEventArgs> PageSelected;

		public PagerAdapter Adapter
		{
			get => _adapter;
			set
			{
				if (_adapter != null)
				{
					_adapter.StartUpdate(this);
					foreach (var item in _items)
						_adapter.DestroyItem(this, item.Key, item.Value);
					_adapter.FinishUpdate(this);
					_items.Clear();
				}
				_adapter = value;
				_currentItem = 0;
				if (_adapter != null)
					SchedulePopulate();
			}
		}

		public int CurrentItem
		{
			get => _currentItem;
			set
			{
				if (_adapter == null || _adapter.Count <= 0)
					return;
				var item = System.Math.Max(0, System.Math.Min(value, _adapter.Count - 1));
				if (item == _currentItem)
					return;
				_currentItem = item;
				PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
				SchedulePopulate();
			}
		}

		public int OffscreenPageLimit
		{
			get => _offscreenPageLimit;
			set => _offscreenPageLimit = System.Math.Max(1, value);
		}

		public override bool OnInterceptTouchEvent(MotionEvent ev) => false;

		public override bool OnTouchEvent(MotionEvent e) => false;

		// For the launcher: the user swipes to the next (direction 1) or the previous (-1) page.
		public void ScrollByUser(int direction) => CurrentItem = _currentItem + direction;

		// Only the current page is on screen; its neighbours wait beside it.
		internal override bool IsChildOnScreen(Android.Views.View child) => _items.TryGetValue(_currentItem, out var item) && _adapter.IsViewFromObject(child, item);

		void SchedulePopulate()
		{
			if (_populatePending)
				return;
			_populatePending = true;
			Post(Populate);
		}

		void Populate()
		{
			_populatePending = false;
			if (_adapter == null)
				return;
			var count = _adapter.Count;
			var first = System.Math.Max(0, _currentItem - _offscreenPageLimit);
			var last = System.Math.Min(count - 1, _currentItem + _offscreenPageLimit);
			_adapter.StartUpdate(this);
			foreach (var item in new List<KeyValuePair<int, Java.Lang.Object>>(_items))
				if (item.Key < first || item.Key > last)
				{
					_adapter.DestroyItem(this, item.Key, item.Value);
					_items.Remove(item.Key);
				}
			if (count > 0)
			{
				// The current page first, then its neighbours, as Android does.
				Instantiate(_currentItem);
				for (var position = first; position <= last; position++)
					Instantiate(position);
				_adapter.SetPrimaryItem(this, _currentItem, _items[_currentItem]);
			}
			_adapter.FinishUpdate(this);
		}

		void Instantiate(int position)
		{
			if (!_items.ContainsKey(position))
				_items[position] = _adapter.InstantiateItem(this, position);
		}
	}
}
