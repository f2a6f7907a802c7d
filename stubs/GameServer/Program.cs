// Stand-in for the game's server (see GameServerStandIn): runs it until it is stopped (Ctrl+C).
// Usage: GameServer [authPort [masterPort [tablePort]]]  (defaults 8080, 9001, 9002: the shipped config's
// auth URL is http://127.0.0.1:8080/auth). After a login it sends the player's starting data, StartData.jsonl (one
// packet a line). Each line on standard input is a packet to send, as JSON:
//   {"packet":"SM_CHIPS_UPDATED","chips":500}
using System;
using System.IO;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var server = new GameServerStandIn();
			server.AfterLogin.AddRange(File.ReadAllLines(GameServerStandIn.StartDataFile));
			server.Start(
				args.Length > 0 ? int.Parse(args[0]) : GameServerStandIn.DEFAULT_AUTH_PORT,
				args.Length > 1 ? int.Parse(args[1]) : GameServerStandIn.DEFAULT_MASTER_PORT,
				args.Length > 2 ? int.Parse(args[2]) : GameServerStandIn.DEFAULT_TABLE_PORT);

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0)
					continue;
				try
				{
					server.Send(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("not sent: " + e.Message);
				}
			}
			// Standard input has ended: keep serving until stopped.
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			return 0;
		}
	}
}
