// Stand-in for the Support library's RecyclerView: a holder is created and bound for every position, on the UI queue after the adapter is set or notified; scrolling is by position only.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
	public class RecyclerView : ViewGroup
	{
		public const int ScrollStateIdle = 0;
		public const int ScrollStateDragging = 1;
		public const int NoPosition = -1;

		public abstract class Adapter : Java.Lang.Object
		{
			internal readonly List<RecyclerView> Views = new List<RecyclerView>();

			public abstract int ItemCount { get; }
			public bool HasStableIds { get; set; }

			public virtual int GetItemViewType(int position) => 0;
			// Android's NO_ID; stable ids are not used here.
			public virtual long GetItemId(int position) => -1;
			public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
			public abstract void OnBindViewHolder(ViewHolder holder, int position);
			public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }
			public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }

			// Every change rebinds the whole list, as a data set change does.
			public void NotifyDataSetChanged()
			{
				foreach (var view in Views)
					view.ScheduleLayout();
			}

			public void NotifyItemChanged(int position) => NotifyDataSetChanged();
			public void NotifyItemInserted(int position) => NotifyDataSetChanged();
			public void NotifyItemRemoved(int position) => NotifyDataSetChanged();
			public void NotifyItemRangeInserted(int positionStart, int itemCount) => NotifyDataSetChanged();
		}

		public abstract class ViewHolder : Java.Lang.Object
		{
			protected ViewHolder(View itemView) { ItemView = itemView; }

			public View ItemView { get; }
			public int LayoutPosition { get; internal set; } = NoPosition;
			internal int ItemViewType;
		}

		public class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
		}

		public class State : Java.Lang.Object
		{
		}

		public abstract class LayoutManager : Java.Lang.Object
		{
			internal RecyclerView Owner;

			public bool AutoMeasureEnabled { get; set; }

			public View FindViewByPosition(int position) => Owner?.HolderAt(position)?.ItemView;

			public virtual void ScrollToPosition(int position) => Owner?.MoveTo(position);

			/// <summary>
			/// Jumps straight to the position with no animation and no OnScrolled or scroll-state
			/// callbacks in this stub, unlike Android's LinearLayoutManager, which scrolls there
			/// smoothly and reports the scroll to its listeners.
			/// </summary>
			public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position) => recyclerView.MoveTo(position);
		}

		public abstract class OnScrollListener : Java.Lang.Object
		{
			public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
			public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
		}

		readonly List<ViewHolder> _holders = new List<ViewHolder>();
		readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
		Adapter _adapter;
		LayoutManager _layout;
		bool _layoutPending;
		// The first position on screen; the screen reaches from it to the end of the list.
		int _first;

		public RecyclerView(Context context) : base(context) { }
		public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		/// <summary>
		/// defStyle is ignored in this stub, unlike Android, which passes it on so the style
		/// attribute is applied.
		/// </summary>
		public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }
		protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public bool HasFixedSize { get; set; }
		public bool NestedScrollingEnabled { get; set; } = true;

		public void SetAdapter(Adapter adapter) => SwapAdapter(adapter, true);

		// Without removeAndRecycleExistingViews the new adapter binds the holders it finds, as Android's swap does.
		public void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews)
		{
			if (removeAndRecycleExistingViews)
				Recycle(_holders);
			_adapter?.Views.Remove(this);
			_adapter = adapter;
			_adapter?.Views.Add(this);
			ScheduleLayout();
		}

		public LayoutManager GetLayoutManager() => _layout;

		public void SetLayoutManager(LayoutManager layout)
		{
			_layout = layout;
			if (layout != null)
				layout.Owner = this;
			ScheduleLayout();
		}

		public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);

		public void ScrollToPosition(int position) => _layout?.ScrollToPosition(position);

		public void SmoothScrollToPosition(int position) => _layout?.SmoothScrollToPosition(this, null, position);

		// No pixels here: a scroll by pixels moves nothing.
		public void SmoothScrollBy(int dx, int dy) { }

		/// <summary>
		/// Always false and moves nothing in this stub, unlike Android, where a velocity above the
		/// minimum starts a fling and the call returns true.
		/// </summary>
		public virtual bool Fling(int velocityX, int velocityY) => false;

		public virtual void OnScrollStateChanged(int state) { }

		public bool CanScrollVertically(int direction) => Vertical && CanScroll(direction);

		/// <summary>
		/// Counted as whole item widths from the first position in this stub, unlike Android, whose
		/// layout manager gives the offset in pixels of the laid-out content.
		/// </summary>
		public int ComputeHorizontalScrollOffset() => Vertical ? 0 : _first * Width;

		// For the launcher: the user scrolls a list to its end (direction 1) or back to its start (-1), a carousel by one item.
		public void ScrollByUser(int direction)
		{
			var from = _first;
			DispatchScrollState(ScrollStateDragging);
			MoveTo(!Vertical ? _first + direction : direction > 0 ? _holders.Count - 1 : 0);
			var delta = Math.Sign(_first - from) * (Vertical ? Height : Width);
			foreach (var listener in _scrollListeners.ToArray())
				listener.OnScrolled(this, Vertical ? 0 : delta, Vertical ? delta : 0);
			DispatchScrollState(ScrollStateIdle);
		}

		internal int FirstVisible => _holders.Count == 0 ? NoPosition : _first;

		internal int LastVisible => _holders.Count - 1;

		internal ViewHolder HolderAt(int position) => position >= 0 && position < _holders.Count ? _holders[position] : null;

		// Before a pending layout the position waits for it, as Android's pending scroll does.
		internal void MoveTo(int position) => _first = _layoutPending ? position : Math.Max(0, Math.Min(position, _holders.Count - 1));

		bool Vertical => (_layout as LinearLayoutManager)?.Orientation != LinearLayoutManager.Horizontal;

		bool CanScroll(int direction) => direction > 0 ? _first < _holders.Count - 1 : _first > 0;

		void DispatchScrollState(int state)
		{
			OnScrollStateChanged(state);
			foreach (var listener in _scrollListeners.ToArray())
				listener.OnScrollStateChanged(this, state);
		}

		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

		// A layout pass runs once on the UI queue after any number of changes, as on Android.
		void ScheduleLayout()
		{
			if (_layoutPending)
				return;
			_layoutPending = true;
			Post(Layout);
		}

		void Layout()
		{
			_layoutPending = false;
			var old = new List<ViewHolder>(_holders);
			_holders.Clear();
			var count = _adapter == null || _layout == null ? 0 : _adapter.ItemCount;
			for (var position = 0; position < count; position++)
			{
				var type = _adapter.GetItemViewType(position);
				var holder = old.Find(h => h.ItemViewType == type);
				if (holder != null)
					old.Remove(holder);
				else
				{
					holder = _adapter.OnCreateViewHolder(this, type);
					holder.ItemViewType = type;
				}
				holder.LayoutPosition = position;
				_holders.Add(holder);
				_adapter.OnBindViewHolder(holder, position);
			}
			Recycle(old);
			for (var i = 0; i < _holders.Count; i++)
			{
				var view = _holders[i].ItemView;
				var attached = view.Parent == this;
				if (attached)
					RemoveView(view);
				if (!(view.LayoutParameters is LayoutParams))
					view.LayoutParameters = new LayoutParams(view.LayoutParameters?.Width ?? LayoutParams.MatchParent, view.LayoutParameters?.Height ?? LayoutParams.WrapContent);
				AddView(view, i);
				if (!attached)
					_adapter.OnViewAttachedToWindow(_holders[i]);
			}
			MoveTo(_first);
		}

		void Recycle(List<ViewHolder> holders)
		{
			foreach (var holder in holders)
			{
				RemoveView(holder.ItemView);
				holder.LayoutPosition = NoPosition;
				_adapter?.OnViewDetachedFromWindow(holder);
			}
			holders.Clear();
		}
	}
}
