// Stand-in for the UnityEngine API (engine stand-in): WWW, a real HTTP GET through System.Net.Http (HTTP_PROXY applies).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {
	public sealed class WWW : IDisposable {
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		readonly Task m_task;
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();

		public WWW(string url) {
			m_task = Task.Run(() => Fetch(url));
		}

		async Task Fetch(string address) {
			// HTTP_PROXY is read at each request: the default proxy of HttpClient is read once a process.
			string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
			try {
				HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
				if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
				using (HttpClient client = new HttpClient(handler))
				using (HttpResponseMessage response = await client.GetAsync(address, m_cancel.Token)) {
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					m_bytes = await response.Content.ReadAsByteArrayAsync(m_cancel.Token);
					m_headers = headers;
					if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) {
				m_error = e is OperationCanceledException ? "Aborted" : e.GetBaseException().Message;
			}
			m_done = true;
		}

		public bool isDone { get { return m_done; } }
		/// null while loading and on success.
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		/// Header names in upper case.
		public Dictionary<string, string> responseHeaders { get { return m_done ? m_headers : new Dictionary<string, string>(); } }

		public void Dispose() { if (!m_done) m_cancel.Cancel(); }
	}
}
