/*
 * Lists partner apps in a pull-to-refresh list, first from the local store and then from a fresh
 * download. LoadData builds a repository, fetches the list and puts a new adapter on the list
 * view. A tap goes from the row's holder through the adapter's listener to OpenApplication, which
 * reports the tap and then starts either the installed app or the app's link. The view holder
 * fills each row's title, comment, price label and logo.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Square.Picasso;
using Uri = Android.Net.Uri;

namespace Base.Droid
{
    /// <summary>
    /// Partner apps (drawer: PartnerBanners). A tap opens the app when it is installed, otherwise
    /// its store page.
    /// </summary>
    public class PromoApplicationsFragment : BaseFragment
    {
        private RecyclerView _recyclerView;
        private SwipeRefreshLayout _swipeRefreshLayout;
        private ProgressBar _bgProgressBar;

        public override bool IsNavigationRootFragment => true;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.SetTitle(Resource.String.our_applications);
            return inflater.Inflate(Resource.Layout.SmallToolbarRecyclerViewFragment, container, false);
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _bgProgressBar = view.FindViewById<ProgressBar>(Resource.Id.bgProgressBar);
            _swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            _recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            // A pull refreshes from the network only; LoadData stops the spinner whether or not
            // the download brought rows.
            _swipeRefreshLayout.Refresh += async (sender, e) => await LoadData(false);

            // The stored list goes up first, so the screen fills without waiting for the network;
            // the download then replaces it unless it comes back empty.
            await LoadData(true);
            await LoadData(false);
        }

        private async System.Threading.Tasks.Task LoadData(bool fromDb)
        {
            // A new repository is created on every load; nothing is kept between calls.
            var repository = await PromoApplicationRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            var items = fromDb ? await repository.GetAllAsync() : await repository.DownloadAllAsync();

            // The spinner stops before the empty check, so an empty download still ends the pull.
            _swipeRefreshLayout.Refreshing = false;
            // An empty download (no connection) keeps the stored list on screen.
            if (items.Count > 0 || fromDb)
            {
                // The stored load always gets here, even when empty, so the background progress
                // bar goes after the first load; each pass swaps in a new adapter in place of the
                // old one.
                _bgProgressBar.Visibility = ViewStates.Gone;
                _recyclerView.SetAdapter(new PromoApplicationsAdapter(items, OpenApplication));
            }
        }

        private void OpenApplication(PromoApplication application)
        {
            // The tap is reported under the app's title and this screen's name.
            YandexMetrikaHelper.ReportEvent("promo_app", application.Title, YandexMetrikaScreenName);

            Intent intent;
            // AppUrlScheme serves both for the installed check and as the package name for the
            // launch intent.
            if (UrlScheme.IsAppInstalledOnDevice(application.AppUrlScheme))
            {
                intent = Activity.PackageManager.GetLaunchIntentForPackage(application.AppUrlScheme);
            }
            else
            {
                intent = new Intent(Intent.ActionView, Uri.Parse(application.Url));
            }
            StartActivity(intent);
        }

        /// <summary>
        /// Returns the same alias as SetYandexMetricaAlias.
        /// </summary>
        public override string OnBecomeVisible()
        {
            return "promoapps";
        }

        public override string SetYandexMetricaAlias()
        {
            return "promoapps";
        }

        /// <summary>
        /// Uses the list it is given without copying it; each row's tap hands that row's app to the
        /// listener.
        /// </summary>
        private class PromoApplicationsAdapter : RecyclerView.Adapter
        {
            private readonly List<PromoApplication> _items;
            private readonly System.Action<PromoApplication> _listener;

            public PromoApplicationsAdapter(List<PromoApplication> items, System.Action<PromoApplication> listener)
            {
                _items = items;
                _listener = listener;
            }

            public override int ItemCount => _items.Count;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PromoAppsUnitItem, parent, false);
                var holder = new PromoApplicationViewHolder(view);
                // The handler is attached once per holder and reads LayoutPosition at tap time, so
                // a recycled holder reports the app it shows now.
                view.Click += (sender, e) => _listener(_items[holder.LayoutPosition]);
                return holder;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                ((PromoApplicationViewHolder)holder).Bind(_items[position]);
            }
        }

        private class PromoApplicationViewHolder : RecyclerView.ViewHolder
        {
            private readonly ImageView _logo;
            private readonly TextView _title;
            private readonly TextView _comment;
            private readonly TextView _price;

            public PromoApplicationViewHolder(View itemView) : base(itemView)
            {
                _logo = itemView.FindViewById<ImageView>(Resource.Id.imageView);
                _title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
                _comment = itemView.FindViewById<TextView>(Resource.Id.textViewSecondary);
                _price = itemView.FindViewById<TextView>(Resource.Id.textViewButtonText);
            }

            public void Bind(PromoApplication application)
            {
                _title.Text = application.Title;
                _comment.Text = application.Comment;
                // Label priority is installed, then free, then the price text: an installed free
                // app shows "installed".
                if (UrlScheme.IsAppInstalledOnDevice(application.AppUrlScheme))
                {
                    _price.SetText(Resource.String.installed);
                }
                else if (application.IsFree)
                {
                    _price.SetText(Resource.String.free);
                }
                else
                {
                    _price.Text = application.Price;
                }

                // With no logo URL, nothing is loaded into the image view.
                if (!string.IsNullOrEmpty(application.Logo))
                {
                    Picasso.With(ItemView.Context).Load(application.Logo).Into(_logo);
                }
            }
        }
    }
}
