/*
 * Fills one friend row from a Graph-style dictionary: the name, plus an avatar URL nested under
 * picture → data.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class FriendInfo : MonoBehaviour
    {
        [SerializeField]
        private RawImage avatar;
        [SerializeField]
        private Text friendName;

        public void Init(System.Collections.Generic.Dictionary<string, object> dic)
        {
            friendName.text = ParseUtils.Parse<string>("name", dic, string.Empty);

            // A missing key falls back to an empty dictionary, so the lookups below return their
            // defaults ("", false) instead of failing.
            var picture = ParseUtils.Parse<System.Collections.Generic.Dictionary<string, object>>("picture", dic, new System.Collections.Generic.Dictionary<string, object>());
            var data = ParseUtils.Parse<System.Collections.Generic.Dictionary<string, object>>("data", picture, new System.Collections.Generic.Dictionary<string, object>());

            var isSilhouette = ParseUtils.Parse<bool>("is_silhouette", data, false);
            var urlPhoto = ParseUtils.Parse<string>("url", data, string.Empty);

            // A loader is built only for real photos; placeholder silhouettes keep the avatar's
            // current texture.
            if (!isSilhouette)
            {
                LoadAsynchData largeLoadAssetData = new LoadAsynchData();
                largeLoadAssetData.wwwLoader = new WWW(urlPhoto);
                largeLoadAssetData.callbackDone = (ldata) =>
                {
                    avatar.texture = ldata.wwwLoader.texture;
                };
            }
        }
    }
}
