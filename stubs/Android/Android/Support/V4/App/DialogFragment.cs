// Stand-in for the support DialogFragment: a fragment whose view sits in a dialog shown while the fragment is started.
using Android.App;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	public class DialogFragment : Fragment
	{
		bool _cancelable = true;

		public Dialog Dialog { get; private set; }

		public bool Cancelable
		{
			get => _cancelable;
			set
			{
				_cancelable = value;
				Dialog?.SetCancelable(value);
			}
		}

		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

		public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

		public virtual void Dismiss()
		{
			// Unlike Android, which also closes the dialog at once, the dialog here stays open
			// until the queued removal runs and destroys the view.
			if (FragmentManager != null && IsAdded)
				FragmentManager.BeginTransaction().Remove(this).Commit();
		}

		public override void OnStart()
		{
			base.OnStart();
			Dialog?.Show();
		}

		public override void OnStop()
		{
			base.OnStop();
			Dialog?.Hide();
		}

		internal override void PerformCreateView(ViewGroup container)
		{
			Dialog = OnCreateDialog(null);
			Dialog.SetCancelable(_cancelable);
			Dialog.Cancelled = Dismiss;
			View = OnCreateView(LayoutInflater.From(Activity), null, null);
			if (View != null)
			{
				Dialog.SetContentView(View);
				OnViewCreated(View, null);
			}
		}

		internal override void PerformDestroyView()
		{
			base.PerformDestroyView();
			Dialog?.Dismiss();
			Dialog = null;
		}
	}
}
