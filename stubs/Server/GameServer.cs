// The stand-in game server: stands in for the game's pomelo game server and REST API, in memory. This part holds the
// state (players and the saves they upload, gifts, the tournament, jackpots, bug reports), the rules that change it,
// Start/Stop, and the admin calls (maintenance, kick, tournament phase, jackpot win) that tests make in-process.
// Pomelo.cs serves the pomelo gate and connector, Rest.cs the REST API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

namespace SlotsServer
{
    /// <summary>A player's server account: found by device id (guest) or Facebook id, then by its login token.</summary>
    public class Player
    {
        public int Id;
        public string LoginToken = Guid.NewGuid().ToString("N");
        public string PreviousLoginToken, DeviceId, FbId, Name = "Guest", Email = "", ImageUrl = "";
        public string PlayerSince = DateTime.UtcNow.ToString("yyyy-MM-dd");
        public bool DeviceChanged, FirstFbSync;
        public int BestPosition, Tournaments;
        public long BiggestWin;
        /// <summary>The save as the client last uploaded it (PUT users/{token}.json): the user[...] fields by name.</summary>
        public readonly Dictionary<string, string> Save = new Dictionary<string, string>();
        internal Session Session;

        internal string Saved(string key)
        {
            return Save.TryGetValue(key, out string value) ? value : "0";
        }
    }

    public class Gift
    {
        public int Id;
        public Player From, To;
        public string Type;
        public bool Confirmed;
    }

    /// <summary>One player's result in an ended tournament; Status is set once the prize has been collected.</summary>
    public class TournamentUser
    {
        public int Id, MachineId, Rank, Points;
        public Player Player;
        public long Prize;
        public bool Status;
    }

    public class JackpotWin
    {
        public Player Winner;
        public string Type;
        public long Amount;
        /// <summary>The players told of this win: by the push while signed in, or by their next list of winners.</summary>
        public readonly HashSet<Player> Told = new HashSet<Player>();
    }

    public class BugReport
    {
        public string Type, TestMode, Exception;
    }

    public partial class GameServer
    {
        static readonly string[] MachineNames = { "", "Cleopatra", "Atlantis", "Classic", "Fairy", "Wild Safari", "Vampire", "Geisha",
            "Gladiator", "Pirate", "Gold", "Jungle Madness", "Mayan", "Unicorn", "Indian Rich Spirit", "Buffalo", "Killer Cats", "Gems", "Snow Princess" };

        /// <summary>Each jackpot starts at its seed, grows with every spin, and is won by the spin that takes it to its cap.</summary>
        static readonly Dictionary<string, (long seed, long growth, long cap)> JackpotRules = new Dictionary<string, (long, long, long)>
        {
            { "Min", (100000, 1000, 200000) },
            { "Major", (5000000, 10000, 10000000) },
        };

        static readonly int[] AwardPercents = { 50, 30, 20 };

        /// <summary>What a gift of each type holds: coins, or free spins.</summary>
        static readonly Dictionary<string, int> GiftAmounts = new Dictionary<string, int> { { "coins", 100000 }, { "freespins", 10 } };

        readonly object sync = new object();
        readonly List<Session> sessions = new List<Session>();
        readonly Dictionary<int, Dictionary<Player, int>> points = new Dictionary<int, Dictionary<Player, int>>();
        TcpListener gate, connector;
        HttpListener http;
        Timer clock;
        DateTime phaseEnds;

        public readonly List<Player> Players = new List<Player>();
        public readonly List<Gift> Gifts = new List<Gift>();
        public readonly List<TournamentUser> TournamentUsers = new List<TournamentUser>();
        public readonly List<JackpotWin> JackpotWins = new List<JackpotWin>();
        public readonly List<BugReport> BugReports = new List<BugReport>();
        public readonly Dictionary<string, long> Jackpots = JackpotRules.ToDictionary(r => r.Key, r => r.Value.seed);

        /// <summary>Tournament schedule: a wait before each tournament, then its run; points a spin earns, and to qualify.</summary>
        public int WaitSeconds = 60, RunSeconds = 300, PointsPerSpin = 10, PointsRequired = 100;
        public bool TournamentRunning { get; private set; }
        /// <summary>Sent in every sign-in: the client must update before playing online.</summary>
        public bool UpdateRequired;
        /// <summary>What the maintenance status answers; set by KickAll.</summary>
        public bool UnderMaintenance;

        public int GatePort { get; private set; }
        public int ConnectorPort { get; private set; }
        public int ApiPort { get; private set; }
        public int MaintenancePort { get; private set; }

