// Stand-in for Yandex AppMetrica's shared API: events are recorded in memory, nothing is sent.
using System.Collections.Generic;

namespace YandexMetricaPCL
{
	public static class YandexMetrica
	{
		public static IYandexMetrica Implementation { get; set; }
	}

	public interface IYandexMetrica
	{
		void ReportEvent(string message, IDictionary<string, string> parameters);
	}
}
