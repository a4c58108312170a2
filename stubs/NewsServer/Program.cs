// Stand-in for the game's news server: a small HTTP server that answers GET with the files under
// stubs/news/ (the request's path names the file), with a Last-Modified header from the file's time,
// and 404 for anything else. It listens on 127.0.0.1 at the port it is given.
// Usage: dotnet run --project stubs/NewsServer -- PORT [ROOT, default stubs/news]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class NewsServer {
	public static void Main(string[] _args) {
		int port = int.Parse(_args[0]);
		string root = _args.Length > 1 ? _args[1] : "stubs/news";
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("News server on 127.0.0.1:" + port + " serving " + Path.GetFullPath(root));
		while (true) {
			using (TcpClient client = listener.AcceptTcpClient()) {
				try {
					Answer(client.GetStream(), Path.GetFullPath(root));
				}
				catch (IOException e) {
					Console.WriteLine("News server: " + e.Message);
				}
			}
		}
	}

	/// <summary>
	/// Reads one request and answers it. A proxied request names the whole address
	/// ("GET http://host/news/x.xml"), a direct one only the path: both serve the path.
	/// </summary>
	static void Answer(NetworkStream _stream, string _root) {
		StreamReader reader = new StreamReader(_stream, Encoding.ASCII);
		string[] request = (reader.ReadLine() ?? "").Split(' ');
		string line;
		while (!string.IsNullOrEmpty(line = reader.ReadLine())) {
		}
		string path = request.Length > 1 ? request[1] : "/";
		if (Uri.TryCreate(path, UriKind.Absolute, out Uri uri)) {
			path = uri.AbsolutePath;
		}
		string file = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(path).TrimStart('/')));
		byte[] body;
		string head;
		if (request[0] == "GET" && file.StartsWith(_root + Path.DirectorySeparatorChar) && File.Exists(file)) {
			body = File.ReadAllBytes(file);
			head = "HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nLast-Modified: "
				+ File.GetLastWriteTimeUtc(file).ToString("R") + "\r\n";
		}
		else {
			body = Encoding.ASCII.GetBytes("Not found");
			head = "HTTP/1.1 404 Not Found\r\nContent-Type: text/plain\r\n";
		}
		Console.WriteLine("News server: " + request[0] + " " + path + " -> " + head.Substring(9, 3));
		byte[] header = Encoding.ASCII.GetBytes(head + "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
		_stream.Write(header, 0, header.Length);
		_stream.Write(body, 0, body.Length);
	}
}
