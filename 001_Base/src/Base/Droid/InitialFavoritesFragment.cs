/*
 * Shows a note and a Next button, with texts taken from localization and fonts set in code.
 * Pressing the button replaces this screen with InitialFavoriteCompetitionsFragment.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Str = GalneVel.Shared.Localization;

namespace Base.Droid
{
    public class InitialFavoritesFragment : BaseFragment
    {
        public override bool IsNavigationRootFragment => true;

        public override string OnBecomeVisible()
        {
            return "favorites-initial";
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.InitialFavoritesFragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Both views are looked up in the layout inflated by OnCreateView.
            var textViewNote = View.FindViewById<TextView>(Resource.Id.textViewNote);
            var doneButton = View.FindViewById<Button>(Resource.Id.doneButton);

            textViewNote.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            textViewNote.Text = Str.Get("euro_initial_text");

            doneButton.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
            doneButton.Text = Str.Get("next");
            doneButton.Click += (sender, e) =>
            {
                // When the host is not MainActivity, the click does nothing.
                if (Activity is MainActivity activity)
                {
                    var fragment = new InitialFavoriteCompetitionsFragment();
                    // The tag is generated from the fragment with an empty suffix and is passed
                    // along with the push.
                    var tag = BaseActivity.GenerateFragmentTag(fragment, "");
                    
                    activity.PushFragment(fragment, tag, replace: true, cleanStack: false, animated: true);
                }
            };
        }

        public override string SetYandexMetricaAlias()
        {
            return string.Empty;
        }
    }
}
