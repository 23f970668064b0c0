// Stand-in for App42's file upload and log services (headless vendor stand-in; see README): files
// are known by name with their URL, in memory; callbacks are called at once.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.upload
{
    public class Upload : App42Response
    {
        private readonly string _name;
        private readonly string _url;

        public Upload(string name, string url)
        {
            _name = name;
            _url = url;
        }

        protected override void Fill(JsonObject response)
        {
            response["upload"] = new JsonObject
            {
                ["files"] = new JsonObject { ["file"] = new JsonObject { ["name"] = _name, ["url"] = _url } }
            };
        }
    }

    public class UploadService
    {
        internal static readonly Dictionary<string, string> Files = new Dictionary<string, string>();

        public void GetFileByName(string name, App42CallBack callback)
        {
            string url;
            if (name == null || !Files.TryGetValue(name, out url))
            {
                callback.OnException(new App42Exception(404, 2100, "File by the name '" + name + "' does not exist."));
                return;
            }
            callback.OnSuccess(new Upload(name, url));
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.log
{
    // App42's log service; the project only names the type.
    public class LogService
    {
    }
}
