// Stand-in for Android's ViewGroup: keeps its children in order; layout params are kept but unused.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public class ViewGroup : View, IViewParent
	{
		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
		}

		readonly List<View> _children = new List<View>();
		View _touchTarget;

		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int ChildCount => _children.Count;

		public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

		public virtual void AddView(View child) => AddView(child, -1);

		public virtual void AddView(View child, int index)
		{
			child.LayoutParameters ??= GenerateLayoutParams(null);
			child.Parent = this;
			_children.Insert(index < 0 ? _children.Count : index, child);
		}

		public virtual void RemoveView(View view)
		{
			if (_children.Remove(view))
				view.Parent = null;
		}

		public virtual void RemoveAllViews()
		{
			foreach (var child in _children)
				child.Parent = null;
			_children.Clear();
		}

		public void SetClipToPadding(bool clipToPadding) { }

		public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

		// As Android: the group may take a touch stream over (OnInterceptTouchEvent) before its child toward the touched view gets
		// each event; the child that takes the down gets the rest of the stream (a cancel when the group takes it over), and
		// without such a child the group handles the events itself.
		public override bool DispatchTouchEvent(MotionEvent ev)
		{
			if (ev.ActionMasked == MotionEventActions.Down)
			{
				_touchTarget = null;
				var child = _children.Find(c => IsAncestorOf(c, ev.Target));
				if (!OnInterceptTouchEvent(ev) && child != null && child.DispatchTouchEvent(ev))
				{
					_touchTarget = child;
					return true;
				}
				return OnTouchEvent(ev);
			}
			var target = _touchTarget;
			if (target == null)
				return OnTouchEvent(ev);
			if (OnInterceptTouchEvent(ev))
			{
				_touchTarget = null;
				target.DispatchTouchEvent(ev.Cancelled());
				return true;
			}
			if (ev.ActionMasked == MotionEventActions.Up || ev.ActionMasked == MotionEventActions.Cancel)
				_touchTarget = null;
			return target.DispatchTouchEvent(ev);
		}

		static bool IsAncestorOf(View view, View descendant)
		{
			for (var v = descendant; v != null; v = v.Parent as View)
				if (v == view)
					return true;
			return false;
		}

		// Whether the child is on screen for the launcher's print-out: a visible child that covers its siblings
		// (a fragment's view added over another) hides those before it; a pager shows one page of its children.
		internal virtual bool IsChildOnScreen(View child)
		{
			for (var i = _children.Count - 1; i >= 0 && _children[i] != child; i--)
				if (_children[i].CoversSiblings && _children[i].Visibility == ViewStates.Visible)
					return false;
			return true;
		}

		// The inflater asks the parent for its kind of layout params, as Android does.
		public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new MarginLayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

		internal override View FindViewTraversal(int id)
		{
			if (id == Id)
				return this;
			foreach (var child in _children)
			{
				var found = child.FindViewTraversal(id);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
