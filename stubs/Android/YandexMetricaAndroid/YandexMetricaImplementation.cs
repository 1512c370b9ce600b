// Stand-in for Yandex AppMetrica on Android: Activate makes it the implementation; reported events stay in Events.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using YandexMetricaPCL;

namespace YandexMetricaAndroid
{
	public class YandexMetricaImplementation : IYandexMetrica
	{
		public List<KeyValuePair<string, IDictionary<string, string>>> Events { get; } = new List<KeyValuePair<string, IDictionary<string, string>>>();

		public static void Activate(Context context, YandexMetricaConfig config, Application application)
		{
			YandexMetrica.Implementation = new YandexMetricaImplementation();
		}

		public void ReportEvent(string message, IDictionary<string, string> parameters)
		{
			lock (Events)
			{
				Events.Add(new KeyValuePair<string, IDictionary<string, string>>(message, parameters));
			}
		}
	}
}
