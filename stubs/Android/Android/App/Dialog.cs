// Stand-in for Android's Dialog: a window over the activity; while showing, the host lists it on screen.
using Android.Content;
using Android.Views;

namespace Android.App
{
	public class Dialog : Java.Lang.Object
	{
		Window _window;

		public Dialog(Context context) { Context = context; }

		public Dialog(Context context, int themeResId) : this(context) { }

		public Context Context { get; }

		public Window Window => _window ??= new Window(Context);

		public bool IsShowing { get; private set; }

		internal bool Cancelable { get; private set; } = true;

		// What a DialogFragment does when the dialog goes by itself (back key).
		internal System.Action Cancelled { get; set; }

		public void SetCancelable(bool flag) => Cancelable = flag;

		public void SetContentView(View view) => Window.SetContentView(view);

		public void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);

		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

		public void Show()
		{
			if (IsShowing)
				return;
			IsShowing = true;
			AndroidHost.ShowDialog(this);
		}

		public void Hide()
		{
			IsShowing = false;
			AndroidHost.HideDialog(this);
		}

		public void Dismiss() => Hide();

		public void Cancel()
		{
			Dismiss();
			Cancelled?.Invoke();
		}
	}
}
