/*
 * Packages a customer property update, together with the project token and ids, into a request
 * dictionary naming the update endpoint; unlike a tracked event it carries no type or timestamp.
 */
using System;
using System.Collections.Generic;

namespace Infinario.Commands
{
    class UpdateCommand : Command
    {
        private Dictionary<string, Object> properties;

        private string projectToken;

        private Dictionary<string, Object> ids;

        public UpdateCommand(Dictionary<string, Object> properties, string projectToken, Dictionary<string, Object> ids)
        {
            this.properties = properties;
            this.projectToken = projectToken;
            this.ids = ids;
        }

        public object Execute()
        {
            // Ids go under "ids" here, whereas TrackCommand uses "customer_ids"; null properties
            // become an empty dictionary.
            return new Dictionary<string, Object> {
                {"name", Constants.ENDPOINT_UPDATE},
                {"data", new Dictionary<string, object> {
                        {"ids", ids},
                        {"project_id", projectToken},
                        {"properties", (properties != null) ? properties : new Dictionary<string, Object>()}}
                }
            };
        }
    }
}
