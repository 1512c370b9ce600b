/*
 * Shows the sign-in screen. The Facebook and Google buttons hand off to MainActivity's sign-in
 * methods and log analytics events, and the toolbar icon pops the back stack. Underlined
 * privacy-policy and terms-of-use links open web pages in a pushed fragment. If a session already
 * exists when the view is created, the fragment asks the back stack to pop. Every handler does
 * nothing unless the host activity is a MainActivity.
 */
using System;
using System.Xml;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using Org.XmlPull.V1;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Android.App;
using Android.Support.V4.App;
using GalneVel.Shared;

namespace Base.Droid
{
	public class LoginFragment : BaseFragment
	{
		ImageView _toolbarIcon;
		Button _buttonFacebookLogin;
		Button _buttonGoogleLogin;
		TextView _textViewPrivacyPolicy;
		TextView _textViewTermsOfUse;

		public override bool IsNavigationRootFragment
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Screen key for this fragment; SetYandexMetricaAlias returns the same string.
		/// </summary>
		public override string OnBecomeVisible()
		{
			return "login";
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (this.Activity != null)
			{
				this.Activity.SetTitle (Resource.String.log_in);
			}
			return inflater.Inflate(Resource.Layout.Login, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// When already signed in, the back stack is popped, but the setup below still runs on
			// this view, because PopBackStack does not take effect immediately.
			if (SessionManager.Instance.IsLoggedIn())
			{
				var activity = this.Activity as MainActivity;
				if (activity != null)
				{
					activity.SupportFragmentManager.PopBackStack();
				}
			}

			_buttonFacebookLogin = view.FindViewById<Button>(Resource.Id.buttonFacebookLogin);
			_buttonGoogleLogin = view.FindViewById<Button>(Resource.Id.buttonGoogleLogin);
			_toolbarIcon = view.FindViewById<ImageView>(Resource.Id.toolbarIcon);
			_textViewPrivacyPolicy = view.FindViewById<TextView>(Resource.Id.textViewPrivacyPolicy);
			_textViewTermsOfUse = view.FindViewById<TextView>(Resource.Id.textViewTermsOfUse);

			// underline PrivacyPolicy TextView
			var privacyPolicySpannable = new SpannableString(Localization.Get("privacy_policy"));
			// The span runs from 0 to the full text length, so the whole localized label is
			// underlined.
			privacyPolicySpannable.SetSpan(new UnderlineSpan(), 0, privacyPolicySpannable.ToString().Length, 0);
			this._textViewPrivacyPolicy.SetText(privacyPolicySpannable, TextView.BufferType.Spannable);

			// underline TermsOfUse TextView
			var termsOfUseSpannable = new SpannableString(Localization.Get("terms_of_use"));
			termsOfUseSpannable.SetSpan(new UnderlineSpan(), 0, termsOfUseSpannable.ToString().Length, 0);
			this._textViewTermsOfUse.SetText(termsOfUseSpannable, TextView.BufferType.Spannable);
			
			// Loads a color state list from an XML resource so that the link colors follow view
			// state; any failure is logged and the links keep their default color.
			try
			{
				XmlReader parser = Resources.GetXml(Resource.Drawable.text_color_states);
				ColorStateList colors = ColorStateList.CreateFromXml(Resources, parser, Activity.Theme);
				this._textViewPrivacyPolicy.SetTextColor(colors);
				this._textViewTermsOfUse.SetTextColor(colors);
			}
			catch(XmlPullParserException ex)
			{
					ErrorLog.Log(ex);
			}
			catch(Exception ex)
			{
					ErrorLog.Log(ex);			
			}

			// event handlers
			this._buttonFacebookLogin.Click += (sender, e) =>
			{
				var mainActivity = this.Activity as MainActivity;
				if (mainActivity != null)
				{
					mainActivity.DoFacebookSignIn();
					YandexMetrikaHelper.ReportEvent("auth", "facebook", YandexMetrikaScreenName);
					GAnalytics.Instance.TrackAppEvent("auth", "facebook");
				}
			};

			this._buttonGoogleLogin.Click += (sender, e) =>
			{
				var mainActivity = this.Activity as MainActivity;
				if (mainActivity != null)
				{
					mainActivity.DoGoogleSignIn();
					YandexMetrikaHelper.ReportEvent("auth", "google", YandexMetrikaScreenName);
					GAnalytics.Instance.TrackAppEvent("auth", "google");
				}
			};

			// The toolbar icon acts as back by popping the current back-stack entry.
			this._toolbarIcon.Click += (sender, e) =>
			{
				var mainActivity = this.Activity as MainActivity;
				if (mainActivity != null && mainActivity.SupportFragmentManager != null)
				{
					mainActivity.SupportFragmentManager.PopBackStack();
				}
			};
	
			// Both links open a web page in a pushed LinkWebItemFragment with an empty tag suffix.
			this._textViewPrivacyPolicy.Click += (sender, e) =>
			{
				var mainActivity = this.Activity as MainActivity;
				if (mainActivity != null)
				{
					var fragment = LinkWebItemFragment.NewInstance("https://sportnews.example/privacypolicy/app");
					var tag = BaseActivity.GenerateFragmentTag(fragment, "");

					mainActivity.PushFragment(fragment, tag, false, false, true);
				}
			};
			this._textViewTermsOfUse.Click += (sender, e) =>
			{
				var mainActivity = this.Activity as MainActivity;
				if (mainActivity != null)
				{
					var fragment = LinkWebItemFragment.NewInstance("https://sportnews.example/termsofuse/app");
					var tag = BaseActivity.GenerateFragmentTag(fragment, "");

					mainActivity.PushFragment(fragment, tag, false, false, true);
				}
			};
				
		}

		/// <summary>
		/// Only forwards to the base, with no extra cleanup.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public override string SetYandexMetricaAlias()
		{
			return "login";
		}
	}
}
