// Stand-in for the game's server: an HTTP listener on the loopback address that hands each request to the route of
// its path ("/model/action", as the client's BasicConfig builds them) and answers the JSON text the route returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>One request: its path and the fields of its form (the client posts application/x-www-form-urlencoded).</summary>
	public class Request
	{
		public string Path;
		public readonly Dictionary<string, string> Form = new Dictionary<string, string>();
		/// <summary>A form field, or "" when the client didn't send it.</summary>
		public string this[string key] { get { string v; return Form.TryGetValue(key, out v) ? v : ""; } }
		public bool Has(string key) { return Form.ContainsKey(key); }
	}

	public class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, Func<Request, string>> routes = new Dictionary<string, Func<Request, string>>();
		readonly object gate = new object();
		Thread thread;

		public readonly int Port;
		/// <summary>The base address the client is given ("http://127.0.0.1:PORT"), also the host of the server list.</summary>
		public string Address { get { return "http://127.0.0.1:" + Port; } }
		public readonly Seed Seed;
		public readonly State State;
		/// <summary>Every path asked for, in order.</summary>
		public readonly List<string> Log = new List<string>();

		/// <summary>A server on the loopback port (0: a free one).</summary>
		public Server(int port)
		{
			Port = port > 0 ? port : FreePort();
			Seed = Seed.Load();
			State = new State(this);
			listener.Prefixes.Add(Address + "/");
			Routes.AddAll(this);
		}

		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int p = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return p;
		}

		public void Route(string path, Func<Request, string> handler) { routes[path] = handler; }

		public void Start()
		{
			listener.Start();
			thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		void Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (HttpListenerException) { return; }
				catch (ObjectDisposedException) { return; }
				ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
			}
		}

		void Answer(HttpListenerContext ctx)
		{
			Request req = new Request { Path = ctx.Request.Url.AbsolutePath.TrimEnd('/') };
			string body;
			try { using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd(); }
			catch (Exception) { return; }
			Parse(ctx.Request.Url.Query.TrimStart('?'), req);
			Parse(body, req);
			string text;
			int status = 200;
			Func<Request, string> handler;
			lock (gate)
			{
				Log.Add(req.Path);
				if (routes.TryGetValue(req.Path, out handler))
				{
					try { text = handler(req); }
					catch (Exception e) { status = 500; text = e.ToString(); Console.Error.WriteLine(req.Path + ": " + e); }
				}
				else { status = 404; text = "no route " + req.Path; }
			}
			byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
			try
			{
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = "text/plain; charset=utf-8";
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
			catch (Exception) { } // the client went, or the server was stopped meanwhile
		}

		static void Parse(string form, Request req)
		{
			if (string.IsNullOrEmpty(form)) return;
			foreach (string pair in form.Split('&'))
			{
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				string v = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
				req.Form[k] = v;
			}
		}

		public void Dispose()
		{
			try { listener.Stop(); listener.Close(); } catch (Exception) { }
		}
	}
}
