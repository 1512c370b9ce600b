// Stand-in for Android's View: id, visibility, tag, clicks, touches and focus, layout params kept but unused, no drawing.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
		public interface IOnClickListener
		{
			void OnClick(View v);
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}

		public static class MeasureSpec
		{
			public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
		}

		IOnClickListener _clickListener;
		ViewTreeObserver _viewTreeObserver;

		public View(Context context) { Context = context; }

		public View(Context context, IAttributeSet attrs) : this(context)
		{
			if (attrs == null)
				return;
			Id = LayoutInflater.ResourceId(context, attrs.GetAttributeValue(LayoutInflater.AndroidNs, "id"));
			Visibility = LayoutInflater.VisibilityOf(attrs);
		}

		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

		public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }

		protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Context Context { get; }
		public Resources Resources => Context.Resources;
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public Java.Lang.Object Tag { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		public bool HasFocus { get; private set; }
		public float ScaleX { get; set; } = 1;
		public LayoutDirection LayoutDirection { get; set; }
		public StatusBarVisibility SystemUiVisibility { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public IViewParent Parent { get; internal set; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }

		// Fixed phone metrics: a view is as large as its layout params say, else the screen.
		public int Width => LayoutParameters?.Width > 0 ? LayoutParameters.Width : 1080;
		public int Height => LayoutParameters?.Height > 0 ? LayoutParameters.Height : 1920;

		/// <summary>
		/// Always 0 here; Android gives the view's offset within its parent.
		/// </summary>
		public int Left => 0;
		public int Top => 0;
		public int Right => Width;
		public int Bottom => Height;

		/// <summary>
		/// Always null here; Android gives the window's token once the view is attached.
		/// </summary>
		public IBinder WindowToken => null;

		public ViewTreeObserver ViewTreeObserver => _viewTreeObserver ??= new ViewTreeObserver();

		public event EventHandler Click;
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public void SetOnClickListener(IOnClickListener l) { _clickListener = l; }

		public virtual bool PerformClick()
		{
			if (!HasClickHandler)
				return false;
			// Both the Click event and a listener from SetOnClickListener run; in Xamarin.Android
			// the event is itself installed as the click listener, so setting one replaces the
			// other.
			Click?.Invoke(this, EventArgs.Empty);
			_clickListener?.OnClick(this);
			return true;
		}

		/// <summary>
		/// Focus is taken and true returned even when Focusable is false, and no other view loses
		/// focus; Android refuses an unfocusable view and moves focus away from the previous one.
		/// </summary>
		public bool RequestFocus()
		{
			if (!HasFocus)
			{
				HasFocus = true;
				FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
			}
			return true;
		}

		public void ClearFocus()
		{
			if (HasFocus)
			{
				HasFocus = false;
				FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
			}
		}

		public bool Post(Action action) => new Handler(Looper.MainLooper).Post(action);

		public bool PostDelayed(Action action, long delayMillis) => new Handler(Looper.MainLooper).PostDelayed(action, delayMillis);

		public View FindViewById(int id) => FindViewTraversal(id);

		public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);

		internal virtual View FindViewTraversal(int id) => id == Id ? this : null;

		public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

		public void SetBackgroundResource(int resid) { }

		public virtual void SetBackgroundColor(Color color) { }

		public void SetBackgroundDrawable(Drawable d) { }

		public virtual void SetPadding(int left, int top, int right, int bottom)
		{
			PaddingLeft = left;
			PaddingTop = top;
			PaddingRight = right;
		}

		public void GetHitRect(Rect outRect) { outRect.Set(0, 0, Width, Height); }

		public void GetDrawingRect(Rect outRect) { outRect.Set(0, 0, Width, Height); }

		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { }

		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }

		protected virtual void OnFinishInflate() { }

		// Nothing is drawn: OnDraw is never called.
		protected virtual void OnDraw(Canvas canvas) { }

		public void Invalidate() { }

		internal void FinishInflate() => OnFinishInflate();

		public virtual bool OnTouchEvent(MotionEvent e) => false;

		// True when the view takes the touch (and so the rest of its stream).
		public virtual bool DispatchTouchEvent(MotionEvent e) => OnTouchEvent(e);

		// What the screen shows for this view (launcher's print-out): text, image or page; null when nothing.
		internal virtual string ScreenText => null;

		// Drawn opaque over the siblings added before it (set by the host for a fragment's view).
		internal bool CoversSiblings { get; set; }

		internal bool HasClickHandler => Click != null || _clickListener != null;
	}
}
