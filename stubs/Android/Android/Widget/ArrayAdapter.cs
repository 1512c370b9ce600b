// Stand-in for Android's ArrayAdapter: the items a spinner offers.
using System.Collections.Generic;
using Android.Content;

namespace Android.Widget
{
	public class ArrayAdapter : Java.Lang.Object
	{
		readonly System.Collections.IList _objects;

		/// <summary>
		/// The resource id is ignored here; Android inflates it for each item's view.
		/// </summary>
		protected ArrayAdapter(Context context, int resource, System.Collections.IList objects) { _objects = objects; }

		public int Count => _objects.Count;

		public object GetItem(int position) => _objects[position];
	}

	public class ArrayAdapter<T> : ArrayAdapter
	{
		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, (System.Collections.IList)objects) { }
	}
}
