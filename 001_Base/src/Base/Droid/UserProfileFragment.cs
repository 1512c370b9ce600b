using Android.OS;
using Android.Views;
using Android.Widget;
using Square.Picasso;

namespace Base.Droid
{
	/// <summary>
	/// The signed-in user's profile (drawer: UserProfile when logged in): name, avatar and the
	/// log-out button. MainActivity's UserLoggedOut handler takes the screen away after logging
	/// out.
	/// </summary>
	public class UserProfileFragment : BaseFragment
	{
		public override bool IsNavigationRootFragment => true;

		public override string OnBecomeVisible()
		{
			return "profile";
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			Activity.SetTitle(Resource.String.logged_in);
			return inflater.Inflate(Resource.Layout.UserProfile, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			var userLogo = view.FindViewById<ImageView>(Resource.Id.imageViewUserLogo);
			var userName = view.FindViewById<TextView>(Resource.Id.textViewGreeting);
			var logOut = view.FindViewById<ImageView>(Resource.Id.toolbarLogOutIcon);
			var notifications = view.FindViewById<TextView>(Resource.Id.textViewProfileDefault);

			notifications.SetText(Resource.String.profile_no_notifications);
			logOut.Click += (sender, e) => SessionManager.Instance.Logout();

			var user = SessionManager.Instance.GetCurrentUser();
			if (user != null)
			{
				userName.Text = user.DisplayName;
				// Users without a photo get the default player image.
				if (!string.IsNullOrWhiteSpace(user.ImageUrl))
				{
					Picasso.With(userLogo.Context).Load(user.ImageUrl).Into(userLogo);
				}
				else
				{
					userLogo.SetImageResource(Resource.Drawable.ic_player_default);
				}
			}
		}

		public override string SetYandexMetricaAlias()
		{
			return "profile";
		}
	}
}
