// Stand-in for Picasso's request: Into makes the view show the URL at once and reports success.
using System;
using Android.Widget;

namespace Square.Picasso
{
	public class RequestCreator : Java.Lang.Object
	{
		readonly string _path;

		internal RequestCreator(string path)
		{
			_path = path;
		}

		public void Into(ImageView target)
		{
			Into(target, null, null);
		}

		public void Into(ImageView target, Action onSuccess, Action onError)
		{
			// As Picasso does for a null path: the view shows no image and no callback runs.
			if (_path == null)
			{
				target.SetImageDrawable(null);
				return;
			}
			target.SetImageURI(Android.Net.Uri.Parse(_path));
			onSuccess?.Invoke();
		}
	}
}
