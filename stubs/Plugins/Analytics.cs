// Stand-in for the GameAnalytics SDK: events are recorded in a list and printed instead of being sent.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static List<string> Events = new List<string>();
        static GameAnalytics() { Host.OnReset += () => Events.Clear(); }

        public static void NewDesignEvent(string eventName) => Record(eventName);

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02,
            string progression03, int score)
        {
            string line = status + ":" + progression01;
            if (!string.IsNullOrEmpty(progression02)) line += ":" + progression02;
            if (!string.IsNullOrEmpty(progression03)) line += ":" + progression03;
            Record(line);
        }

        /// <summary>
        /// Currency, cartType, receipt and signature are dropped in this stub, while the SDK sends
        /// them with the event.
        /// </summary>
        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType,
            string receipt, string signature)
            => Record("Business:" + itemType + ":" + itemId + ":" + amount);

        static void Record(string line)
        {
            Events.Add(line);
            Debug.Log("GameAnalytics: " + line);
        }
    }
}
