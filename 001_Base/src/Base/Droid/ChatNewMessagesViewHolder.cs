/*
 * Holds the row that marks where new chat messages begin. The constructor finds its single text
 * view and sets the typeface. With no Bind method, nothing here changes the row's text later.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DateUtility = GalneVel.Shared.DateUtility;
using DateTime = System.DateTime;
using TypefaceStyle = Android.Graphics.TypefaceStyle;

namespace Base.Droid
{
	public class ChatNewMessagesViewHolder : RecyclerView.ViewHolder
	{
		public TextView NewMessagesTextView { get; private set; }

		public ChatNewMessagesViewHolder(View itemView) : base(itemView)
		{
			NewMessagesTextView = itemView.FindViewById<TextView>(Resource.Id.textViewNewMessages);
			NewMessagesTextView.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
		}
	}
}
