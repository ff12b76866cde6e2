// Stand-in for Unity's WWW: real HTTP through HttpClient; GAME_HOST_MAP sends a host's requests to another base address.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        /// <summary>
        /// Every request ends after 20 seconds here, whereas Unity's WWW has no timeout of its own.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        private readonly Task _task;
        private byte[] _bytes = new byte[0];
        private string _error;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            _task = Send(MapHost(url), postData, headers);
        }

        public bool isDone
        {
            get { return _task.IsCompleted; }
        }

        public string error
        {
            get
            {
                WaitForCompletion();
                return _error;
            }
        }

        public string text
        {
            get
            {
                WaitForCompletion();
                return Encoding.UTF8.GetString(_bytes);
            }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+");
        }

        /// <summary>Blocks until the request ends (the client's timeout bounds it).</summary>
        internal void WaitForCompletion()
        {
            try
            {
                _task.Wait();
            }
            catch (AggregateException)
            {
            }
        }

        private async Task Send(string target, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (request.Content != null && header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove(header.Key);
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                        else
                        {
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = await Client.SendAsync(request).ConfigureAwait(false))
                {
                    _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }

        /// <summary>GAME_HOST_MAP: comma-separated host=base pairs.</summary>
        private static string MapHost(string address)
        {
            string map = Environment.GetEnvironmentVariable("GAME_HOST_MAP");
            Uri uri;
            if (string.IsNullOrEmpty(map) || !Uri.TryCreate(address, UriKind.Absolute, out uri))
            {
                return address;
            }
            foreach (string pair in map.Split(','))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                string host = pair.Substring(0, eq).Trim();
                string target = pair.Substring(eq + 1).Trim().TrimEnd('/');
                if (string.Equals(uri.Host, host, StringComparison.OrdinalIgnoreCase))
                {
                    return target + uri.PathAndQuery;
                }
            }
            return address;
        }
    }
}
