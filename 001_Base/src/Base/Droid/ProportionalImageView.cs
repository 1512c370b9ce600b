/*
 * An ImageView whose measured height follows its drawable's aspect ratio at the width the parent
 * offers.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Base.Droid
{
	public class ProportionalImageView : ImageView
	{
		public ProportionalImageView(Context context) : base(context)
		{
			this.Initialize();
		}

		public ProportionalImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			this.Initialize();
		}

		public ProportionalImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			this.Initialize();
		}

		void Initialize()
		{
		}

		/// <summary>
		/// A 1000-pixel width with a 400x300 drawable gives 1000 * 300 / 400 = 750. With no
		/// drawable, or no positive intrinsic width (which also avoids dividing by zero), the
		/// normal ImageView measure runs.
		/// </summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			if (this.Drawable != null && this.Drawable.IntrinsicWidth > 0)
			{
				int width = View.MeasureSpec.GetSize(widthMeasureSpec);
				int height = width * this.Drawable.IntrinsicHeight / this.Drawable.IntrinsicWidth;
				SetMeasuredDimension(width, height);
			}
			else
			{
				base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
			}
		}
	}
}
