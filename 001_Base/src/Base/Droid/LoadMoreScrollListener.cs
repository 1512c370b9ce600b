/*
 * Raises ScrolledToEnd when the list cannot scroll further down and ScrolledToStart when it cannot
 * scroll further up. Both checks run on every scroll callback while that condition holds, so
 * subscribers may get repeats, and both events fire when all the content fits on screen.
 */
using System;
using Android.Support.V7.Widget;

namespace Base.Droid
{
    public class LoadMoreScrollListener : RecyclerView.OnScrollListener
    {
        public event EventHandler ScrolledToEnd;
        public event EventHandler ScrolledToStart;

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            if (!recyclerView.CanScrollVertically(1))
            {
                ScrolledToEnd?.Invoke(this, null);
            }
            if (!recyclerView.CanScrollVertically(-1))
            {
                ScrolledToStart?.Invoke(this, null);
            }
        }
    }
}
