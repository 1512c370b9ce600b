// Stand-in for Android's Spinner: an adapter and a selection; ItemSelected follows on the UI queue when the selection changed, as after Android's layout pass.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
	public class Spinner : AdapterView
	{
		ArrayAdapter _adapter;
		int _notified = -1;

		public Spinner(Context context) : base(context) { }
		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Spinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		protected Spinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public ArrayAdapter Adapter
		{
			get => _adapter;
			set
			{
				_adapter = value;
				_notified = -1;
				SetSelection(0);
			}
		}

		public int SelectedItemPosition { get; private set; } = -1;

		public void SetSelection(int position)
		{
			SelectedItemPosition = _adapter == null || _adapter.Count == 0 ? -1 : position;
			Post(() =>
			{
				if (SelectedItemPosition != _notified && SelectedItemPosition >= 0)
					OnItemSelected(_notified = SelectedItemPosition);
			});
		}

		internal override string ScreenText => SelectedItemPosition < 0 ? null : _adapter.GetItem(SelectedItemPosition)?.ToString();
	}
}
