// Stand-in for the game's server: starts it on 127.0.0.1 at the given port and runs until killed.
using System;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int port;
        if (args.Length < 1 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
        {
            Console.Error.WriteLine("usage: dotnet run --project stubs/GameServer -- PORT");
            return 2;
        }
        ManualResetEventSlim stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            stop.Set();
        };
        using (GameServer server = GameServer.Start(port))
        {
            Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + server.Port + "/");
            stop.Wait();
        }
        return 0;
    }
}
