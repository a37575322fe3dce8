// The stand-in game server's pomelo side: the gate and the connector over TCP, in the wire format of the game's
// pomelo client (stubs/Plugins/Pomelo/PomeloClient.cs): frame = length (4 bytes, big-endian) + id (4 bytes) + route
// length (1 byte) + route + JSON body. A request gets a reply with its id and route; a push has id 0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace SlotsServer
{
    /// <summary>One client connection: to the gate while signing in, then to the connector, where it enters as a player.</summary>
    class Session
    {
        readonly TcpClient client;
        public readonly NetworkStream Stream;
        public Player Player;
        public int Machine;

        public Session(TcpClient client)
        {
            this.client = client;
            Stream = client.GetStream();
        }

        public void Send(int id, string route, JsonNode body)
        {
            byte[] name = Encoding.ASCII.GetBytes(route);
            byte[] text = Encoding.UTF8.GetBytes(body.ToJsonString());
            byte[] frame = new byte[9 + name.Length + text.Length];
            WriteInt(frame, 0, frame.Length - 4);
            WriteInt(frame, 4, id);
            frame[8] = (byte)name.Length;
            name.CopyTo(frame, 9);
            text.CopyTo(frame, 9 + name.Length);
            lock (this)
            {
                try { Stream.Write(frame, 0, frame.Length); } catch (IOException) { } catch (ObjectDisposedException) { }
            }
        }

        public void Push(string route, JsonNode body)
        {
            Send(0, route, body);
        }

        public void Close()
        {
            client.Close();
        }

        static void WriteInt(byte[] buffer, int at, int value)
        {
            for (int i = 0; i < 4; i++) buffer[at + i] = (byte)(value >> (24 - 8 * i));
        }
    }

    public partial class GameServer
    {
        void Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
                Session session = new Session(client);
                lock (sync) sessions.Add(session);
                new Thread(() => Read(session)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Answers the session's requests until it closes; a player whose connection closes is offline.</summary>
        void Read(Session s)
        {
            try
            {
                byte[] length = new byte[4];
                while (true)
                {
                    s.Stream.ReadExactly(length, 0, 4);
                    byte[] message = new byte[ReadInt(length, 0)];
                    s.Stream.ReadExactly(message, 0, message.Length);
                    string route = Encoding.ASCII.GetString(message, 5, message[4]);
                    string text = Encoding.UTF8.GetString(message, 5 + message[4], message.Length - 5 - message[4]);
                    JsonObject body = (text.Trim().Length > 0 ? JsonNode.Parse(text) : null) as JsonObject ?? new JsonObject();
                    lock (sync) Handle(s, ReadInt(message, 0), route, body);
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException || e is EndOfStreamException || e is ObjectDisposedException)) Console.Error.WriteLine("Stand-in server: " + e);
            }
            finally
            {
                lock (sync)
                {
                    sessions.Remove(s);
                    if (s.Player != null && s.Player.Session == s) s.Player.Session = null;
                }
                s.Close();
            }
        }

        void Handle(Session s, int id, string route, JsonObject body)
        {
            JsonObject reply;
            switch (route)
            {
                case "gate.gateHandler.getConnector":
                    if (Text(body["login_type"]) == "FACEBOOK" && string.IsNullOrEmpty(Text(body["fb_id"])))
                    {
                        reply = new JsonObject { ["code"] = 500, ["message"] = "A Facebook sign-in needs fb_id" };
                        break;
                    }
                    Player player = SignIn(Text(body["login_type"]), Text(body["device_id"]), Text(body["fb_id"]), Text(body["login_token"]),
                        Text(body["name"]), Text(body["email"]), Text(body["image_url"]));
                    reply = new JsonObject
                    {
                        ["loginSuccess"] = true, ["host"] = "127.0.0.1", ["port"] = ConnectorPort, ["user"] = Profile(player).ToJsonString(),
                    };
                    break;
                case "connector.entryHandler.enter":
                    reply = Enter(s, Text(body["login_token"]));
                    break;
                case "connector.entryHandler.joinMachine":
                case "connector.entryHandler.levelUpdated":
                    reply = Join(s, int.TryParse(Text(body["machine_id"]), out int machine) ? machine : 0);
                    break;
                case "connector.entryHandler.standUp":
                    s.Machine = 0;
                    reply = new JsonObject { ["success"] = true };
                    break;
                case "slot.slotHandler.spin":
                    reply = Spin(s);
                    break;
                case "slot.slotHandler.spinStatus":
                    reply = new JsonObject { ["playerPoints"] = s.Player != null && s.Machine > 0 ? Table(s.Machine).GetValueOrDefault(s.Player) : 0 };
                    break;
                default:
                    reply = new JsonObject { ["code"] = 404, ["message"] = "No route " + route };
                    break;
            }
            s.Send(id, route, reply);
            if ((route == "connector.entryHandler.enter" || route == "connector.entryHandler.joinMachine") && s.Player != null)
            {
                // After the reply, which is when the client listens for pushes (and a machine shows the amounts).
                s.Push("jackpot", JackpotAmounts());
            }
        }

        /// <summary>The signed-in player enters on this connection; a connection it entered on before is told of the second login.</summary>
        JsonObject Enter(Session s, string loginToken)
        {
            Player player = Players.Find(p => p.LoginToken == loginToken);
            if (player == null)
            {
                return new JsonObject { ["code"] = 500, ["message"] = "Unknown login token" };
            }
            if (player.Session != null && player.Session != s)
            {
                player.Session.Push("multipleLogin", new JsonObject());
                player.Session.Player = null;
            }
            player.Session = s;
            s.Player = player;
            return new JsonObject { ["code"] = 200, ["message"] = "Entered" };
        }

        static string Text(JsonNode node)
        {
            if (node == null) return null;
            return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
        }

        static int ReadInt(byte[] buffer, int at)
        {
            return Enumerable.Range(0, 4).Aggregate(0, (value, i) => (value << 8) | buffer[at + i]);
        }
    }
}
