// Stand-in for a pending Google Play services call: the result is there at once; Await and await both give it.
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Android.Gms.Common.Apis
{
	public class PendingResult : Java.Lang.Object
	{
		readonly IResult _result;

		internal PendingResult(IResult result)
		{
			_result = result;
		}

		public IResult Await()
		{
			return _result;
		}

		public TaskAwaiter<IResult> GetAwaiter()
		{
			return Task.FromResult(_result).GetAwaiter();
		}
	}
}
