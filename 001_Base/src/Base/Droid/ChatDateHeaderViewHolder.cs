/*
 * Shows a date header row in the chat list: the constructor finds the text view and sets its
 * typeface once, and Bind reformats it whenever the row is reused.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DateUtility = GalneVel.Shared.DateUtility;
using DateTime = System.DateTime;
using TypefaceStyle = Android.Graphics.TypefaceStyle;

namespace Base.Droid
{
	public class ChatDateHeaderViewHolder : RecyclerView.ViewHolder
	{
		public TextView Date { get; private set; }

		public ChatDateHeaderViewHolder(View itemView) : base(itemView)
		{
			Date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);
			Date.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
		}

		public void Bind(DateTime date)
		{
			// Unlike the message rows, the date is formatted as given, with no conversion to the
			// local time zone.
			Date.Text = DateUtility.Format(date, DateUtility.DateFormat.ChatDates);
		}
	}
}
