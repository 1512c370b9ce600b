/*
 * Displays a poll feed cell: a title over a 16:9 title image, a poll label, the total vote count,
 * date, source, comments count and an interactive PollView. The constructor finds the views, wires
 * whole-cell and comments clicks, and sets fonts and the image height. Bind fills these from a
 * News item whose Poll data becomes a PollViewModel, and that one model feeds both the vote total
 * and PollView.Initialize.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using System;
using Android.Graphics;
using Square.Picasso;
using System.Linq;
using static GalneVel.Shared.Color;

namespace Base.Droid
{
    public class FeedPollViewHolder : RecyclerView.ViewHolder
    {
        public ImageView Image { get; private set; }
        public TextView Title { get; private set; }
        public TextView PollLabel { get; private set; }
        public TextView PollCountLabel { get; private set; }
        public PollView PollView { get; private set; }
        public ImageView ShareButton { get; private set; }
        public TextView Date { get; private set; }
        public TextView Source { get; private set; }
        public Button CommentsCount { get; private set; }

        public FeedPollViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
        {
            Image = itemView.FindViewById<ImageView>(Resource.Id.imageView);
            Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
            PollLabel = itemView.FindViewById<TextView>(Resource.Id.textViewPollLabel);
            PollCountLabel = itemView.FindViewById<TextView>(Resource.Id.textViewPollCount);
            PollView = itemView.FindViewById<PollView>(Resource.Id.pollView);
            ShareButton = itemView.FindViewById<ImageView>(Resource.Id.imageViewShareFloatingButton);
            Date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);
            Source = itemView.FindViewById<TextView>(Resource.Id.textViewSource);
            CommentsCount = itemView.FindViewById<Button>(Resource.Id.buttonCommentsCount);

            itemView.Click += (sender, e) => listener(new ClickParameters
            {
                Position = base.LayoutPosition
            });

            CommentsCount.Click += (sender, e) => listener(new ClickParameters
            {
                Position = base.LayoutPosition,
                ItemId = (int)FeedAdapter.ClickedItem.CommentsCount
            });

            Title.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);
            PollLabel.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);
            PollCountLabel.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);
            Date.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Source.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            CommentsCount.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            // The comments button is set visible once here, since Bind never hides it.
            CommentsCount.Visibility = ViewStates.Visible;

            ViewHelper.TintButtonDrawables(CommentsCount, FromResource(Resource.Color.ColorPrimary));

            Image.LayoutParameters.Height = Device.Instance.ScreenWidth * 180 / 320;
        }

        public void Bind(News item)
        {
            PollLabel.Text = Localization.Get("poll").ToUpper();

            // Title lines are limited to what fits in the image height, minus two. A width of 1080
            // gives 607 px, and with a 60 px line that is 10 lines, so 8. A LineHeight of 0 would
            // divide by zero, so a fixed 3 is used instead.
            var lineHeight = Title.LineHeight;
            if (lineHeight != 0)
            {
                var maxLines = Device.Instance.ScreenWidth * 180 / 320 / lineHeight;
                Title.SetMaxLines(maxLines - 2);
            }
            else
            {
                Title.SetMaxLines(3);
            }

            Title.Text = item.Title;

            var model = PollViewModel.Get(item.Poll);

            // The total vote count is the sum over all answers; with no answers it is 0.
            var count = model.Answers.Sum(i => i.Count);
            PollCountLabel.Text = StringUtil.DivideDigits(count.ToString());

            var titlePhoto = Photo.ParseOne(item.TitlePhoto);
            if (titlePhoto != null && Image != null)
            {
                Image.Visibility = ViewStates.Visible;
                Picasso.With(Image.Context)
                    .Load(titlePhoto.ImageUrl)
                    .Into(Image);
            }
            else
            {
                Image.SetImageDrawable(null);
                // Invisible, unlike Gone, keeps the image's space in the layout when a poll has no
                // photo; clearing the drawable stops a recycled holder from showing an old image.
                Image.Visibility = ViewStates.Invisible;
            }

            var date = item.Date.ConvertToLocalTimeZone();
            Date.Text = DateUtility.Format(date, DateUtility.DateFormat.NewsDateTime);

            ViewHelper.DisplayNewsSource(Source, item);

            CommentsCount.Text = StringUtil.FormatCommentsCount(item.CommentsCount);

            // Called last, so PollView receives the share button, the vote count label and the
            // same model whose total was just shown.
            PollView.Initialize(ShareButton, item, model, PollType.Feed, false, PollCountLabel, "");
        }
    }
}
