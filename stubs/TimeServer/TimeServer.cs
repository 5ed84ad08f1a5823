// Stand-in for the web time service (http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=3) that
// TimeManager.GetTimeByFreeWeb asks. Every GET, direct ("GET /path") or through HTTP_PROXY
// ("GET http://host/path"), is answered with "0=" and the current Unix time in milliseconds,
// the text TimeManager.SpliteTime reads.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class TimeServer : IDisposable
{
	private readonly TcpListener _listener;

	private readonly Func<long> _now;

	public int Port { get; private set; }

	private TimeServer (int port, Func<long> now)
	{
		_now = now;
		_listener = new TcpListener (IPAddress.Loopback, port);
		_listener.Start ();
		Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
		Task.Run (AcceptLoop);
	}

	/// <summary>Starts listening on 127.0.0.1; port 0 takes a free port (see Port). The time is the
	/// clock's, or in Unix milliseconds from now when given (a test's chosen hour).</summary>
	public static TimeServer Start (int port, Func<long> now = null)
	{
		return new TimeServer (port, now ?? (() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ()));
	}

	public void Stop ()
	{
		_listener.Stop ();
	}

	public void Dispose ()
	{
		Stop ();
	}

	private async Task AcceptLoop ()
	{
		while (true) {
			TcpClient client;
			try {
				client = await _listener.AcceptTcpClientAsync ();
			} catch (Exception) {
				return; // stopped
			}
			_ = Task.Run (() => Answer (client, _now ()));
		}
	}

	private static void Answer (TcpClient client, long millis)
	{
		using (client) {
			try {
				NetworkStream stream = client.GetStream ();
				StreamReader reader = new StreamReader (stream, Encoding.ASCII);
				// Skip the request line ("GET /path HTTP/1.1", or "GET http://host/path HTTP/1.1" through a proxy)
				// and the headers, up to the blank line.
				while (!string.IsNullOrEmpty (reader.ReadLine ())) {
				}
				string body = "0=" + millis;
				byte[] bytes = Encoding.ASCII.GetBytes ("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: "
					+ body.Length + "\r\nConnection: close\r\n\r\n" + body);
				stream.Write (bytes, 0, bytes.Length);
			} catch (IOException) {
				// client went away
			}
		}
	}

	public static void Main (string[] args)
	{
		string portText = args.Length > 0 ? args [0] : Environment.GetEnvironmentVariable ("TIME_SERVER_PORT");
		int port = string.IsNullOrEmpty (portText) ? 8089 : int.Parse (portText);
		using (TimeServer server = Start (port)) {
			Console.WriteLine ("Time server on http://127.0.0.1:" + server.Port + "/ (Ctrl+C to stop)");
			System.Threading.Thread.Sleep (System.Threading.Timeout.Infinite);
		}
	}
}
