// Stand-in for a Facebook Graph response.
namespace Xamarin.Facebook
{
	public class GraphResponse : Java.Lang.Object
	{
		readonly string _json;

		internal GraphResponse(string json)
		{
			_json = json;
		}

		/// <summary>
		/// Code and error are fixed here.
		/// </summary>
		public override string ToString()
		{
			return "{Response:  responseCode: 200, graphObject: " + _json + ", error: null}";
		}
	}
}