        /// <summary>The game's SLOTS_SERVER setting for this server.</summary>
        public string Setting
        {
            get { return "127.0.0.1:" + GatePort + ":" + ApiPort + ":" + MaintenancePort; }
        }

        /// <summary>Listens on 127.0.0.1; a port of 0 takes a free one. The connector always takes a free port.</summary>
        public void Start(int gatePort = 3014, int apiPort = 3000, int maintenancePort = 3003)
        {
            gate = Listen(gatePort);
            connector = Listen(0);
            GatePort = ((IPEndPoint)gate.LocalEndpoint).Port;
            ConnectorPort = ((IPEndPoint)connector.LocalEndpoint).Port;
            ApiPort = apiPort != 0 ? apiPort : FreePort();
            MaintenancePort = maintenancePort != 0 ? maintenancePort : FreePort();
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + ApiPort + "/");
            http.Prefixes.Add("http://127.0.0.1:" + MaintenancePort + "/");
            http.Start();
            new Thread(ServeHttp) { IsBackground = true }.Start();
            phaseEnds = DateTime.UtcNow.AddSeconds(WaitSeconds);
            clock = new Timer(_ => { lock (sync) Tick(); }, null, 1000, 1000);
        }

        public void Stop()
        {
            clock?.Dispose();
            gate?.Stop();
            connector?.Stop();
            http?.Close();
            lock (sync)
            {
                foreach (Session s in sessions.ToArray()) s.Close();
            }
        }

        TcpListener Listen(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() => Accept(listener)) { IsBackground = true }.Start();
            return listener;
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public Player FindPlayer(string loginToken)
        {
            lock (sync) return Players.Find(p => p.LoginToken == loginToken);
        }

        // ---- admin (tests call these in-process; Program reads them as commands) ----------------------------

        /// <summary>Warns every signed-in player that maintenance is coming.</summary>
        public void AnnounceMaintenance()
        {
            lock (sync) PushAll("serverMaintenace", new JsonObject());
        }

        /// <summary>Takes the server down for maintenance: every signed-in player is kicked.</summary>
        public void KickAll()
        {
            lock (sync)
            {
                UnderMaintenance = true;
                PushAll("kickPlayer", new JsonObject());
            }
        }

        /// <summary>Ends the tournament's current phase now: the wait (the tournament starts) or the run (it ends).</summary>
        public void EndPhase()
        {
            lock (sync)
            {
                phaseEnds = DateTime.UtcNow;
                Tick();
            }
        }

        /// <summary>Gives a jackpot (Min or Major) to a player, as the spin that reaches its cap does.</summary>
        public void AwardJackpot(string type, string loginToken)
        {
            lock (sync) Award(type, Players.Find(p => p.LoginToken == loginToken));
        }

        // ---- rules ----------------------------------------------------------------------------------------------

        /// <summary>A guest is found by its device id, a Facebook player by its Facebook id; unknown ones are made.</summary>
        Player SignIn(string loginType, string deviceId, string fbId, string loginToken, string name, string email, string imageUrl)
        {
            Player player;
            if (loginType == "FACEBOOK")
            {
                player = Players.Find(p => p.FbId == fbId);
                if (player == null)
                {
                    // A new account starts from the save of the guest it signs in from.
                    player = NewPlayer();
                    player.FbId = fbId;
                    player.FirstFbSync = true;
                    Player guest = Players.Find(p => p.LoginToken == loginToken);
                    if (guest != null)
                    {
                        foreach (KeyValuePair<string, string> field in guest.Save) player.Save[field.Key] = field.Value;
                    }
                }
                else
                {
                    player.FirstFbSync = false;
                }
                player.DeviceChanged = player.DeviceId != null && player.DeviceId != deviceId;
                player.DeviceId = deviceId;
            }
            else
            {
                player = string.IsNullOrEmpty(deviceId) ? null : Players.Find(p => p.FbId == null && p.DeviceId == deviceId);
                if (player == null)
                {
                    player = NewPlayer();
                    player.DeviceId = string.IsNullOrEmpty(deviceId) ? Guid.NewGuid().ToString("N") : deviceId;
                }
            }
            player.PreviousLoginToken = loginToken ?? player.LoginToken;
            if (!string.IsNullOrEmpty(name)) player.Name = name;
            if (!string.IsNullOrEmpty(email)) player.Email = email;
            if (!string.IsNullOrEmpty(imageUrl)) player.ImageUrl = imageUrl;
            return player;
        }

        Player NewPlayer()
        {
            Player player = new Player { Id = Players.Count + 1 };
            Players.Add(player);
            return player;
        }

