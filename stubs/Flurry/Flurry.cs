// Stand-in for the Flurry plugin's Flurry component (headless vendor stand-in; see README): a
// singleton that keeps what it was sent and logs one line per call; nothing leaves the process.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
    // A plain MonoBehaviour: the project reaches it through its own MonoSingleton<Flurry> (src/Analytics).
    public class Flurry : MonoBehaviour
    {
        public string ApiKey { get; private set; }

        // The session uses the key of the platform it runs on: Android here.
        public void StartSession(string iOSApiKey, string androidApiKey)
        {
            ApiKey = androidApiKey;
            Debug.Log("[Flurry] StartSession");
        }

        public void LogUserID(string userId)
        {
            Debug.Log("[Flurry] LogUserID " + userId);
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Debug.Log("[Flurry] LogEvent " + eventName);
        }
    }
}
