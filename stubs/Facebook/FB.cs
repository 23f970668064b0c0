// Stand-in for the Facebook.Unity SDK (headless vendor stand-in; see README). Sign-in signs in a
// local player at once; the Graph API answers /me, /me/taggable_friends and /me/picture for that
// player, locally (its friends are FB.TestFriends). Callbacks are called at once.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    internal class FBResult : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }

        public static FBResult Ok(Dictionary<string, object> dict)
        {
            return new FBResult { ResultDictionary = dict, RawResult = JsonSerializer.Serialize(dict) };
        }

        public static FBResult Fail(string error)
        {
            return new FBResult { Error = error, ResultDictionary = new Dictionary<string, object>() };
        }
    }

    public static class FB
    {
        private static string _accessToken;

        // Stand-in-only: the names of the signed-in player's friends, as a test or the host sets them; none by default.
        public static readonly List<string> TestFriends = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return _accessToken != null; }
        }

        // The local player: the user's login name and a stable id made from it.
        private static string UserName
        {
            get { return Environment.UserName; }
        }

        private static string UserId
        {
            get
            {
                uint hash = 2166136261;
                foreach (char c in UserName)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return "10" + hash.ToString("D10");
            }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("[FB] Init");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            FBResult result;
            if (!IsInitialized)
            {
                result = FBResult.Fail("FB.Init() has not been called");
            }
            else
            {
                _accessToken = Guid.NewGuid().ToString("N");
                result = FBResult.Ok(new Dictionary<string, object>
                {
                    { "access_token", _accessToken },
                    { "user_id", UserId },
                    { "permissions", string.Join(",", permissions ?? new string[0]) },
                    { "expiration_timestamp", DateTimeOffset.UtcNow.AddDays(60).ToUnixTimeSeconds().ToString() }
                });
                Debug.Log("[FB] Logged in as " + UserName);
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            _accessToken = null;
            Debug.Log("[FB] Logged out");
        }

        // query: a Graph path with an optional query string, e.g. "/me?fields=id,name&access_token=...".
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            FBResult result = Graph(query, method);
            Debug.Log("[FB] API " + query + (result.Error != null ? " -> " + result.Error : ""));
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// formData is ignored and any method but GET fails here, while the Facebook SDK sends POST
        /// and DELETE requests to the Graph API with that form data.
        /// </summary>
        private static FBResult Graph(string query, HttpMethod method)
        {
            int q = query.IndexOf('?');
            string path = (q < 0 ? query : query.Substring(0, q)).Trim('/');
            // Any access_token parameter counts as valid here without its value being checked,
            // unlike the Graph API, which rejects an unknown or expired token.
            bool hasToken = q >= 0 && query.IndexOf("access_token=", q, StringComparison.Ordinal) > 0;
            if (!IsInitialized)
            {
                return FBResult.Fail("FB.Init() has not been called");
            }
            if (!IsLoggedIn && !hasToken)
            {
                return FBResult.Fail("An active access token must be used to query information about the current user.");
            }
            if (method != HttpMethod.GET)
            {
                return FBResult.Fail("Unsupported " + method + " request: " + path);
            }
            switch (path)
            {
                case "me":
                    return FBResult.Ok(new Dictionary<string, object> { { "id", UserId }, { "name", UserName } });
                case "me/taggable_friends":
                    List<object> friends = new List<object>();
                    foreach (string friend in TestFriends)
                    {
                        Dictionary<string, object> silhouette = new Dictionary<string, object> { { "is_silhouette", true } };
                        friends.Add(new Dictionary<string, object> { { "name", friend }, { "picture", new Dictionary<string, object> { { "data", silhouette } } } });
                    }
                    return FBResult.Ok(new Dictionary<string, object> { { "data", friends } });
                case "me/picture":
                    FBResult picture = FBResult.Ok(new Dictionary<string, object>());
                    // The texture is a blank 50x50 image here, not the player's profile picture
                    // that the Facebook SDK downloads.
                    picture.Texture = new Texture2D(50, 50, TextureFormat.RGBA32, false);
                    return picture;
                default:
                    return FBResult.Fail("Unknown path components: /" + path);
            }
        }
    }
}
