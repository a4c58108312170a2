// Stand-in for the UnityEngine API (engine stand-in): WWW, a real HTTP GET through System.Net.Http (HTTP_PROXY applies).
// The stand-in runs in game time, so the request is answered when it is made: a download takes no frames.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine {
	public sealed class WWW : IDisposable {
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();

		public WWW(string url) {
			// HTTP_PROXY is read at each request: the default proxy of HttpClient is read once a process.
			string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
			try {
				HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
				if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
				using (HttpClient client = new HttpClient(handler))
				using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult()) {
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) m_headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) m_headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					m_bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) {
				m_error = e.GetBaseException().Message;
			}
		}

		public bool isDone { get { return true; } }
		/// null on success.
		public string error { get { return m_error; } }
		public byte[] bytes { get { return m_bytes; } }
		/// Header names in upper case.
		public Dictionary<string, string> responseHeaders { get { return m_headers; } }

		public void Dispose() {}
	}
}
