// Stand-in for the game's server and the cross-promotion server: starts StandInServer on the port given (default 5080).
using System;
using System.Threading;

namespace Servers
{
	static class Program
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
			StandInServer.Start(port);
			Console.WriteLine("Stand-in servers on http://127.0.0.1:" + port + "/ (game: api/..., cross-promotion: Client/..., Icon/...)");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
