using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

namespace GameTests {
	/// <summary>
	/// The news server's replacement, run in process on a free port over a folder of its own, with HTTP_PROXY pointing
	/// the game's WWW at it; Dispose takes the proxy setting away (the server thread ends with the process).
	/// </summary>
	sealed class NewsReplacement : IDisposable {
		public const string kLink = "http://www.game-site.example/full-version";
		public readonly string Root = Path.Combine(Path.GetTempPath(), "news-test-" + Guid.NewGuid().ToString("N"));

		public NewsReplacement(string _content) {
			Write(_content);
			int port = FreePort();
			new Thread(() => NewsServer.Main(new string[] { port.ToString(), Root })) { IsBackground = true }.Start();
			for (int i = 0; ; i++) {
				try {
					new TcpClient("127.0.0.1", port).Dispose();
					break;
				}
				catch (SocketException) when (i < 100) {
					Thread.Sleep(50);
				}
			}
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
		}

		/// <summary>The free licence's English news file, with that content.</summary>
		public void Write(string _content) {
			Directory.CreateDirectory(Path.Combine(Root, "news"));
			File.WriteAllText(Path.Combine(Root, "news", "free_en.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<NewsData link=\""
				+ kLink + "\" linkTitle=\"Get it\">\n\t<title>News</title>\n\t<content>" + _content + "</content>\n</NewsData>\n");
		}

		public static int FreePort() {
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>Frames until the news request has been answered (it runs in real time), then its fade.</summary>
		public static UINewsScreen Await(GameRun _run) {
			UINewsScreen news = BaseScreen.GetScreen<UINewsScreen>();
			for (int i = 0; i < 100 && !news.HasNews && !_run.Output.Contains("Error getting news."); i++) {
				Thread.Sleep(50);
				_run.Do("wait 0.1");
			}
			_run.Do("wait 1");
			return news;
		}

		public void Dispose() {
			Environment.SetEnvironmentVariable("HTTP_PROXY", null);
			Directory.Delete(Root, true);
		}
	}

	public class NewsTests {
		static bool Seen(string _name) {
			GameObject g = Engine.Find(_name);
			dfControl c = g != null ? g.GetComponent<dfControl>() : null;
			return c != null && c.IsVisible && c.Opacity > 0f;
		}

		[Fact]
		public void NewsShowsFoldsAndOpensItsLink() {
			using (NewsReplacement server = new NewsReplacement("Five more episodes."))
			using (GameRun run = new GameRun("wait 3")) {
				NewsReplacement.Await(run);
				Assert.True(Seen("ContentLabel"));
				Assert.Equal("Five more episodes.", Engine.Find("ContentLabel").GetComponent<dfLabel>().Text);
				// The news shown is stored as seen, by its Last-Modified time.
				DateTime modified = File.GetLastWriteTimeUtc(Path.Combine(server.Root, "news", "free_en.xml"));
				Assert.Equal(DateTime.Parse(modified.ToString("R")).Ticks.ToString(), PlayerPrefs.GetString("OptLastSeen", "0"));
				Assert.Equal("Get it", Engine.Find("MoreButton").GetComponent<dfButton>().Text);

				run.Do("click ContinueButton", "wait 1");
				Assert.False(Seen("ContentLabel"));
				Assert.True(Seen("ToggleNewsDisplayButton"));
				run.Do("click ToggleNewsDisplayButton", "wait 1");
				Assert.True(Seen("ContentLabel"));
				Assert.False(Seen("ToggleNewsDisplayButton"));

				run.Do("click MoreButton");
				Assert.Contains(NewsReplacement.kLink, Application.OpenedUrls);
			}
		}

		[Fact]
		public void AChangedNewsFileShowsOnTheNextStart() {
			using (NewsReplacement server = new NewsReplacement("Old news."))
			using (GameRun run = new GameRun("wait 3")) {
				NewsReplacement.Await(run);
				Assert.Equal("Old news.", Engine.Find("ContentLabel").GetComponent<dfLabel>().Text);

				server.Write("New news.");
				run.Restart("wait 3");
				NewsReplacement.Await(run);
				Assert.True(Seen("ContentLabel"));
				Assert.Equal("New news.", Engine.Find("ContentLabel").GetComponent<dfLabel>().Text);
			}
		}

		[Fact]
		public void WithoutTheServerTheErrorIsLoggedAndNoPanelShows() {
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + NewsReplacement.FreePort());
			try {
				using (GameRun run = new GameRun("wait 3")) {
					UINewsScreen news = NewsReplacement.Await(run);
					Assert.Contains("ERROR: Error getting news.", run.Output);
					Assert.False(news.HasNews);
					Assert.False(Seen("ContentLabel"));
					Assert.False(Seen("ToggleNewsDisplayButton"));
					// The menu goes on as without news, also once the settings were opened and closed.
					run.Do("click ShowSettingsButton2", "wait 1", "click BackButton", "wait 1", "press Return", "wait 2");
					Assert.Equal("SaveGameSelect", Application.loadedLevelName);
				}
			}
			finally {
				Environment.SetEnvironmentVariable("HTTP_PROXY", null);
			}
		}
	}
}
