/*
 * Shows the signed-in user's name and picture, with buttons to go back, continue or log out. When
 * no session is stored, it sends the user to a login screen. It reads the user only through
 * SessionManager.Instance, so SessionManager.Initialize must have run before this view is created.
 */
using System;
using Android.OS;
using Android.Support.Percent;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using GalneVel.Shared;

namespace Base.Droid
{
	public class LoggedInFragment : BaseFragment
	{
		public override bool IsNavigationRootFragment => false;

		public LoggedInFragment() : base()
		{
		}

		public override string OnBecomeVisible()
		{
			return "logged_in";
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Activity is null while the fragment is detached, so the title is set only when
			// attached.
			if (Activity != null)
			{
				Activity.SetTitle(Resource.String.logged_in);
			}
			return inflater.Inflate(Resource.Layout.LoggedIn, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// With no stored session, a LoginFragment is pushed on top without replacing or
			// clearing the stack, so this fragment stays beneath it and the rest of the setup
			// still runs.
			if (!SessionManager.Instance.IsLoggedIn())
			{
				if (Activity is MainActivity mainActivity)
				{
					var loginFragment = new LoginFragment();
					var tag = BaseActivity.GenerateFragmentTag(loginFragment);
					mainActivity.PushFragment(loginFragment, tag, replace: false, cleanStack: false, animated: true);
				}
			}

			var buttonBackToLogin = view.FindViewById<ImageView>(Resource.Id.toolbarIcon);
			var buttonLogOut = view.FindViewById<Button>(Resource.Id.buttonLogOut);
			var buttonContinue = view.FindViewById<ViewGroup>(Resource.Id.layoutContinue);
			var userLogo = view.FindViewById<ImageView>(Resource.Id.imageViewUserLogo);
			var userNickName = view.FindViewById<TextView>(Resource.Id.textViewUserNickName);
			var logOutIcon = view.FindViewById<ImageView>(Resource.Id.logOutIcon);
			var buttonContinueArrow = view.FindViewById<ImageView>(Resource.Id.imageViewContinueArrow);
			// For right-to-left layouts, the log-out icon and the continue arrow are mirrored
			// horizontally by setting ScaleX to -1.
			if (Device.Instance.IsRightToLeft)
			{
				logOutIcon.ScaleX = -1;
				buttonContinueArrow.ScaleX = -1;
			}

			buttonBackToLogin.Click += (sender, e) =>
			{
				if (Activity is MainActivity mainActivity && mainActivity.SupportFragmentManager != null)
				{
					mainActivity.SupportFragmentManager.PopBackStack();
				}
			};

			// This handler only ends the session and does no navigation itself.
			buttonLogOut.Click += (sender, e) =>
			{
				SessionManager.Instance.Logout();
			};

			buttonContinue.Click += (sender, e) =>
			{
				if (Activity is MainActivity mainActivity)
				{
					mainActivity.SupportFragmentManager.PopBackStack();
				}
			};

			// With no stored user, the name and picture keep their layout defaults. A blank image
			// URL shows the bundled default drawable instead of loading through Picasso.
			var user = SessionManager.Instance.GetCurrentUser();
			if (user != null)
			{
				userNickName.Text = user.DisplayName;
				if (!string.IsNullOrWhiteSpace(user.ImageUrl))
				{
					Picasso.With(userLogo.Context)
						.Load(user.ImageUrl)
						.Into(userLogo);
				}
				else
				{
					userLogo.SetImageResource(Resource.Drawable.ic_player_default);
				}
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public override string SetYandexMetricaAlias()
		{
			return string.Empty;
		}
	}
}
