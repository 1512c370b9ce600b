/*
 * A horizontal list that snaps into place. When scrolling stops or a fling starts, it measures the
 * first and last visible items and smooth-scrolls so that one of them is centred on the screen.
 * Positions come from a LinearLayoutManager, so the list must use one; in right-to-left layouts
 * the first and last items swap sides. ScrollStateChanged reports every state change after any
 * snap has started.
 */
using System;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;

namespace Base.Droid
{
	public class SnappyRecyclerView : RecyclerView
	{
		public event EventHandler<int> ScrollStateChanged;

		public SnappyRecyclerView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public SnappyRecyclerView(Context context) : base(context)
		{
		}

		public SnappyRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public SnappyRecyclerView(Context context, IAttributeSet attrs, int style) : base(context, attrs, style)
		{
		}

		public override void OnScrollStateChanged(int state)
		{
			base.OnScrollStateChanged(state);

			if (state == ScrollStateIdle)
			{
				var lm = (LinearLayoutManager) GetLayoutManager();
				var screenWidth = Device.Instance.ScreenWidth;
				var lastItemPosition = lm.FindLastVisibleItemPosition();
				var lastItemView = lm.FindViewByPosition(lastItemPosition);
				var firstItemPosition = lm.FindFirstVisibleItemPosition();
				var firstItemView = lm.FindViewByPosition(firstItemPosition);

				var leftmostView = Device.Instance.IsRightToLeft ? lastItemView : firstItemView;
				var rightmostView = Device.Instance.IsRightToLeft ? firstItemView : lastItemView;

				// leftWidth is the left edge a centred rightmost item would have, and rightWidth
				// is the right edge a centred leftmost item would have. E.g. a 1080 px screen and
				// an 800 px item give 140 and 940.
				var leftWidth = (screenWidth - rightmostView.Width) / 2;
				var rightWidth = ((screenWidth - leftmostView.Width) / 2) + leftmostView.Width;

				int leftEdge = rightmostView.Left;
				int rightEdge = leftmostView.Right;

				// Scrolling by leftShift centres the rightmost item, and scrolling by minus
				// rightShift centres the leftmost one. E.g. a rightmost item with its left edge at
				// 700 gives leftShift 560, which moves that edge to 140.
				var leftShift = leftEdge - leftWidth;
				var rightShift = rightWidth - rightEdge;

				//Doesn't fit in the screen by width, scroll to left
				if (leftEdge > screenWidth / 2)
				{
					SmoothScrollBy(-rightShift, 0);
				}
				//Doesn't fit in the screen by width, scroll to right
				else if (rightEdge < screenWidth / 2)
				{
					SmoothScrollBy(leftShift, 0);
				}
			}

			// When neither edge crosses the middle, no snap happens. The event fires for every
			// state, not only for idle.
			ScrollStateChanged?.Invoke(this, state);
		}

		public override bool Fling(int velocityX, int velocityY)
		{
			var lm = (LinearLayoutManager) GetLayoutManager();
			var screenWidth = Device.Instance.ScreenWidth;
			var lastItemPosition = lm.FindLastVisibleItemPosition();
			var lastItemView = lm.FindViewByPosition(lastItemPosition);
			var firstItemPosition = lm.FindFirstVisibleItemPosition();
			var firstItemView = lm.FindViewByPosition(firstItemPosition);

			var leftmostView = Device.Instance.IsRightToLeft ? lastItemView : firstItemView;
			var rightmostView = Device.Instance.IsRightToLeft ? firstItemView : lastItemView;

			var leftWidth = (screenWidth - rightmostView.Width) / 2;
			var rightWidth = ((screenWidth - leftmostView.Width) / 2) + leftmostView.Width;

			int leftEdge = rightmostView.Left;
			int rightEdge = leftmostView.Right;

			var leftShift = leftEdge - leftWidth;
			var rightShift = rightWidth - rightEdge;

			// Below 1000 px/s, position decides as in an idle snap. When neither edge crosses the
			// middle, direction decides: positive velocity centres the rightmost item and negative
			// velocity centres the leftmost.
			if (Math.Abs(velocityX) < 1000)
			{
				//Doesn't fit in the screen by width, scroll to left
				if (leftEdge > screenWidth / 2)
				{
					SmoothScrollBy(-rightShift, 0);
				}
				//Doesn't fit in the screen by width, scroll to right
				else if (rightEdge < screenWidth / 2)
				{
					SmoothScrollBy(leftShift, 0);
				}
				//Fits in the screen by width but same fling direction
				else if (velocityX > 0)
				{
					SmoothScrollBy(leftShift, 0);
				}
				else
				{
					SmoothScrollBy(-rightShift, 0);
				}

				return true;
			}

			//Normal fling
			if (velocityX > 0)
			{
				SmoothScrollBy(leftShift, 0);
			}
			else
			{
				SmoothScrollBy(-rightShift, 0);
			}

			// The base fling is never called, so this single smooth scroll is the only movement.
			return true;
		}
	}
}
