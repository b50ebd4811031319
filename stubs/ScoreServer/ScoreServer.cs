// Stand-in for the score web service that ScoreRequester calls (getPlayerScores, createScore,
// createPlayer) and for the IP-to-country lookup, on 127.0.0.1. Players and scores are kept in
// memory; the lookup answers the country its setting gives for the machine it serves. Requests carry their fields encrypted in "s" and replies are encrypted, with the game's
// Crypto and the key given at start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

public class ScoreServer : IDisposable
{
	private HttpListener listener = new HttpListener();
	private string key;
	private string country;
	private HashSet<string> players = new HashSet<string>();
	private Dictionary<string, List<int>> scores = new Dictionary<string, List<int>>();
	
	// Usage: ScoreServer <port> <cipher key> <country code of this machine>
	public static int Main(string[] args)
	{
		if (args.Length < 3)
		{
			Console.WriteLine("usage: ScoreServer <port> <cipher key> <country code>");
			return 1;
		}
		Start(int.Parse(args[0]), args[1], args[2]);
		Console.WriteLine("Score server listening on http://127.0.0.1:" + args[0] + "/");
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
	
	public static ScoreServer Start(int port, string key, string country)
	{
		ScoreServer server = new ScoreServer();
		server.key = key;
		server.country = country;
		server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.listener.Start();
		Thread thread = new Thread(server.Serve);
		thread.IsBackground = true;
		thread.Start();
		return server;
	}
	
	public void Dispose()
	{
		listener.Close();
	}
	
	public bool HasPlayer(string username)
	{
		lock (this)
		{
			return players.Contains(username);
		}
	}
	
	// The scores held for username at level, in the order they were sent.
	public int[] Scores(string username, int level)
	{
		lock (this)
		{
			List<int> list;
			return scores.TryGetValue(username + "/" + level, out list) ? list.ToArray() : new int[0];
		}
	}
	
	// The best score held for username at level, or -1 when there is none.
	public int BestScore(string username, int level)
	{
		int best = -1;
		foreach (int score in Scores(username, level))
		{
			best = Math.Max(best, score);
		}
		return best;
	}
	
	private void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return; // closed
			}
			
			string reply;
			try
			{
				if (context.Request.Url.AbsolutePath == "/country")
				{
					reply = country;
				}
				else
				{
					// The query decoded as an HTTP server does ('+' is a space, %XX a byte).
					Hashtable fields = Utils.GetRequestStringToHashtable(Crypto.Decrypt(context.Request.QueryString["s"], key, false));
					lock (this)
					{
						reply = Crypto.Encrypt(Answer(context.Request.Url.AbsolutePath, fields), key, false);
					}
				}
			}
			catch (Exception e)
			{
				context.Response.StatusCode = 400;
				reply = e.Message;
			}
			byte[] body = Encoding.UTF8.GetBytes(reply);
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
	
	private string Answer(string path, Hashtable fields)
	{
		string username = (string)fields["username"];
		string level = (string)fields["difficulty"];
		List<int> list;
		switch (path)
		{
		case "/api/createPlayer":
			players.Add(username);
			return "{\"success\":\"Player created\"}";
		case "/api/createScore":
			if (!scores.TryGetValue(username + "/" + level, out list))
			{
				list = new List<int>();
				scores[username + "/" + level] = list;
			}
			list.Add(int.Parse((string)fields["score"]));
			return "{\"success\":\"Score created\"}";
		case "/api/getPlayerScores":
			if (!players.Contains(username))
			{
				return "{\"error\":\"Player username is invalid\"}";
			}
			if (!scores.TryGetValue(username + "/" + level, out list))
			{
				return "{\"error\":\"Sorry there is no data for your current query\"}";
			}
			List<string> entries = new List<string>();
			foreach (int score in list)
			{
				entries.Add("{\"Score\":{\"score\":\"" + score + "\"}}");
			}
			return "[" + string.Join(",", entries) + "]";
		default:
			throw new Exception("Unknown call " + path);
		}
	}
}
