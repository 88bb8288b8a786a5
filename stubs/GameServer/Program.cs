// Stand-in for the game's server: the console program. `dotnet run --project stubs/GameServer -- PORT` (8087 by default)
// answers the client's routes on http://127.0.0.1:PORT/ until Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8087;
			using (Server server = new Server(port))
			{
				server.Start();
				Console.WriteLine("Game server stand-in on " + server.Address + " (Ctrl+C to stop)");
				var stop = new ManualResetEventSlim();
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
				stop.Wait();
			}
			return 0;
		}
	}
}
