/*
 * Drives the navigation drawer's list: one header row followed by the app's menu items.
 * CreateAndPopulateMenu wires the RecyclerView and adapter, draws the stored items, then downloads
 * fresh ones and redraws from storage when the download returned any. Redraw rebinds all rows and
 * recomputes the app chat's unseen count from the last seen message id. Row taps go from the
 * adapter's view holder back to the controller, which raises ItemClicked with the tapped item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Square.Picasso;

namespace Base.Droid
{
    /// <summary>
    /// The drawer menu: a header and one row per menu item of the app (MenuItemRepository, read
    /// from the database and then from the server). A row tap raises ItemClicked. The app chat's row
    /// shows how many of its messages came after the last one seen.
    /// </summary>
    public class MenuController
    {
        public event EventHandler<MenuItem> ItemClicked;

        private readonly MainActivity _activity;
        private RecyclerView _recyclerView;
        private MenuAdapter _adapter;

        public MenuController(MainActivity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// Redraw's adapter updates are skipped through null checks until this method sets
        /// _adapter.
        /// </summary>
        public async void CreateAndPopulateMenu()
        {
            _recyclerView = _activity.FindViewById<RecyclerView>(Resource.Id.rvMainMenu);
            _recyclerView.SetLayoutManager(new LinearLayoutManager(_activity));
            _adapter = new MenuAdapter(this);
            _recyclerView.SetAdapter(_adapter);

            var repository = await MenuItemRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            // Stored items are drawn first, so the drawer is filled before the network call
            // finishes.
            DrawItems(await repository.GetAllAsync());

            // An empty answer means the download failed; the cached menu then stays.
            var apiItems = await repository.DownloadAllAsync();
            if (apiItems.Count > 0)
            {
                // Items are read back from storage rather than taken from apiItems, so the drawer
                // shows what the repository holds after the download.
                DrawItems(await repository.GetAllAsync());
            }
        }

        /// <summary>
        /// Binds every row again, so rows that follow the login state or unread messages change.
        /// </summary>
        public async void Redraw()
        {
            _adapter?.NotifyDataSetChanged();
            await UpdateUnseenCount();
        }

        private async Task UpdateUnseenCount()
        {
            var dbSettingsRepository = await DbSettingsRepository.Create(C.Instance);
            var lastSeenMessageId = await dbSettingsRepository.GetChatLastSeenMessageId(ChatRoomType.App, Settings.AppId);
            var repository = ChatMessageRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            // Fetches the room's messages from the last seen id on; only ids strictly above it
            // count, so the last seen message itself never does. Example: last seen 10 and
            // messages 10, 11 and 12 give 2.
            var messages = await repository.GetAllChatMessagesForRoomFrom(lastSeenMessageId, Settings.AppId, ChatRoomType.App, Settings.AppId, Device.Instance.Language);
            var unseenCount = messages.Count(m => m.Id > lastSeenMessageId);
            // Rows are rebound only when the count changed, which avoids a second full refresh on
            // every Redraw.
            if (_adapter != null && _adapter.UnseenCount != unseenCount)
            {
                _adapter.UnseenCount = unseenCount;
                _adapter.NotifyDataSetChanged();
            }
        }

        private void DrawItems(List<MenuItem> items)
        {
            _adapter.Items = items;
            _adapter.NotifyDataSetChanged();
        }

        private void OnItemClick(MenuItem item)
        {
            ItemClicked?.Invoke(this, item);
        }

        private class MenuAdapter : RecyclerView.Adapter
        {
            private const int HEADER_VIEW_TYPE = 0;
            private const int ITEM_VIEW_TYPE = 1;

            private readonly MenuController _controller;

            public List<MenuItem> Items { get; set; } = new List<MenuItem>();

            public int UnseenCount { get; set; }

            public MenuAdapter(MenuController controller)
            {
                _controller = controller;
            }

            // The header comes first, so item i sits at position i + 1.
            public override int ItemCount => Items.Count + 1;

            public override int GetItemViewType(int position)
            {
                return position == 0 ? HEADER_VIEW_TYPE : ITEM_VIEW_TYPE;
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var inflater = LayoutInflater.From(parent.Context);
                if (viewType == HEADER_VIEW_TYPE)
                {
                    return new DefaultEmptyViewHolder(inflater.Inflate(Resource.Layout.MenuItemHeader, parent, false));
                }

                var holder = new MenuItemViewHolder(inflater.Inflate(Resource.Layout.MenuItem, parent, false));
                // The handler is attached once per holder at creation and reads holder.Item at tap
                // time, so a recycled holder reports the item it was last bound to; a tap before
                // any bind does nothing.
                holder.ItemView.Click += (sender, e) =>
                {
                    if (holder.Item != null)
                    {
                        _controller.OnItemClick(holder.Item);
                    }
                };
                return holder;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var itemHolder = holder as MenuItemViewHolder;
                // Offset by one for the header; the header holder is not a MenuItemViewHolder, so
                // the cast gives null and position 0 is never indexed.
                itemHolder?.Bind(Items[position - 1], UnseenCount);
            }
        }

        private class MenuItemViewHolder : RecyclerView.ViewHolder
        {
            public MenuItem Item { get; private set; }

            private readonly ImageView _icon;
            private readonly TextView _title;
            private readonly TextView _unseenCount;

            public MenuItemViewHolder(View itemView) : base(itemView)
            {
                _icon = itemView.FindViewById<ImageView>(Resource.Id.imageViewIcon);
                _title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
                _unseenCount = itemView.FindViewById<TextView>(Resource.Id.textViewUnseenCount);
            }

            public void Bind(MenuItem item, int unseenCount)
            {
                Item = item;
                _title.Text = item.Title;
                // The badge shows only on the app chat row and only for a positive count; other
                // rows hide it with Gone so it takes no space.
                var showUnseenCount = item.Type == MenuItem.AppChat && unseenCount > 0;
                _unseenCount.Visibility = showUnseenCount ? ViewStates.Visible : ViewStates.Gone;
                _unseenCount.Text = unseenCount.ToString();
                if (!string.IsNullOrEmpty(item.Icon))
                {
                    Picasso.With(ItemView.Context).Load(item.Icon).Into(_icon);
                }
            }
        }
    }
}
