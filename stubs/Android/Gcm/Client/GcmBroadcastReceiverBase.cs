// Stand-in for the GCM client's receiver base: hands each GCM intent to a new instance of the app's GCM service.
using System;
using Android.Content;

namespace Gcm.Client
{
	public abstract class GcmBroadcastReceiverBase<TIntentService> : BroadcastReceiver where TIntentService : GcmServiceBase
	{
		public override void OnReceive(Context context, Intent intent)
		{
			((GcmServiceBase)Activator.CreateInstance(typeof(TIntentService))).Handle(context, intent);
		}
	}
}
