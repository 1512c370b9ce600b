namespace Base.Droid
{
    /// <summary>
    /// A web page opened from a link of the app (the drawer's Link row, the privacy and terms
    /// links): the in-app browser of FeedWebItemFragment.
    /// </summary>
    public class LinkWebItemFragment : FeedWebItemFragment
    {
        public static new LinkWebItemFragment NewInstance(string link)
        {
            // The link travels in the same arguments FeedWebItemFragment reads.
            var fragment = new LinkWebItemFragment();
            fragment.Arguments = FeedWebItemFragment.NewInstance(link).Arguments;
            return fragment;
        }
    }
}