        /// <summary>The profile the gate hands over: every key the client's ProfileData reads.</summary>
        JsonObject Profile(Player p)
        {
            string[] name = p.Name.Split(' ', 2);
            bool celebrated = p.Save.ContainsKey("celebrations");
            return new JsonObject
            {
                ["id"] = p.Id, ["login_token"] = p.LoginToken, ["previous_login_token"] = p.PreviousLoginToken, ["device_id"] = p.DeviceId,
                ["first_name"] = name[0], ["last_name"] = name.Length > 1 ? name[1] : "", ["email"] = p.Email,
                ["country"] = p.Save.GetValueOrDefault("country", ""), ["image_url"] = p.ImageUrl, ["player_since"] = p.PlayerSince,
                ["best_position_in_tournament"] = p.BestPosition, ["num_of_tournament_participated"] = p.Tournaments,
                ["biggest_tournament_win_amount"] = p.BiggestWin, ["device_changed"] = p.DeviceChanged, ["is_fb_connected"] = p.FbId != null,
                ["gift_count"] = Gifts.Count(g => g.To == p && !g.Confirmed), ["update_required"] = UpdateRequired, ["first_fb_sync"] = p.FirstFbSync,
                ["total_iap_made"] = p.Saved("total_iap_made"), ["current_level"] = p.Saved("current_level"), ["total_coins"] = p.Saved("total_coins"),
                ["stars"] = p.Saved("stars"), ["machine_unlocked"] = p.Saved("machine_unlocked"), ["bet_per_line"] = p.Saved("bet_per_line"),
                ["bet_index"] = p.Saved("bet_index"),
                ["celebration"] = celebrated ? new JsonObject { ["celebrations"] = p.Save["celebrations"], ["reward"] = p.Saved("reward") }.ToJsonString() : null,
            };
        }

        /// <summary>
        /// A player in a machine takes part in that machine's tournament: this is what the join and level replies hold.
        /// </summary>
        JsonObject Join(Session s, int machine)
        {
            s.Machine = machine;
            if (s.Player == null || machine <= 0 || machine >= MachineNames.Length)
            {
                return new JsonObject { ["success"] = false, ["tournamentStart"] = TournamentRunning };
            }
            Dictionary<Player, int> table = Table(machine);
            if (!table.ContainsKey(s.Player)) table[s.Player] = 0;
            int left = Math.Max(0, (int)Math.Ceiling((phaseEnds - DateTime.UtcNow).TotalSeconds));
            return new JsonObject
            {
                ["success"] = true, ["tournamentStart"] = TournamentRunning,
                ["startsIn"] = TournamentRunning ? 0 : left, ["endsIn"] = TournamentRunning ? left : RunSeconds,
                ["machineName"] = MachineNames[machine], ["level"] = s.Player.Saved("current_level"),
                ["playerPoints"] = table[s.Player], ["pointsRequired"] = PointsRequired,
                ["gameProgress"] = Board(machine, s.Player),
            };
        }

        /// <summary>A spin earns points in the running tournament of the player's machine and grows the jackpots; the pushes follow.</summary>
        JsonObject Spin(Session s)
        {
            int playerPoints = 0;
            if (s.Player != null && s.Machine > 0 && TournamentRunning)
            {
                Dictionary<Player, int> table = Table(s.Machine);
                playerPoints = table[s.Player] = table.GetValueOrDefault(s.Player) + PointsPerSpin;
                foreach (Session other in sessions.Where(o => o.Player != null && o.Machine == s.Machine))
                {
                    other.Push("customLeaderBoard", Board(s.Machine, other.Player));
                }
            }
            foreach (string type in JackpotRules.Keys.ToArray())
            {
                Jackpots[type] += JackpotRules[type].growth;
                if (Jackpots[type] >= JackpotRules[type].cap && s.Player != null) Award(type, s.Player);
            }
            PushAll("jackpot", JackpotAmounts());
            return new JsonObject { ["success"] = true, ["playerPoints"] = playerPoints };
        }

        void Award(string type, Player winner)
        {
            JackpotWin win = new JackpotWin { Winner = winner, Type = type, Amount = Jackpots[type] };
            JackpotWins.Add(win);
            Jackpots[type] = JackpotRules[type].seed;
            foreach (Session s in sessions.Where(s => s.Player != null)) win.Told.Add(s.Player);
            PushAll("jackpotWinner", Winner(win));
            PushAll("jackpot", JackpotAmounts());
        }

        JsonArray JackpotAmounts()
        {
            return new JsonArray(Jackpots.Select(j => (JsonNode)new JsonObject { ["jackpot_type"] = j.Key, ["amount"] = j.Value }).ToArray());
        }

