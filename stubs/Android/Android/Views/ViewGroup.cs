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
