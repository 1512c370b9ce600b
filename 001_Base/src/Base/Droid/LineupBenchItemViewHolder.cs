/*
 * Binds one row of the substitutes list, which holds two player slots side by side. Bind fills
 * each slot from the row's home and away entries through the same helper. That helper hides a slot
 * when its player is null and otherwise sets the name, shirt number and photo.
 */
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Square.Picasso;

namespace Base.Droid
{
    /// <summary>
    /// A row of the substitutes list: the home team's player on the left, the away team's on the
    /// right. A side without a player stays empty.
    /// </summary>
    public class LineupBenchItemViewHolder : RecyclerView.ViewHolder
    {
        private readonly TextView _number1;
        private readonly TextView _name1;
        private readonly ImageView _logo1;
        private readonly TextView _number2;
        private readonly TextView _name2;
        private readonly ImageView _logo2;

        public LineupBenchItemViewHolder(View itemView) : base(itemView)
        {
            _number1 = itemView.FindViewById<TextView>(Resource.Id.textViewNumber1);
            _name1 = itemView.FindViewById<TextView>(Resource.Id.textViewPlayerName1);
            _logo1 = itemView.FindViewById<ImageView>(Resource.Id.imageViewPlayerLogo1);
            _number2 = itemView.FindViewById<TextView>(Resource.Id.textViewNumber2);
            _name2 = itemView.FindViewById<TextView>(Resource.Id.textViewPlayerName2);
            _logo2 = itemView.FindViewById<ImageView>(Resource.Id.imageViewPlayerLogo2);

            _name1.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            _name2.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
        }

        public void Bind(LineupBenchRow row)
        {
            BindPlayer(row.HomeItem, _number1, _name1, _logo1);
            BindPlayer(row.AwayItem, _number2, _name2, _logo2);
        }

        private static void BindPlayer(MatchBench player, TextView number, TextView name, ImageView logo)
        {
            // Invisible rather than Gone keeps the empty slot's space, so the other side stays in
            // its own column.
            var visibility = player != null ? ViewStates.Visible : ViewStates.Invisible;
            number.Visibility = visibility;
            name.Visibility = visibility;
            logo.Visibility = visibility;
            if (player == null)
            {
                return;
            }

            name.Text = player.PlayerName;
            // A shirt number of 0 or below is shown as blank rather than as "0".
            number.Text = player.PlayerShirtNumber > 0 ? player.PlayerShirtNumber.ToString() : string.Empty;

            // The logo field is parsed into a photo; when nothing parses, the default player icon
            // is set, which also replaces any image left over from a recycled row.
            var photo = Photo.ParseOne(player.Logo);
            if (photo != null)
            {
                Picasso.With(logo.Context).Load(photo.ImageUrl).Into(logo);
            }
            else
            {
                logo.SetImageResource(Resource.Drawable.ic_player_default);
            }
        }
    }
}
