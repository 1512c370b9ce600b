/*
 * Feeds a pager from two parallel lists, fragments and their titles. AddFragment keeps the lists
 * aligned, so one position indexes both.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.App;
using Java.Lang;

namespace Base.Droid
{
    public class ViewPagerAdapter : FragmentStatePagerAdapter
    {
        private List<Fragment> _fragments = new List<Fragment>();
        private List<string> _fragmentTitles = new List<string>();

        public bool HasFragments => _fragments.Any();

        public ViewPagerAdapter(FragmentManager fm) : base(fm)
        {
        }

        public void AddFragment(Fragment fragment, string title)
        {
            _fragments.Add(fragment);
            _fragmentTitles.Add(title);
        }

        public override Fragment GetItem(int position)
        {
            // Returns null only when nothing has been added; an out-of-range position on a
            // non-empty list throws from the List indexer.
            if (_fragments.Any())
            {
                return _fragments[position];
            }

            return null;
        }

        public override int Count
        {
            get { return _fragments.Count; }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            // String here is Java.Lang.String from the using directive, wrapping the title as the
            // ICharSequence the pager expects.
            return new String(_fragmentTitles[position]);
        }
    }
}
