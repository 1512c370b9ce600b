using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Views.InputMethods;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace Base.Droid
{
    /// <summary>
    /// Base of the app's activities: sets the layout and keeps the fragment stack.
    /// </summary>
    public abstract class BaseActivity : AppCompatActivity
    {
        protected abstract int LayoutResource { get; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Subclasses look their views up right after base.OnCreate.
            SetContentView(LayoutResource);
        }

        /// <summary>
        /// Tag of a pushed fragment: its class name plus a suffix that tells apart screens of the
        /// same class (a season, a news item).
        /// </summary>
        public static string GenerateFragmentTag(Fragment fragment, string suffix = "")
        {
            return fragment.GetType().Name + suffix;
        }

        /// <summary>
        /// Shows a fragment in the main container. Every push goes on the back stack, so Back
        /// returns to the previous screen; the first entry is the root screen.
        /// </summary>
        /// <param name="replace">Replace the screen below instead of adding over it</param>
        /// <param name="cleanStack">Drop every screen on the back stack first</param>
        /// <param name="animated">Use the opening transition</param>
        public void PushFragment(Fragment fragment, string tag, bool replace = false, bool cleanStack = false, bool animated = true)
        {
            if (cleanStack)
            {
                ClearBackStack();
            }

            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.SetTransition(animated ? FragmentTransaction.TransitFragmentOpen : FragmentTransaction.TransitNone);
            if (replace)
            {
                transaction.Replace(Resource.Id.fragmentContainer, fragment, tag);
            }
            else
            {
                transaction.Add(Resource.Id.fragmentContainer, fragment, tag);
            }
            transaction.AddToBackStack(tag);
            transaction.CommitAllowingStateLoss();
        }

        public void ClearBackStack()
        {
            while (SupportFragmentManager.PopBackStackImmediate())
            {
            }
        }

        public void HideKeyboard()
        {
            var view = CurrentFocus;
            if (view != null)
            {
                var inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
            }
        }

        public void ShowKeyboard(View view)
        {
            view.RequestFocus();
            var inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
            inputManager.ShowSoftInput(view, ShowFlags.Implicit);
        }
    }
}
