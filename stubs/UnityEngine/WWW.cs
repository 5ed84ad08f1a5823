// Stand-in for the Unity engine: WWW, a real HTTP GET (HTTP_PROXY applies) or a file:// read.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private readonly object _lock = new object();
        private readonly ManualResetEventSlim _finished = new ManualResetEventSlim(false);
        private bool _isDone;
        private string _error;
        private string _text = "";

        public WWW(string url)
        {
            Task.Run(() => Fetch(url));
        }

        public bool isDone
        {
            get { lock (_lock) { return _isDone; } }
        }

        /// <summary>Null on success.</summary>
        public string error
        {
            get { lock (_lock) { return _error; } }
        }

        public string text
        {
            get { lock (_lock) { return _text; } }
        }

        /// <summary>No real bundles exist: a successful load gives a bundle of blank placeholders.</summary>
        public AssetBundle assetBundle
        {
            get { return isDone && string.IsNullOrEmpty(error) ? new AssetBundle() : null; }
        }

        private async Task Fetch(string url)
        {
            try
            {
                string body;
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    body = await File.ReadAllTextAsync(uri.LocalPath);
                }
                else
                {
                    using (HttpClient client = CreateClient())
                    using (HttpResponseMessage response = await client.GetAsync(uri))
                    {
                        body = await response.Content.ReadAsStringAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            Finish(body, (int)response.StatusCode + " " + response.ReasonPhrase);
                            return;
                        }
                    }
                }
                Finish(body, null);
            }
            catch (Exception e)
            {
                Finish("", e.Message);
            }
        }

        /// <summary>HTTP_PROXY (or http_proxy) is read at each request, so a changed setting applies.</summary>
        private static HttpClient CreateClient()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            if (string.IsNullOrEmpty(proxy))
            {
                proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
            }
            HttpClientHandler handler = new HttpClientHandler();
            handler.UseProxy = !string.IsNullOrEmpty(proxy);
            if (handler.UseProxy)
            {
                handler.Proxy = new WebProxy(proxy);
            }
            HttpClient client = new HttpClient(handler, true);
            // Unity's WWW sets no timeout. Here a request still running after 20 seconds is
            // cancelled by HttpClient, and the catch in Fetch records the exception's message as
            // the error.
            client.Timeout = TimeSpan.FromSeconds(20);
            return client;
        }

        private void Finish(string body, string error)
        {
            lock (_lock)
            {
                if (_isDone)
                {
                    return;
                }
                _isDone = true;
                _text = body ?? "";
                _error = error;
            }
            _finished.Set();
        }

        /// <summary>Blocks until the request ends; past the bound it counts as failed.</summary>
        internal void WaitDone(TimeSpan bound)
        {
            if (!_finished.Wait(bound))
            {
                Finish("", "Request timed out");
            }
        }
    }
}
