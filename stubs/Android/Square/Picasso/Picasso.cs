// Stand-in for Square's Picasso image loader: nothing is downloaded, the target view shows the image URL.
using Android.Content;

namespace Square.Picasso
{
	public class Picasso : Java.Lang.Object
	{
		static readonly Picasso _instance = new Picasso();

		public static Picasso With(Context context)
		{
			return _instance;
		}

		public RequestCreator Load(string path)
		{
			return new RequestCreator(path);
		}

		// Nothing is ever loading here, so there is nothing to cancel.
		public void CancelRequest(Android.Widget.ImageView view)
		{
		}
	}
}
