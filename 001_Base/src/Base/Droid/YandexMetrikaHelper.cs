/*
 * Wraps Yandex Metrica reporting as three kinds of named events, each carrying a string dictionary
 * of properties. Activation builds the config from the API key held by C.Instance. The reporting
 * methods send nothing when a required argument is null or empty, and they leave out optional
 * properties that are empty.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using YandexMetricaAndroid;
using YandexMetricaPCL;
using GalneVel.Shared;

namespace Base.Droid
{
    public static class YandexMetrikaHelper
    {
        public static void Activate(Context context, Application app)
        {
            var config = new YandexMetricaConfig(C.Instance.YandexMetrikaApiKey);
            YandexMetricaImplementation.Activate(context, config, app);
        }

        public static void ReportScreenView(string screenName)
        {
            // A null or empty name drops the whole report rather than sending an event without a
            // screen_name.
            if (!string.IsNullOrEmpty(screenName))
            {
                var properties =
                    new Dictionary<string, string>
                    {
                        {"screen_name", screenName}
                    };
                YandexMetrica.Implementation.ReportEvent("ScreenView", properties);
            }
        }

        public static void ReportEvent(string eventName, string eventValue, string screenName)
        {
            if (!string.IsNullOrEmpty(eventName))
            {
                var properties =
                    new Dictionary<string, string>
                    {
                        {"event_name", eventName}
                    };
                // Optional values are added only when present, so the event carries one, two or
                // three properties.
                if (!string.IsNullOrEmpty(eventValue))
                {
                    properties.Add("event_value", eventValue);
                }
                if (!string.IsNullOrEmpty(screenName))
                {
                    properties.Add("screen_name", screenName);
                }
                YandexMetrica.Implementation.ReportEvent("Event", properties);
            }
        }

        public static void ReportUserProperty(string propertyName, string propertyValue)
        {
            // Both the name and the value must be non-empty, or nothing is reported.
            if (!string.IsNullOrEmpty(propertyName) && !string.IsNullOrEmpty(propertyValue))
            {
                var properties =
                    new Dictionary<string, string>
                    {
                        {"property_name", propertyName},
                        {"property_value", propertyValue}
                    };
                YandexMetrica.Implementation.ReportEvent("UserProperty", properties);
            }
        }
    }
}