        static JsonObject Winner(JackpotWin win)
        {
            return new JsonObject
            {
                ["winner_token"] = win.Winner.LoginToken, ["winner_name"] = win.Winner.Name, ["amount"] = win.Amount,
                ["jackpot_type"] = win.Type, ["image_url"] = win.Winner.ImageUrl,
            };
        }

        Dictionary<Player, int> Table(int machine)
        {
            if (!points.TryGetValue(machine, out Dictionary<Player, int> table)) points[machine] = table = new Dictionary<Player, int>();
            return table;
        }

        /// <summary>Players with the points to qualify, best first: their place is their rank.</summary>
        List<KeyValuePair<Player, int>> Ranked(int machine)
        {
            return Table(machine).Where(e => e.Value >= PointsRequired).OrderByDescending(e => e.Value).ToList();
        }

        long[] Awards(int machine)
        {
            long pot = 1000000 + 100000L * Table(machine).Count;
            return AwardPercents.Select(percent => pot * percent / 100).ToArray();
        }

        /// <summary>The leaderboard as one player sees it: the top three, and the ranks around the player's own.</summary>
        JsonObject Board(int machine, Player viewer)
        {
            List<KeyValuePair<Player, int>> ranked = Ranked(machine);
            int mine = ranked.FindIndex(e => e.Key == viewer);
            int from = Math.Max(3, mine - 1);
            JsonNode Row(int i) => new JsonObject
            {
                ["playerId"] = ranked[i].Key.LoginToken, ["rank"] = i + 1, ["points"] = ranked[i].Value,
                ["playerName"] = ranked[i].Key.Name, ["playerImage"] = ranked[i].Key.ImageUrl,
            };
            return new JsonObject
            {
                ["totalPlayers"] = Table(machine).Count, ["pot"] = Awards(machine).Sum(), ["machineNumber"] = machine,
                ["topThreeList"] = new JsonArray(Enumerable.Range(0, Math.Min(3, ranked.Count)).Select(Row).ToArray()),
                ["remainingList"] = new JsonArray(mine < 3 ? new JsonNode[0] : Enumerable.Range(from, Math.Min(3, ranked.Count - from)).Select(Row).ToArray()),
                ["awards"] = new JsonArray(Awards(machine).Select(a => (JsonNode)a).ToArray()),
            };
        }

        /// <summary>The clock: when a phase is over, the tournament starts, or ends and the next wait begins.</summary>
        void Tick()
        {
            if (DateTime.UtcNow < phaseEnds) return;
            TournamentRunning = !TournamentRunning;
            phaseEnds = DateTime.UtcNow.AddSeconds(TournamentRunning ? RunSeconds : WaitSeconds);
            if (TournamentRunning)
            {
                PushAll("gameStarted", new JsonObject(), s => s.Machine > 0);
                return;
            }
            foreach (int machine in points.Keys) EndTournament(machine);
            points.Clear();
            PushAll("calculationTime", new JsonObject { ["startsIn"] = WaitSeconds }, s => s.Machine > 0);
        }

        /// <summary>Every player of the machine's tournament gets a result; qualified ones a rank, the best three a prize.</summary>
        void EndTournament(int machine)
        {
            List<KeyValuePair<Player, int>> ranked = Ranked(machine);
            long[] awards = Awards(machine);
            foreach (KeyValuePair<Player, int> entry in Table(machine))
            {
                int rank = ranked.FindIndex(e => e.Key == entry.Key) + 1;
                TournamentUser result = new TournamentUser
                {
                    Id = TournamentUsers.Count + 1, Player = entry.Key, MachineId = machine, Rank = rank, Points = entry.Value,
                    Prize = rank > 0 && rank <= awards.Length ? awards[rank - 1] : 0,
                };
                TournamentUsers.Add(result);
                Player p = entry.Key;
                p.Tournaments++;
                if (rank > 0 && (p.BestPosition <= 0 || rank < p.BestPosition)) p.BestPosition = rank;
                p.BiggestWin = Math.Max(p.BiggestWin, result.Prize);
                p.Session?.Push("gameOver", Result(result));
            }
        }

        static JsonObject Result(TournamentUser result)
        {
            return new JsonObject
            {
                ["id"] = result.Id.ToString(), ["prize"] = result.Prize, ["machine_id"] = result.MachineId, ["rank"] = result.Rank,
                ["point"] = result.Points, ["machine_name"] = MachineNames[result.MachineId],
            };
        }

        void PushAll(string route, JsonNode body, Func<Session, bool> where = null)
        {
            foreach (Session s in sessions.Where(s => s.Player != null && (where == null || where(s)))) s.Push(route, body);
        }
    }
}
