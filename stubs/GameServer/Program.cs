// Stand-in for the game's login and game server: answers from a script, no game logic.
// Usage: dotnet run --project stubs/GameServer -- PORT SCRIPT   (listens on 127.0.0.1:PORT only)
// Standard input, one line at a time: a REPLY (e.g. "1081 i:500 i:20 i:3" or "all 1007 ...") is
// sent at once to every open connection; "close" closes all connections; "quiet" stops answering
// rules (messages are still read and logged); "answer" undoes it. The script format is described
// at the top of ScriptServer.cs.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace GameServer
{
    internal static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int port)
                || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: GameServer PORT SCRIPT");
                return 2;
            }
            ScriptServer server;
            try { server = new ScriptServer(port, File.ReadAllText(args[1])); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is FormatException
                                      || e is System.Net.Sockets.SocketException)
            {
                Console.Error.WriteLine("GameServer: " + e.Message);
                return 1;
            }
            server.Log = line => Console.WriteLine(line);
            Console.CancelKeyPress += (s, e) => server.Dispose();
            server.Start();
            Console.WriteLine($"GameServer listening on 127.0.0.1:{server.Port} with {args[1]}");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string cmd = line.Trim();
                if (cmd.Length == 0 || cmd.StartsWith("#")) continue;
                if (cmd == "close") server.CloseAll();
                else if (cmd == "quiet") { server.Quiet = true; Console.WriteLine("quiet: rules off"); }
                else if (cmd == "answer") { server.Quiet = false; Console.WriteLine("answer: rules on"); }
                else
                {
                    try { server.Send(cmd); }
                    catch (FormatException e) { Console.WriteLine("not sent: " + e.Message); }
                }
            }
            Thread.Sleep(Timeout.Infinite);   // end of input: keep serving until Ctrl-C
            return 0;
        }
    }
}
