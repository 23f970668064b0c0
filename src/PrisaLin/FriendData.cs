/*
 * Builds a FriendData from a parsed dictionary of Facebook friend fields, reading the name and the
 * nested picture.data entry.
 */
using System.Collections.Generic;

namespace PrisaLin
{
    /// <summary>
    /// Chứa thông tin của một bạn Facebook
    /// </summary>
    public class FriendData
    {
        /// <summary>
        /// The private constructor forces creation through Create.
        /// </summary>
        private FriendData() { }

        public static FriendData Create(Dictionary<string, object> dic)
        {
            FriendData info = new FriendData();

            info.name = ParseUtils.Parse("name", dic, string.Empty);

            // Empty dictionaries are passed as defaults for missing picture and data entries.
            Dictionary<string, object> pictureData = ParseUtils.Parse("picture", dic, new Dictionary<string, object>());
            Dictionary<string, object> data = ParseUtils.Parse("data", pictureData, new Dictionary<string, object>());
            bool isSilhouette = ParseUtils.Parse("is_silhouette", data, false);
            // For a silhouette picture imageUrl stays empty.
            if(isSilhouette == false)
            {
                info.imageUrl = ParseUtils.Parse("url", data, string.Empty);
            }
            
            return info;
        }

        public string name = string.Empty;
        public string imageUrl = string.Empty;
    }
}
