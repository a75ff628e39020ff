// Stand-in host for the servers the game talks to (not part of the game): starts the game server stand-in and
// the analytics collector stand-in on 127.0.0.1 at the ports that src/Resources/_Configs/server and google_stats
// name, with the action answers of stubs/GameServer/ActionAnswers.json, then runs the command it is given (the
// player) and stops them when that ends.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

static class Program
{
    static int Port(string config, string key)
    {
        string line = File.ReadAllLines(Path.Combine("src/Resources/_Configs", config)).First(l => l.StartsWith(key + "="));
        return new Uri(line.Substring(key.Length + 1).Split(',')[0].Trim()).Port;
    }

    static int Main(string[] args)
    {
        var server = new GameServer.Server();
        foreach (JProperty answer in JObject.Parse(File.ReadAllText("stubs/GameServer/ActionAnswers.json")).Properties())
            server.ActionAnswers[answer.Name] = answer.Value.Select(e => (JObject)e).ToList();
        server.Start(Port("server", "play_server_pool"));
        var collector = new Collector.CollectorServer();
        collector.Start(Port("google_stats", "server_url"));
        Console.WriteLine("game server on port " + server.Port + ", collector started");
        if (args.Length == 0) { Console.WriteLine("press Enter to stop"); Console.ReadLine(); return 0; }
        var player = Process.Start(new ProcessStartInfo(args[0], string.Join(" ", args.Skip(1))) { UseShellExecute = false });
        player.WaitForExit();
        server.Stop();
        collector.Stop();
        return player.ExitCode;
    }
}
