// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): design events are printed and kept in a
// list instead of being sent to the analytics service.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        /// <summary>The names of the design events sent, in order (cleared at Engine.Reset).</summary>
        public static readonly List<string> Events = new List<string>();

        static GameAnalytics()
        {
            Engine.OnReset += Events.Clear;
        }

        public static void Initialize() { }

        public static void NewDesignEvent(string eventName)
        {
            Events.Add(eventName);
            Engine.Output("GameAnalytics: design event " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Events.Add(eventName);
            Engine.Output("GameAnalytics: design event " + eventName + " = " + eventValue.ToString(CultureInfo.InvariantCulture));
        }
    }
}
