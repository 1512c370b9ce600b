// Stand-in for Android's AdapterView: ItemSelected for the selected position.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public abstract class AdapterView : ViewGroup
	{
		public class ItemSelectedEventArgs : EventArgs
		{
			/// <summary>
			/// Unlike Xamarin's, these args carry only the position, with no parent, item view or
			/// id.
			/// </summary>
			public ItemSelectedEventArgs(int position) { Position = position; }

			public int Position { get; }
		}

		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		protected void OnItemSelected(int position) => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
	}
}
