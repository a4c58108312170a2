// Stand-in for the UnityEngine API (engine stand-in): WWW, a real HTTP GET through System.Net.Http (HTTP_PROXY applies).
// The stand-in runs in game time, so the request is answered when it is made: a download takes no frames.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine {
	public sealed class WWW : IDisposable {
		public WWW(string url) {
			// HTTP_PROXY is read at each request: the default proxy of HttpClient is read once a process.
			string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
			try {
				HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
				if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
				using (HttpClient client = new HttpClient(handler))
				using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult()) {
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}

		public bool isDone { get { return true; } }
		/// null on success.
		public string error { get; }
		public byte[] bytes { get; } = new byte[0];
		/// Header names in upper case.
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

		public void Dispose() {}
	}
}
