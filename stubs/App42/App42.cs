// Stand-in for the App42 cloud SDK core (headless vendor stand-in; see README): the callback
// interface, ServiceAPI, the exception and response types. App42 is the game's server: here it keeps
// its documents, users and files in memory for the process and calls callbacks at once.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.user;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception ex);
    }

    // ToString() gives the fault as JSON with the codes as strings, which is what the callers decode.
    public class App42Exception : Exception
    {
        public readonly int httpErrorCode;
        public readonly int appErrorCode;

        public App42Exception(int httpErrorCode, int appErrorCode, string details)
            : base(details)
        {
            this.httpErrorCode = httpErrorCode;
            this.appErrorCode = appErrorCode;
        }

        public override string ToString()
        {
            string message = httpErrorCode == 404 ? "Not Found" : httpErrorCode == 401 ? "Unauthorized" : "Bad Request";
            return new JsonObject
            {
                ["httpErrorCode"] = httpErrorCode.ToString(),
                ["appErrorCode"] = appErrorCode.ToString(),
                ["message"] = message,
                ["details"] = Message
            }.ToJsonString(App42Response.Json);
        }
    }

    // A reply; ToString() gives its JSON as {"app42":{"response":{"success":true, ...}}}.
    public class App42Response
    {
        // Writes text as it is (the game's data holds non-ASCII names).
        internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        protected virtual void Fill(JsonObject response)
        {
        }

        public override string ToString()
        {
            JsonObject response = new JsonObject { ["success"] = true };
            Fill(response);
            return new JsonObject { ["app42"] = new JsonObject { ["response"] = response } }.ToJsonString(Json);
        }
    }

    public class ServiceAPI
    {
        public ServiceAPI(string apiKey, string secretKey)
        {
        }

        public StorageService BuildStorageService()
        {
            return new StorageService();
        }

        public UserService BuildUserService()
        {
            return new UserService();
        }

        public UploadService BuildUploadService()
        {
            return new UploadService();
        }
    }

    // SDK constants; the project only names the type.
    public static class Constants
    {
    }
}
