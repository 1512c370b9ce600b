// Stand-in for Android's TextView: text (plain or styled), hint, TextChanged; fonts and colours are kept, never drawn.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class TextView : View
	{
		public enum BufferType
		{
			Normal,
			Spannable,
			Editable
		}

		Java.Lang.ICharSequence _text = new Java.Lang.String("");

		public TextView(Context context) : base(context) { }

		public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (attrs == null)
				return;
			Text = LayoutInflater.ResourceText(context, attrs.GetAttributeValue(LayoutInflater.AndroidNs, "text")) ?? "";
			Hint = LayoutInflater.ResourceText(context, attrs.GetAttributeValue(LayoutInflater.AndroidNs, "hint"));
		}

		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

		public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }

		protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public string Text
		{
			get => _text.ToString();
			set => TextFormatted = new Java.Lang.String(value);
		}

		public Java.Lang.ICharSequence TextFormatted
		{
			get => _text;
			set
			{
				_text = value ?? new Java.Lang.String("");
				TextChanged?.Invoke(this, new TextChangedEventArgs());
			}
		}

		public string Hint { get; set; }
		public Typeface Typeface { get; private set; }
		/// <summary>
		/// Always 0 here; Android derives it from the font size and line spacing.
		/// </summary>
		public int LineHeight => 0;
		/// <summary>
		/// Always false here; on Android it is true while a text range is selected.
		/// </summary>
		public bool HasSelection => false;

		public event EventHandler<TextChangedEventArgs> TextChanged;

		public void SetText(Java.Lang.ICharSequence text, BufferType type) => TextFormatted = text;

		public void SetText(int resid) => Text = Resources.GetString(resid);

		// As on Android: a style above normal is made from the face; normal keeps the face as it is.
		public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = style > TypefaceStyle.Normal ? Typeface.Create(tf, style) : tf; }

		public void SetTextColor(Color color) { }

		public void SetTextColor(ColorStateList colors) { }

		public void SetTextSize(ComplexUnitType unit, float size) { }

		public void SetMaxLines(int maxLines) { }

		public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }

		public void SetCompoundDrawablesWithIntrinsicBounds(Graphics.Drawables.Drawable left, Graphics.Drawables.Drawable top, Graphics.Drawables.Drawable right, Graphics.Drawables.Drawable bottom) { }

		/// <summary>
		/// Always four nulls here; Android returns the drawables that were set.
		/// </summary>
		public Graphics.Drawables.Drawable[] GetCompoundDrawables() => new Graphics.Drawables.Drawable[4];

		internal override string ScreenText => Text.Length > 0 ? Text : Hint == null ? "" : "(" + Hint + ")";
	}
}
