// Stands in for the Facebook SDK's FB static class (Facebook.Unity): prints what it would send.
namespace Facebook.Unity
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// The callback runs before Init returns and throws when null, whereas the Facebook SDK
        /// allows a missing callback.
        /// </summary>
        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            Console.WriteLine("FB: init");
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("FB: activate app");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string value = valueToSum.HasValue ? " value=" + valueToSum.Value.ToString(CultureInfo.InvariantCulture) : "";
            Console.WriteLine("FB: app event " + logEvent + value + Describe(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Console.WriteLine("FB: purchase " + logPurchase.ToString(CultureInfo.InvariantCulture) + " " + currency + Describe(parameters));
        }

        private static string Describe(Dictionary<string, object> parameters)
        {
            if (parameters == null || parameters.Count == 0)
            {
                return "";
            }
            return " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
        }
    }
}
