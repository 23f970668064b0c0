// Stand-in for UnityEngine.WWW, WWWForm and ThreadPriority (headless engine stand-in; see README).
// Local paths and file:// URLs are read at once; http(s) never reaches the network and ends
// with an error; any local path gives a placeholder AssetBundle.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public sealed class WWWForm
    {
        /// <summary>
        /// Unity's WWWForm keeps each field for the request body, but this stub drops the field and
        /// the value.
        /// </summary>
        public void AddField(string fieldName, string value)
        {
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    // Done as soon as it is made.
    public sealed class WWW : IDisposable
    {
        private readonly byte[] data = new byte[0];
        private readonly string localPath;
        private Texture2D loadedTexture;
        private AssetBundle bundle;

        public WWW(string url) : this(url, null)
        {
        }

        /// <summary>
        /// The form argument is ignored here, so no POST is sent, unlike Unity, where a WWW built
        /// with a form posts its fields.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                error = "Cannot connect to destination host (the headless stand-in has no network)";
                return;
            }
            localPath = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
            if (File.Exists(localPath))
            {
                data = File.ReadAllBytes(localPath);
            }
        }

        public string url { get; private set; }

        public string error { get; private set; }

        public bool isDone
        {
            get { return true; }
        }

        public ThreadPriority threadPriority { get; set; }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }

        public Texture2D texture
        {
            get
            {
                if (loadedTexture == null)
                {
                    loadedTexture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                    if (data.Length > 0)
                    {
                        loadedTexture.LoadImage(data, false);
                    }
                }
                return loadedTexture;
            }
        }

        // A placeholder bundle named after the file (without extension).
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && error == null)
                {
                    bundle = new AssetBundle(Path.GetFileNameWithoutExtension(localPath));
                }
                return bundle;
            }
        }

        public void Dispose()
        {
        }
    }
}
