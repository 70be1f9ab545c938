// Stand-in for the engine's analytics service (namespace UnityEngine.Analytics): an event is logged with its
// data and sent nowhere.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics event " + customEventName + ": " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
