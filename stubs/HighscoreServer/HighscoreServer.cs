// Stand-in for the game's highscore web server (addscore.php and display.php). Listens on
// 127.0.0.1 only. Keeps the posted scores whose hash is the MD5 of name + level + score + secret
// key, as HSController.Md5Sum computes it, and answers display.php with a level's best (lowest)
// times, one "name<TAB>seconds" a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class HighscoreServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string secretKey;
	readonly List<KeyValuePair<string, KeyValuePair<string, float>>> scores = new List<KeyValuePair<string, KeyValuePair<string, float>>>();
	public int Port { get; private set; }
	/// <summary>The URL prefix for HSController: add "addscore.php?" or "display.php?".</summary>
	public string Url { get { return "127.0.0.1:" + Port + "/"; } }

	public HighscoreServer(string secretKey, int port)
	{
		this.secretKey = secretKey;
		for (int tries = 0; ; tries++)
		{
			Port = port != 0 ? port : new Random().Next(20000, 60000);
			listener.Prefixes.Clear();
			listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			try { listener.Start(); break; }
			catch (HttpListenerException) { if (port != 0 || tries > 20) throw; }
		}
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			string answer = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString);
			byte[] body = Encoding.UTF8.GetBytes(answer ?? "");
			context.Response.StatusCode = answer == null ? 404 : 200;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	string Answer(string path, System.Collections.Specialized.NameValueCollection query)
	{
		string level = query["level"] ?? "";
		if (path.EndsWith("/addscore.php"))
		{
			string name = query["name"] ?? "", score = query["score"] ?? "";
			float seconds;
			if (Md5(name + level + score + secretKey) != query["hash"] ||
				!float.TryParse(score, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				return "wrong hash";
			lock (scores) scores.Add(new KeyValuePair<string, KeyValuePair<string, float>>(level, new KeyValuePair<string, float>(name, seconds)));
			return "";
		}
		if (path.EndsWith("/display.php"))
		{
			lock (scores)
				return string.Join("\n", scores.Where(s => s.Key == level).Select(s => s.Value).OrderBy(s => s.Value)
					.Select(s => s.Key + "\t" + s.Value.ToString(CultureInfo.InvariantCulture)));
		}
		return null;
	}

	static string Md5(string text)
	{
		return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
	}

	public void Dispose() { listener.Close(); }

	/// <summary>Runs the server alone: HighscoreServer [port] [secret key].</summary>
	static void Main(string[] args)
	{
		using (HighscoreServer server = new HighscoreServer(args.Length > 1 ? args[1] : "YOUR_SECRET_KEY", args.Length > 0 ? int.Parse(args[0]) : 0))
		{
			Console.WriteLine("highscore server on http://" + server.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
