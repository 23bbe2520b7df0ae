// Stand-in for UnityEngine.WWW (Unity 4): file:// addresses are read from disk (a plain path, with no scheme, is malformed), http(s) ones are fetched with HttpClient (failures set error), assetBundle made of what was read (see AssetBundle); the request is complete when the constructor returns (a coroutine yielding it resumes on the next frame).
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        private readonly string localPath;
        private byte[] data = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                        else
                        {
                            data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        }
                    }
                }
                else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    localPath = new Uri(url).LocalPath;
                    if (File.Exists(localPath))
                    {
                        data = File.ReadAllBytes(localPath);
                    }
                    else if (!Directory.Exists(localPath) && AssetBundle.Find(url, localPath, null) == null)
                    {
                        error = "Couldn't open file " + localPath;
                    }
                }
                else
                {
                    error = "<url> malformed";
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            isDone = true;
        }

        private string url { get; set; }

        public bool isDone { get; private set; }

        /// <summary>Null when the request succeeded.</summary>
        public string error { get; private set; }

        public float progress
        {
            // Only 0 or 1 here, and always 1 after the constructor; Unity reports partial download
            // progress in between.
            get { return isDone ? 1f : 0f; }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public Texture2D texture
        {
            get { return new Texture2D(Path.GetFileNameWithoutExtension(url), data); }
        }

        public AssetBundle assetBundle
        {
            get { return error == null ? AssetBundle.Find(url, localPath, data) : null; }
        }

        public void Dispose()
        {
        }
    }
}
