/*
 * Gives a recycled row the full parent width and a height taken from a dimension resource, so the
 * row serves as a spacer.
 */
using Android.Support.V7.Widget;
using Android.Views;

namespace Base.Droid
{
    public class DividerViewHolder : RecyclerView.ViewHolder
    {
        public DividerViewHolder(View itemView) : base(itemView)
        {
            // GetDimension returns a pixel value already scaled for the screen, and the cast drops
            // any fraction.
            var height = (int)itemView.Context.Resources.GetDimension(Resource.Dimension.global_block_margin);
            itemView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, height);
        }
    }
}
