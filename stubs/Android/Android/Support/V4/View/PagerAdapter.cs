// Stand-in for the Support library's PagerAdapter: the calls a ViewPager makes on its pages.
using Android.Views;
using Java.Lang;

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Object
	{
		public abstract int Count { get; }

		public abstract bool IsViewFromObject(Android.Views.View view, Object @object);

		/// <summary>
		/// Abstract here, whereas Android's default throws UnsupportedOperationException unless a
		/// subclass overrides it.
		/// </summary>
		public abstract Object InstantiateItem(ViewGroup container, int position);

		public abstract void DestroyItem(ViewGroup container, int position, Object @object);

		public virtual void SetPrimaryItem(ViewGroup container, int position, Object @object) { }

		public virtual void StartUpdate(ViewGroup container) { }

		public virtual void FinishUpdate(ViewGroup container) { }

		public virtual ICharSequence GetPageTitleFormatted(int position) => null;
	}
}
