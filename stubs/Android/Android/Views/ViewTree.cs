// Host helper of the stand-in (not Android API): what a view tree shows, for the launcher's screen print-out and its taps.
using System.Collections.Generic;
using System.Linq;

namespace Android.Views
{
	public static class ViewTree
	{
		// The visible views, depth first in layout order; Gone and Invisible views hide their children.
		public static IEnumerable<View> Visible(View root)
		{
			if (root == null || root.Visibility != ViewStates.Visible)
				yield break;
			yield return root;
			if (root is ViewGroup group)
				for (var i = 0; i < group.ChildCount; i++)
					if (group.IsChildOnScreen(group.GetChildAt(i)))
						foreach (var view in Visible(group.GetChildAt(i)))
							yield return view;
		}

		// The view's id name from the app's designer ("textViewTitle"), null without one.
		public static string IdName(View view)
		{
			if (view.Id == 0)
				return null;
			try
			{
				return view.Resources.GetResourceEntryName(view.Id);
			}
			catch (Content.Res.Resources.NotFoundException)
			{
				return null;
			}
		}

		// "[id] text" (+ " (disabled)"): its text, "<image or page address>", a spinner's choice; null for a view that shows nothing and takes no tap.
		public static string Describe(View view)
		{
			var text = view.ScreenText;
			if (text == null && !view.HasClickHandler)
				return null;
			var id = IdName(view);
			var line = id == null ? text : text == null ? "[" + id + "]" : "[" + id + "] " + text;
			return view.Enabled || line == null ? line : line + " (disabled)";
		}

		// The visible views with that id name, in screen order (the launcher's "tap <id> [n]").
		public static IList<View> Find(View root, string idName) => Visible(root).Where(v => IdName(v) == idName).ToList();
	}
}
