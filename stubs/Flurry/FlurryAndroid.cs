// Stand-in for the Flurry plugin's static Android bridge (headless vendor stand-in; see README):
// keeps what it was sent; nothing leaves the process. (The plugin's Flurry MonoSingleton derives from
// src/Analytics/MonoSingleton.cs, so it lives in src/Analytics/Flurry.cs.)
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
    public static class FlurryAndroid
    {
        public static bool LogEnabled { get; private set; }

        // Every logged event as (name, parameters), in order.
        public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events =
            new List<KeyValuePair<string, Dictionary<string, string>>>();

        public static void SetLogEnabled(bool enabled)
        {
            LogEnabled = enabled;
        }

        public static void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
            if (LogEnabled)
            {
                Debug.Log("[FlurryAndroid] LogEvent " + eventName);
            }
        }
    }
}
