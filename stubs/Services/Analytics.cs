// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    /// <summary>
    /// Always Ok here; Unity can also answer NotInitialized, TooManyItems and more.
    /// </summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Console.WriteLine("Analytics: " + customEventName);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("Analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(kv => kv.Key + ": " + kv.Value)) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
