/*
 * Holds a section header row: its title shows the localized name of a team member type in the
 * DinDisplayProMedium font, and a tap reports the row's layout position to the listener.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;

namespace Base.Droid
{
    public class TeamHeaderViewHolder : RecyclerView.ViewHolder
    {
        public TextView Title { get; private set; }

        public TeamHeaderViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
        {
            Title = itemView.FindViewById<TextView>(Resource.Id.textView);

            itemView.Click += (sender, e) => listener(new ClickParameters
            {
                Position = base.LayoutPosition
            });

            Title.SetTypeface(Font.DinDisplayProMedium, Android.Graphics.TypefaceStyle.Normal);
        }

        public void Bind(TeamMemberType item)
        {
            Title.Text = Localization.GetForTeamMember(item);
        }
    }
}
