// Stand-in for Yandex AppMetrica's configuration: keeps the API key.
namespace YandexMetricaPCL
{
	public class YandexMetricaConfig
	{
		public YandexMetricaConfig(string apiKey)
		{
			ApiKey = apiKey;
		}

		public string ApiKey { get; }
	}
}
