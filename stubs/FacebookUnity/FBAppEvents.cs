// Stand-in for the Facebook SDK for Unity (Facebook.Unity), app events part: prints each event.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static partial class FB
    {
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
            => Debug.Log("[FB] " + logEvent + (valueToSum.HasValue ? " " + valueToSum : "")
                + " {" + string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(kv => kv.Key + "=" + kv.Value)) + "}");
    }
}
