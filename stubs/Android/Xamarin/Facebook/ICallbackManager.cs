// Stand-in for Facebook's callback manager: hands an activity result to the callback registered for its request code.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Xamarin.Facebook
{
	public interface ICallbackManager
	{
		bool OnActivityResult(int requestCode, int resultCode, Intent data);
	}

	public static class CallbackManagerFactory
	{
		public static ICallbackManager Create()
		{
			return new CallbackManager();
		}
	}

	class CallbackManager : ICallbackManager
	{
		readonly Dictionary<int, Action<int, Intent>> _callbacks = new Dictionary<int, Action<int, Intent>>();

		internal void Register(int requestCode, Action<int, Intent> callback)
		{
			_callbacks[requestCode] = callback;
		}

		public bool OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			// Unlike Facebook's manager, no static callbacks are tried: an unregistered request
			// code just gives false.
			if (!_callbacks.TryGetValue(requestCode, out var callback))
			{
				return false;
			}
			callback(resultCode, data);
			return true;
		}
	}
}
