// Stand-in for the Infinario analytics SDK (headless vendor stand-in; see README): keeps what it was
// sent (public lists, in order) and logs one line per call; nothing leaves the process.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Infinario
{
    public class Infinario
    {
        private static Infinario _instance;

        private DateTime _sessionStart;

        public string AppVersion { get; private set; }

        // Every tracked event as {type, a copy of its properties at the send, timestamp}, and every customer update's properties.
        public readonly List<Dictionary<string, object>> TrackedEvents = new List<Dictionary<string, object>>();
        public readonly List<Dictionary<string, object>> Updates = new List<Dictionary<string, object>>();

        public static Infinario GetInstance()
        {
            if (_instance == null)
            {
                _instance = new Infinario();
            }
            return _instance;
        }

        /// <summary>
        /// projectToken is ignored here; nothing is tied to an Infinario project.
        /// </summary>
        public void Initialize(string projectToken, string appVersion)
        {
            AppVersion = appVersion;
            Debug.Log("[Infinario] Initialize " + appVersion);
        }

        public void Identify(string customerId)
        {
            Debug.Log("[Infinario] Identify " + customerId);
        }

        public void Track(string type, Dictionary<string, object> properties)
        {
            TrackedEvents.Add(new Dictionary<string, object>
            {
                { "type", type },
                { "properties", new Dictionary<string, object>(properties ?? new Dictionary<string, object>()) },
                { "timestamp", Utils.GetCurrentTimestamp() }
            });
            Debug.Log("[Infinario] Track " + type);
        }

        public void Update(Dictionary<string, object> properties)
        {
            Updates.Add(properties ?? new Dictionary<string, object>());
            Debug.Log("[Infinario] Update " + (properties == null ? 0 : properties.Count) + " properties");
        }

        public void TrackSessionStart()
        {
            _sessionStart = DateTime.UtcNow;
            Track("session_start", new Dictionary<string, object> { { "app_version", AppVersion } });
        }

        public void TrackSessionEnd()
        {
            double duration = _sessionStart == default(DateTime) ? 0 : (DateTime.UtcNow - _sessionStart).TotalSeconds;
            Track("session_end", new Dictionary<string, object> { { "app_version", AppVersion }, { "duration", duration } });
        }

        public void SessionStatus(bool paused)
        {
            Debug.Log("[Infinario] SessionStatus paused=" + paused);
        }
    }

    public static class Utils
    {
        // Seconds since the Unix epoch, with fractions.
        public static double GetCurrentTimestamp()
        {
            return (DateTime.UtcNow - DateTime.UnixEpoch).TotalMilliseconds / 1000.0;
        }

        public static bool IsDoubleDefined(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }
    }

    public static class Constants
    {
        public const string ENDPOINT_TRACK = "crm/events";
        public const string ENDPOINT_UPDATE = "crm/customers";
    }
}

namespace Infinario.Commands
{
    // A request body builder (src/Infinario/Commands).
    public interface Command
    {
        object Execute();
    }
}
