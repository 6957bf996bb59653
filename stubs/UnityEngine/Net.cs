// Stand-in for the Unity engine: WWW and WWWForm doing real HTTP through HttpClient and real file
// reads for file:// addresses, and plain asset bundles. Written from the game's calls; not Unity's code.
// The environment variable UNITY_WWW_HOSTS ("host=http://127.0.0.1:port,...") points a host that
// the code names at another address, such as a local server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>A scene bundle: scenes are built by the registered scene builders, so it holds nothing.</summary>
    public class AssetBundle : Object
    {
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; private set; }
        public string text { get; private set; } = "";
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public float progress { get { return isDone ? 1f : 0f; } }
        public AssetBundle assetBundle { get; private set; }

        WWW() { }
        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                Uri uri = new Uri(Redirect(url));
                if (uri.IsFile) { bytes = File.ReadAllBytes(uri.LocalPath); }
                else
                {
                    HttpResponseMessage response = form == null ? s_client.GetAsync(uri).Result : s_client.PostAsync(uri, new FormUrlEncodedContent(form.m_fields)).Result;
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                text = System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e) { error = (e.InnerException ?? e).Message; }
            isDone = true;
        }

        static string Redirect(string url)
        {
            string hosts = Environment.GetEnvironmentVariable("UNITY_WWW_HOSTS");
            if (string.IsNullOrEmpty(hosts)) return url;
            Uri uri = new Uri(url);
            foreach (string entry in hosts.Split(','))
            {
                string[] pair = entry.Split(new[] { '=' }, 2);
                if (pair.Length == 2 && pair[0].Trim() == uri.Host) return pair[1].Trim().TrimEnd('/') + uri.PathAndQuery;
            }
            return url;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW { url = url, isDone = true, assetBundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url) } };
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public void Dispose() { }
    }
}
