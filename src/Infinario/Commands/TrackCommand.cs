/*
 * Captures one tracked event, with its type, properties, timestamp, customer ids and project
 * token. Execute turns it into a request dictionary that names the track endpoint and holds those
 * values under "data".
 */
using System;
using System.Collections.Generic;
namespace Infinario.Commands
{
    class TrackCommand : Command
    {
        private string eventType;

        private Dictionary<string, Object> properties;

        private double timestamp;

		private Dictionary<string, Object> ids;

        private string projectToken;

		public TrackCommand(string eventType, Dictionary<string, Object> properties, double timestamp, string projectToken, Dictionary<string, Object> ids)
		{
			this.eventType = eventType;
			this.properties = properties;
			// A timestamp that Utils.IsDoubleDefined rejects is replaced by the current time, so
			// the event is stamped at construction rather than when Execute runs.
			this.timestamp = Utils.IsDoubleDefined(timestamp) ? timestamp : Utils.GetCurrentTimestamp();
            this.ids = ids;
            this.projectToken = projectToken;
		}

		public object Execute()
		{
			// Null properties are sent as an empty dictionary.
			return new Dictionary<string, Object> {
				{"name", Constants.ENDPOINT_TRACK},
					{"data", new Dictionary<string, object> {
							{"customer_ids", ids},
							{"project_id", projectToken},
							{"type", eventType},
							{"properties", (properties != null) ? properties : new Dictionary<string, Object>()},
							{"timestamp", timestamp}
						}
					}
			};
		}
    }
}
