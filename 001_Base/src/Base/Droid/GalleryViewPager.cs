/*
 * A ViewPager whose paging can be switched off: while IsLocked is true, both touch hooks return
 * false, so swipes are neither intercepted from child views nor used to scroll pages. ToggleLock
 * and SetLocked are the only ways to change the flag, which starts false.
 */
namespace Base.Droid
{
	using Android.Content;
	using Android.Support.V4.View;
	using Android.Util;
	using Android.Views;
	using Java.Lang;

	public class GalleryViewPager : ViewPager
	{
		public bool IsLocked
		{
			get;
			private set;
		}

		public GalleryViewPager(Context context)
			: base(context)
		{
			this.IsLocked = false;
		}

		public GalleryViewPager(Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
			this.IsLocked = false;
		}

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			if (!IsLocked)
			{
				try
				{
					return base.OnInterceptTouchEvent(ev);
				}
				catch (IllegalArgumentException exception)
				{
					exception.PrintStackTrace();
					return false;
				}
			}

			return false;
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (IsLocked)
			{
				return false;
			}

			return base.OnTouchEvent(e);
		}

		public void ToggleLock()
		{
			IsLocked = !IsLocked;
		}

		public void SetLocked(bool isLocked)
		{
			IsLocked = isLocked;
		}
	}
}
