/*
 * Wraps an item view in a RecyclerView holder without any lookups or binding.
 */
using Android.Support.V7.Widget;
using Android.Views;

namespace Base.Droid
{
    public class DefaultEmptyViewHolder : RecyclerView.ViewHolder
    {
        public DefaultEmptyViewHolder(View itemView) : base(itemView)
        {
        }
    }
}
