// The stand-in game server's console start: dotnet run --project stubs/Server [gatePort apiPort maintenancePort]
// (or the SLOTS_SERVER setting's form, host:gatePort:apiPort:maintenancePort). It serves on 127.0.0.1 until ended and
// reads admin commands: players (list them with their login tokens), maintenance (warn everyone), kick (take the
// server down), update (sign-ins from now on must update the game first), phase (end the tournament's current phase
// now), jackpot Min|Major TOKEN (give a jackpot), publish MACHINE GRAPHIC_ASSET|MATH_MODEL_ASSET|MINI_GAME_ASSET (list a
// newer version of that file of the machine), quit.
using System;
using System.Linq;
using System.Threading;
using SlotsServer;

string[] ports = (args.Length > 0 ? args : (Environment.GetEnvironmentVariable("SLOTS_SERVER") ?? "").Split(':').Skip(1).ToArray());
int Port(int i, int fallback) => ports.Length > i ? int.Parse(ports[i]) : fallback;

GameServer server = new GameServer();
server.Start(Port(0, 3014), Port(1, 3000), Port(2, 3003));
Console.WriteLine("Stand-in game server on 127.0.0.1; start the game with SLOTS_SERVER=" + server.Setting);

string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.FirstOrDefault())
    {
        case "players":
            foreach (Player p in server.Players.ToArray()) Console.WriteLine(p.Id + " " + p.Name + " " + p.LoginToken + (p.FbId != null ? " facebook" : " guest"));
            break;
        case "maintenance": server.AnnounceMaintenance(); break;
        case "kick": server.KickAll(); break;
        case "update": server.UpdateRequired = true; break;
        case "phase": server.EndPhase(); break;
        case "jackpot" when words.Length == 3: server.AwardJackpot(words[1], words[2]); break;
        case "publish" when words.Length == 3: server.Publish(int.Parse(words[1]), words[2]); break;
        default: Console.WriteLine("commands: players, maintenance, kick, update, phase, jackpot Min|Major TOKEN, publish MACHINE FILE, quit"); break;
    }
}
if (line == null)
{
    // No console to read (started in the background): serve until the process is ended.
    Thread.Sleep(Timeout.Infinite);
}
server.Stop();
