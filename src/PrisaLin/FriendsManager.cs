/*
 * Static-access singleton that keeps the player's Facebook friends. Create makes the host
 * GameObject, Awake registers the instance, and Start asks the Graph API for taggable friends,
 * parsing each "data" entry into FriendData. GetFriends works with or without an instance.
 */
using Common;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
    public class FriendsManager : MonoBehaviour
    {
        private static FriendsManager Instance = null;

        private List<FriendData> userFriends = new List<FriendData>();

        public static void Create()
        {
            // AddComponent runs Awake at once, so Instance is already set when a second Create
            // call checks it.
            if (Instance)
                return;
            new GameObject("FriendsManager").AddComponent<FriendsManager>();
        }

        public static List<FriendData> GetFriends()
        {
            if (Instance)
                return Instance.userFriends;

            return new List<FriendData>();
        }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            Init();
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        public void Init()
        {
            FB.API("/me/taggable_friends", HttpMethod.GET, (result) => {
                // A failed request is ignored and the previous list is kept.
                if (string.IsNullOrEmpty(result.Error))
                {
                    Dictionary<string, object> dict = (Dictionary<string, object>)result.ResultDictionary;
                    var arr = ParseUtils.ParseList<object>("data", dict, new List<object>());

                    ParseFriends(arr);
                }
            });
        }

        void ParseFriends( List<object> arr)
        {
            // Clearing first means a repeated Init replaces the friends rather than adding
            // duplicates.
            userFriends.Clear();

            foreach (var item in arr)
            {
                userFriends.Add(FriendData.Create((Dictionary<string, object>)item));
            }
        }
    }
}
