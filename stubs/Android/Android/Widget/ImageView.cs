// Stand-in for Android's ImageView: records what it shows (a drawable resource name or an image address) and its image matrix,
// draws nothing.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Drawable Drawable { get; private set; }

		public Matrix ImageMatrix { get; set; }

		public virtual void SetImageResource(int resId) => SetImageDrawable(Resources.GetDrawable(resId));

		public virtual void SetImageDrawable(Drawable drawable) { Drawable = drawable; }

		public virtual void SetImageBitmap(Bitmap bm) => SetImageDrawable(new BitmapDrawable(bm));

		// Image loaders (Picasso's stand-in) show an address this way; nothing is downloaded.
		public virtual void SetImageURI(Android.Net.Uri uri) => SetImageBitmap(new Bitmap(uri?.ToString()));

		public void SetColorFilter(Color color) { }

		// A zoomed or moved image shows its matrix beside its address.
		internal override string ScreenText => Drawable?.Source == null ? null : "<" + Drawable.Source + ">" + (ImageMatrix == null || ImageMatrix.IsIdentity ? "" : " " + ImageMatrix);
	}
}
