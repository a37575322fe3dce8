// Stand-in for the pomelo Unity client's PomeloClient: carries requests, replies and pushes between the game and a
// server over one TCP connection, with the add-on's own Protocol.encode and EventManager (src/pomeloUnityClient).
//
// Wire format, both directions:
//   frame    = length (4 bytes, big-endian: how many bytes of message follow) + message
//   message  = id (4 bytes, big-endian) + route length (1 byte) + route (ASCII) + body (JSON text, UTF-8)
//              The client sends Protocol.encode(id, route, body): its header chars as single bytes, the body as UTF-8.
//   client -> server
//     request  id 1, 2, 3, ..., the route, body = a JSON object of the arguments.
//   server -> client
//     reply    the request's id and its route, body = a JSON object. The client adds "route" to the body when the
//              body has none, and the request's callback gets the body.
//     push     id 0, the push route, body = any JSON value. Handlers added with On(route) get
//              {"route": route, "body": body}.
//   The server keeps a connection until the client closes it. A connection closed by the client before it sent any
//   frame is a reachability check (API.IsInternetAvailable).
// When the connection can't be made or drops without disconnect() being called, handlers added with
// On("disconnect") get {"route": "disconnect"}. After disconnect() nothing more is delivered.
// Callbacks and handlers run on the main thread (PlayerLoop.Post). Each request is tracked (PlayerLoop.Track) until
// its reply arrives, the connection closes, or 10 s pass, so virtual time doesn't run ahead of the server.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SimpleJson;
using UnityEngine;

namespace pomeloUnityClient
{
    public class PomeloClient
    {
        private const int ConnectWaitMs = 5000;
        private const int ReplyWaitMs = 10000;

        private readonly string host;
        private readonly int port;
        private readonly EventManager eventManager = new EventManager();
        private readonly ConcurrentDictionary<int, TaskCompletionSource<bool>> pending = new ConcurrentDictionary<int, TaskCompletionSource<bool>>();
        private readonly object closeLock = new object();
        private TcpClient client;
        private NetworkStream stream;
        private int lastId;
        private volatile bool closed;

        /// <summary>address is "host:port".</summary>
        public PomeloClient(string address)
        {
            int colon = address.LastIndexOf(':');
            host = address.Substring(0, colon);
            port = int.Parse(address.Substring(colon + 1));
        }

        /// <summary>Connects, then reads replies and pushes on a background thread.</summary>
        public void init()
        {
            try
            {
                client = new TcpClient();
                if (!client.ConnectAsync(host, port).Wait(ConnectWaitMs))
                {
                    throw new IOException("timed out");
                }
                stream = client.GetStream();
            }
            catch (Exception e)
            {
                Debug.Log("Pomelo : cannot connect to " + host + ":" + port + " : " + e.Message);
                Lost();
                return;
            }
            new Thread(ReadLoop) { IsBackground = true }.Start();
        }

        public void request(string route, JsonObject msg, Action<JsonObject> action)
        {
            if (closed || stream == null)
            {
                Debug.Log("Pomelo : not connected, request dropped : " + route);
                return;
            }
            int id = ++lastId;
            eventManager.AddCallBack(id, action);

            TaskCompletionSource<bool> replied = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            pending[id] = replied;
            PlayerLoop.Track(Task.WhenAny(replied.Task, Task.Delay(ReplyWaitMs)));

            string encoded = Protocol.encode(id, route, msg ?? new JsonObject());
            byte[] message = Encoding.Latin1.GetBytes(encoded.Substring(0, 5 + route.Length)).Concat(Encoding.UTF8.GetBytes(encoded.Substring(5 + route.Length))).ToArray();
            byte[] frame = new byte[4 + message.Length];
            WriteInt(frame, message.Length);
            Buffer.BlockCopy(message, 0, frame, 4, message.Length);
            try
            {
                stream.Write(frame, 0, frame.Length);
            }
            catch (Exception)
            {
                Lost();
            }
        }

        /// <summary>Adds a handler for the pushes of a route (or "disconnect").</summary>
        public void On(string route, Action<JsonObject> action)
        {
            eventManager.AddOnEvent(route, action);
        }

        public void disconnect()
        {
            Close();
            eventManager.Dispose();
        }

        private void ReadLoop()
        {
            try
            {
                byte[] length = new byte[4];
                while (true)
                {
                    stream.ReadExactly(length, 0, 4);
                    byte[] message = new byte[(length[0] << 24) | (length[1] << 16) | (length[2] << 8) | length[3]];
                    stream.ReadExactly(message, 0, message.Length);
                    Receive(message);
                }
            }
            catch (Exception)
            {
                Lost();
            }
        }

        private void Receive(byte[] message)
        {
            int id = (message[0] << 24) | (message[1] << 16) | (message[2] << 8) | message[3];
            int routeLength = message[4];
            string route = Encoding.ASCII.GetString(message, 5, routeLength);
            string text = Encoding.UTF8.GetString(message, 5 + routeLength, message.Length - 5 - routeLength);
            object body = text.Trim().Length == 0 ? null : SimpleJson.SimpleJson.DeserializeObject(text);

            JsonObject msg = new JsonObject();
            if (id == 0)
            {
                msg["route"] = route;
                msg["body"] = body;
                PlayerLoop.Post(() => eventManager.InvokeOnEvent(msg));
                return;
            }

            JsonObject reply = body as JsonObject ?? new JsonObject();
            if (!reply.ContainsKey("route"))
            {
                reply["route"] = route;
            }
            msg["id"] = id;
            msg["body"] = reply;
            PlayerLoop.Post(() => eventManager.InvokeCallBack(msg));

            TaskCompletionSource<bool> replied;
            if (pending.TryRemove(id, out replied))
            {
                replied.TrySetResult(true);
            }
        }

        /// <summary>The connection failed or dropped: tells the "disconnect" handlers on the main thread.</summary>
        private void Lost()
        {
            if (!Close())
            {
                return;
            }
            JsonObject msg = new JsonObject();
            msg["route"] = "disconnect";
            PlayerLoop.Post(() => eventManager.InvokeOnEvent(msg));
        }

        /// <summary>Closes the socket and ends the waits for replies; says whether this call was the one that closed it.</summary>
        private bool Close()
        {
            lock (closeLock)
            {
                if (closed)
                {
                    return false;
                }
                closed = true;
            }
            if (client != null)
            {
                client.Close();
            }
            foreach (int id in pending.Keys)
            {
                TaskCompletionSource<bool> replied;
                if (pending.TryRemove(id, out replied))
                {
                    replied.TrySetResult(false);
                }
            }
            return true;
        }

        private static void WriteInt(byte[] buffer, int value)
        {
            buffer[0] = (byte)(value >> 24);
            buffer[1] = (byte)(value >> 16);
            buffer[2] = (byte)(value >> 8);
            buffer[3] = (byte)value;
        }
    }
}
