// Stand-in for the Support Design BottomSheetDialog: a dialog shown as a sheet from the bottom, on screen as any dialog.
using Android.App;
using Android.Content;

namespace Android.Support.Design.Widget
{
	public class BottomSheetDialog : Dialog
	{
		public BottomSheetDialog(Context context) : base(context) { }
	}
}
