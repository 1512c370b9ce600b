/*
 * Shows one team member's profile: name, role, number, title photo, birth date with age,
 * nationality, height, and a three-column grid of more photos. The member ID comes from the Bundle
 * that NewInstance sets. OnViewCreated binds and styles the views, reads the member from a
 * repository, fills the views, and builds the photo grid. The options menu is rebuilt once the
 * member is loaded and shows the biography item only when a biography URL exists; choosing it
 * pushes a wiki fragment on the main activity. Tapping a grid photo opens the gallery at that
 * photo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Square.Picasso;
using Picasso = Square.Picasso.Picasso;

namespace Base.Droid
{
    public class TeamMemberFragment : BaseFragment
    {
        private const string TEAM_MEMBER_ID_BUNDLE_KEY = "TeamMemberId";

        private int _teamMemberId;
        private TeamMember _teamMember;
        private List<Photo> _photos;

        private RecyclerView _recyclerView;
        private RecyclerView.LayoutManager _layoutManager;
        private PhotosAdapter _adapter;

        private IMenuItem _wikiMenuItem;

        public override bool IsNavigationRootFragment
        {
            get
            {
                return false;
            }
        }

        public TeamMemberFragment()
        {
        }

        /// <summary>
        /// In OnCreate, an absent argument reads back as ID 0.
        /// </summary>
        public static TeamMemberFragment NewInstance(int teamMemberId)
        {
            var fragment = new TeamMemberFragment();

            var bundle = new Bundle();
            bundle.PutInt(TEAM_MEMBER_ID_BUNDLE_KEY, teamMemberId);
            fragment.Arguments = bundle;

            return fragment;
        }

        /// <summary>
        /// The returned path carries the member ID.
        /// </summary>
        public override string OnBecomeVisible()
        {
            return $"team/{_teamMemberId}";
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Without this, the options menu callbacks below are not called for this fragment.
            HasOptionsMenu = true;

            if (Arguments != null)
            {
                _teamMemberId = Arguments.GetInt(TEAM_MEMBER_ID_BUNDLE_KEY, 0);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (Activity != null)
            {
                // Clears the previous screen's title; OnViewCreated sets the member's name once
                // the member is loaded.
                Activity.Title = string.Empty;
            }

            return inflater.Inflate(Resource.Layout.TeamMemberFragment, container, false);
        }

        /// <summary>
        /// async void: an unknown ID is logged and leaves the profile empty, as nothing above
        /// could catch an exception.
        /// </summary>
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var title = View.FindViewById<TextView>(Resource.Id.textViewTitle);
            var playerType = View.FindViewById<TextView>(Resource.Id.textViewPlayerType);
            var playerNumber = View.FindViewById<TextView>(Resource.Id.textViewPlayerNumber);
            var imageView = View.FindViewById<ImageView>(Resource.Id.imageView);
            var bornTitle = View.FindViewById<TextView>(Resource.Id.textViewBornTitle);
            var bornValue = View.FindViewById<TextView>(Resource.Id.textViewBornValue);
            var countryTitle = View.FindViewById<TextView>(Resource.Id.textViewCountryTitle);
            var countryValue = View.FindViewById<TextView>(Resource.Id.textViewCountryValue);
            var heightTitle = View.FindViewById<TextView>(Resource.Id.textViewHeightTitle);
            var heightValue = View.FindViewById<TextView>(Resource.Id.textViewHeightValue);
            _recyclerView = View.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            // The grid does not take part in nested scrolling, so it moves with the surrounding
            // page instead of scrolling on its own.
            _recyclerView.NestedScrollingEnabled = false;

            title.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            playerType.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            playerNumber.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            bornTitle.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            bornValue.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            countryTitle.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            countryValue.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            heightTitle.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            heightValue.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            var teamMemberRepository = await TeamMemberRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            _teamMember = await teamMemberRepository.GetAsync(_teamMemberId);
            if (_teamMember == null)
            {
                ErrorLog.Log(new Exception($"TeamMemberFragment: Can't get team member for ID: {_teamMemberId}"));
                return;
            }

            if (Activity != null)
            {
                Activity.Title = _teamMember.Name;
            }

            title.Text = _teamMember.Name;
            // The member's type number is cast to TeamMemberType, and its enum name in lower case
            // is the localization key.
            playerType.Text = Localization.Get(((TeamMemberType)_teamMember.Type).ToString().ToLower());
            playerNumber.Text = _teamMember.Number.ToString();

            // The title image's height is set to the screen width before the photo loads.
            imageView.LayoutParameters.Height = Device.Instance.ScreenWidth;
            var photo = Photo.ParseOne(_teamMember.TitlePhoto);
            // A profile left while the member was read has no context to load the photo with.
            if (photo != null && imageView != null && Context != null)
            {
                Picasso.With(Context).Load(photo.ImageUrl).Into(imageView);
            }
            else
            {
                // Clearing the drawable leaves the image area blank when there is no photo.
                imageView.SetImageDrawable(null);
            }

            bornTitle.Text = Localization.Get("born");
            // Age counts whole years: the year difference drops by one while this year's birthday
            // is still ahead, so a difference of 30 with the birthday not yet reached gives 29.
            // The ":0." format prints it with no decimals.
            var today = DateTime.Today;
            var teamMemberDate = _teamMember.BirthDate.ConvertToLocalTimeZone();
            var age = today.Year - teamMemberDate.Year;
            if(teamMemberDate > today.AddYears(-age))
            {
                age--;
            }
            bornValue.Text = $"{_teamMember.BirthDate.ConvertToLocalTimeZone().Format(DateUtility.DateFormat.TeamMemberBirthday)} ({age:0.})";
            countryTitle.Text = Localization.Get("country");
            countryValue.Text = _teamMember.Nationality;
            heightTitle.Text = Localization.Get("height");
            heightValue.Text = $"{_teamMember.Height} {Localization.Get("cm")}";

            // Runs after _teamMember is set, so OnPrepareOptionsMenu can decide whether
            // the biography item is visible, with or without photos.
            Activity?.InvalidateOptionsMenu();
            // When the list is null or empty, the grid gets no adapter and stays empty.
            _photos = Photo.ParseList(_teamMember.Photos);
            if (_photos != null && _photos.Any())
            {
                _adapter = new PhotosAdapter(_photos);
                // Three vertical columns; auto-measure lets the grid size itself to its rows
                // inside the page.
                _layoutManager = new GridLayoutManager(Activity, 3, GridLayoutManager.Vertical, false);
                _layoutManager.AutoMeasureEnabled = true;

                Activity?.RunOnUiThread(() => {
                    _adapter.ItemClick += OnPhotoItemClick;
                    if (_recyclerView != null)
                    {
                        _recyclerView.SetLayoutManager(_layoutManager);
                        _recyclerView.SetAdapter(_adapter);
                    }
                });
            }
        }

        /// <summary>
        /// Called again after InvalidateOptionsMenu, and the menu is cleared and re-inflated each
        /// time so items do not pile up. Before the member loads, the wiki item keeps the
        /// visibility set in the menu resource.
        /// </summary>
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            menu.Clear();

            var inflater = Activity?.MenuInflater;
            if (inflater != null)
            {
                inflater.Inflate(Resource.Menu.TeamMemberItemMenu, menu);
                _wikiMenuItem = menu.FindItem(Resource.Id.menu_wiki);

                if (_wikiMenuItem != null && _teamMember != null)
                {
                    _wikiMenuItem.SetVisible(!string.IsNullOrWhiteSpace(_teamMember.BiographyUrl));
                }
            }

            base.OnPrepareOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // This event is reported for any menu item, before the item check; with no member
            // loaded it goes without a value.
            YandexMetrikaHelper.ReportEvent("wiki", _teamMember?.Id.ToString(), YandexMetrikaScreenName);

            // The item counts as handled whenever a member is loaded, even if nothing is pushed
            // because the activity is not a MainActivity or the URL is blank.
            if (item.ItemId == Resource.Id.menu_wiki && _teamMember != null)
            {
                var mainActivity = Activity as MainActivity;
                if (mainActivity != null && _teamMember != null && !string.IsNullOrWhiteSpace(_teamMember.BiographyUrl))
                {
                    var wikiFragment = TeamMemberWikiFragment.NewInstance(_teamMember.Id, _teamMember.Name, _teamMember.BiographyUrl);
                    // The tag is generated from the wiki fragment and the member ID.
                    var fragmentTag = BaseActivity.GenerateFragmentTag(wikiFragment, _teamMember.Id.ToString());
                    mainActivity.PushFragment(wikiFragment, fragmentTag, false, false, true);
                }

                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The gallery gets the full photo list, the tapped position, and the member ID, so it can
        /// start at that photo and page through the rest.
        /// </summary>
        private void OnPhotoItemClick(object sender, ClickParameters clickParameters)
        {
            if (_photos != null && _photos.Count > 0)
            {
                var activity = Activity as MainActivity;
                if (activity != null)
                {
                    activity.StartGalleryActivity(_photos, clickParameters.Position, _teamMemberId);
                }
            }
        }

        /// <summary>
        /// The alias path carries the member ID.
        /// </summary>
        public override string SetYandexMetricaAlias()
        {
            return $"person/{_teamMemberId}";
        }
    }
}
