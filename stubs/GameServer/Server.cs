// Game-server stand-in: the transport of the game's server. HTTP POST (form fields) at /json,
// WebSocket text frames at /socket, avatars at /image/avatar/, all on 127.0.0.1, over a plain
// TcpListener. Each request is kept in memory and logged to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    // One request the stand-in received.
    public class ReceivedRequest
    {
        public DateTime Time;
        public string Transport;
        public string Module;
        public string Action;
        public Dictionary<string, string> Params;

        public string Command
        {
            get { return Module + "." + Action; }
        }
    }

    public static class Server
    {
        private static readonly object _lock = new object();
        private static readonly List<ReceivedRequest> _requests = new List<ReceivedRequest>();
        private static readonly List<WebSocket> _sockets = new List<WebSocket>();
        private static TcpListener _listener;
        private static CancellationTokenSource _stop;

        public static int Port { get; private set; }

        public static string ServerUrl
        {
            get { return "http://127.0.0.1:" + Port + "/json"; }
        }

        public static string WebSocketUrl
        {
            get { return "ws://127.0.0.1:" + Port + "/socket"; }
        }

        public static string AvatarUrl
        {
            get { return "http://127.0.0.1:" + Port + "/image/avatar/"; }
        }

        // For the notices/maintenance job only: "appVersion" and "maintenance" answer every
        // request with that error; "reset", "notice" and "closing" push a forced log-out, the
        // notice list (one notice, published at Start) or a maintenance countdown (closing 5 s
        // later) after each socket log-in. Read from GAME_SERVER_FAULT at Start.
        public static string Fault { get; set; }

        private static int _noticeTime;

        // Starts on 127.0.0.1 (port 0 picks a free one) with a fresh state; returns the bound port.
        public static int Start(int port)
        {
            Stop();
            lock (_lock)
            {
                _requests.Clear();
                Fault = Environment.GetEnvironmentVariable("GAME_SERVER_FAULT");
                _noticeTime = Game.Now;
                GameData.Reset();
                Game.Reset();
                _stop = new CancellationTokenSource();
                _listener = new TcpListener(IPAddress.Loopback, port);
                _listener.Start();
                Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
                CancellationToken token = _stop.Token;
                TcpListener listener = _listener;
                Task.Run(() => AcceptLoop(listener, token));
                return Port;
            }
        }

        public static void Stop()
        {
            lock (_lock)
            {
                if (_listener == null)
                    return;
                _stop.Cancel();
                _listener.Stop();
                _listener = null;
                foreach (WebSocket socket in _sockets)
                    socket.Abort();
                _sockets.Clear();
            }
        }

        // The requests received since Start, oldest first.
        public static List<ReceivedRequest> Requests
        {
            get
            {
                lock (_lock)
                    return _requests.ToList();
            }
        }

        // For a test's arrangement: changes a player's tables as the client imports them (user,
        // resource, item, hero, monster, ...); the client learns the change by user.syncData.
        public static void Arrange(int userId, Action<JObject> tables)
        {
            Game.Arrange(userId, tables);
        }

        // For a test's arrangement: changes a player's mail box (mailId -> mail); the client learns
        // the change by mail.checkMailBox.
        public static void ArrangeMails(int userId, Action<JObject> mails)
        {
            Game.ArrangeMails(userId, mails);
        }

        private static async Task AcceptLoop(TcpListener listener, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(token); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client, token));
            }
        }

        private static async Task Serve(TcpClient client, CancellationToken token)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string head = ReadHead(stream);
                    if (head == null)
                        return;
                    string[] lines = head.Split("\r\n");
                    string[] first = lines[0].Split(' ');
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (string line in lines.Skip(1))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0)
                            headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }
                    string target = first.Length > 1 ? first[1] : "/";
                    string path = target.Split('?')[0];
                    if (headers.TryGetValue("Upgrade", out string upgrade) && upgrade.Equals("websocket", StringComparison.OrdinalIgnoreCase) && path == "/socket")
                    {
                        await ServeSocket(stream, headers, token);
                        return;
                    }
                    byte[] body = ReadBody(stream, headers);
                    if (first[0] == "POST" && path == "/json")
                    {
                        var fields = ReadForm(headers, body);
                        // Fields in the query string are added after the body's fields, so a name
                        // that appears in both takes the query value.
                        foreach (var pair in ReadUrlEncoded(target.Contains('?') ? target.Substring(target.IndexOf('?') + 1) : ""))
                            fields[pair.Key] = pair.Value;
                        var param = new JObject();
                        foreach (var pair in fields)
                            param[pair.Key] = pair.Value;
                        JObject reply = Dispatch("HTTP", param, null);
                        Respond(stream, "200 OK", "application/json", Encoding.UTF8.GetBytes(reply.ToString(Formatting.None)));
                    }
                    else if (first[0] == "GET" && path.StartsWith("/image/avatar/"))
                    {
                        byte[] image = Game.Avatar(Path.GetFileNameWithoutExtension(path));
                        if (image != null)
                            Respond(stream, "200 OK", "image/png", image);
                        else
                            Respond(stream, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("no avatar"));
                    }
                    else
                    {
                        Respond(stream, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("not found"));
                    }
                }
                catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is OperationCanceledException || e is WebSocketException)
                {
                }
            }
        }

        private static string ReadHead(Stream stream)
        {
            var bytes = new List<byte>();
            while (bytes.Count < 65536)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    return null;
                bytes.Add((byte)b);
                int n = bytes.Count;
                if (n >= 4 && bytes[n - 4] == '\r' && bytes[n - 3] == '\n' && bytes[n - 2] == '\r' && bytes[n - 1] == '\n')
                    return Encoding.ASCII.GetString(bytes.ToArray(), 0, n - 4);
            }
            return null;
        }

        private static byte[] ReadBody(Stream stream, Dictionary<string, string> headers)
        {
            var body = new MemoryStream();
            // After the zero-size chunk only one more line is read, so the trailer fields that
            // chunked HTTP bodies may carry are not read. A request with neither this header nor
            // Content-Length gets an empty body.
            if (headers.TryGetValue("Transfer-Encoding", out string encoding) && encoding.Contains("chunked"))
            {
                while (true)
                {
                    string sizeLine = ReadLine(stream);
                    int size = Convert.ToInt32(sizeLine.Split(';')[0].Trim(), 16);
                    if (size == 0)
                    {
                        ReadLine(stream);
                        break;
                    }
                    CopyExactly(stream, body, size);
                    ReadLine(stream);
                }
            }
            else if (headers.TryGetValue("Content-Length", out string length))
            {
                CopyExactly(stream, body, int.Parse(length));
            }
            return body.ToArray();
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                    line.Append((char)b);
            }
            return line.ToString();
        }

        private static void CopyExactly(Stream from, Stream to, int count)
        {
            var buffer = new byte[8192];
            while (count > 0)
            {
                int read = from.Read(buffer, 0, Math.Min(buffer.Length, count));
                if (read <= 0)
                    throw new IOException("connection closed");
                to.Write(buffer, 0, read);
                count -= read;
            }
        }

        // The form fields of an urlencoded or a multipart body.
        private static Dictionary<string, string> ReadForm(Dictionary<string, string> headers, byte[] body)
        {
            headers.TryGetValue("Content-Type", out string type);
            if (type == null || !type.StartsWith("multipart/form-data"))
                return ReadUrlEncoded(Encoding.UTF8.GetString(body));
            var fields = new Dictionary<string, string>();
            string boundary = "--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"');
            string text = Encoding.UTF8.GetString(body);
            foreach (string part in text.Split(boundary).Skip(1))
            {
                int split = part.IndexOf("\r\n\r\n");
                if (split < 0)
                    continue;
                string partHead = part.Substring(0, split);
                int nameAt = partHead.IndexOf(" name=");
                if (nameAt < 0)
                    continue;
                string name = partHead.Substring(nameAt + 6).Split(';', '\r')[0].Trim().Trim('"');
                string value = part.Substring(split + 4);
                fields[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
            }
            return fields;
        }

        private static Dictionary<string, string> ReadUrlEncoded(string text)
        {
            var fields = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                fields[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return fields;
        }

        private static void Respond(Stream stream, string status, string contentType, byte[] body)
        {
            // Every answer carries Connection: close and the connection is then disposed, so each
            // connection carries one request. HTTP/1.1 connections otherwise stay open by default.
            string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        private static async Task ServeSocket(Stream stream, Dictionary<string, string> headers, CancellationToken token)
        {
            string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(headers["Sec-WebSocket-Key"] + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            byte[] handshake = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
            stream.Write(handshake, 0, handshake.Length);
            stream.Flush();
            // A zero KeepAliveInterval stops the socket from sending keep-alive pings of its own.
            WebSocket socket = WebSocket.CreateFromStream(stream, new WebSocketCreationOptions { IsServer = true, KeepAliveInterval = TimeSpan.Zero });
            lock (_lock)
                _sockets.Add(socket);
            var connection = new Connection();
            var buffer = new byte[16384];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    var message = new MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
                        message.Write(buffer, 0, result.Count);
                    }
                    while (!result.EndOfMessage);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        break;
                    }
                    // Binary messages are read in full but get no answer frame.
                    if (result.MessageType != WebSocketMessageType.Text)
                        continue;
                    string text = Encoding.UTF8.GetString(message.ToArray());
                    foreach (string frame in Frames(text, connection))
                        await socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(frame)), WebSocketMessageType.Text, true, token);
                }
            }
            finally
            {
                lock (_lock)
                    _sockets.Remove(socket);
                socket.Dispose();
            }
        }

        // The frames that answer one request frame: the reply matched by the MD5 of the request
        // text, the pushes waiting for the player, then any push the fault setting asks for.
        private static List<string> Frames(string text, Connection connection)
        {
            var frames = new List<string>();
            JObject param;
            try { param = JObject.Parse(text); }
            catch (JsonException) { return frames; }
            JObject reply = Dispatch("WS", param, connection);
            if (reply == null)
                return frames;
            string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
            // The reply is matched to its request by the lowercase hex MD5 of the request text
            // exactly as received. Any change in that text's bytes changes the key.
            frames.Add(new JObject { ["requestDataMd5"] = md5, ["time"] = Game.Now, ["message"] = reply.ToString(Formatting.None) }.ToString(Formatting.None));
            foreach (JObject push in Game.TakePushes(connection.UserId))
                frames.Add(Push(ErrorCode.SUCCESS, (string)push["mod"], (string)push["act"], push["data"]));
            // A fault push follows only a successful checkToken reply, and comes after any pushes
            // already waiting for the player.
            if ((string)param["mod"] == "checkToken" && (int)reply["ret"] == ErrorCode.SUCCESS)
            {
                string fault = (Fault ?? "").ToLowerInvariant();
                if (fault == "reset")
                    frames.Add(Push(ErrorCode.RESET_USER_SOCKET_CONNECTION, "system", "resetUserSocketConnection", new JObject()));
                else if (fault == "notice")
                    frames.Add(Push(ErrorCode.SUCCESS, "system", "notice", new JArray(new JObject { ["time"] = _noticeTime, ["title"] = "Notice", ["content"] = "A notice from the game-server stand-in." })));
                else if (fault == "closing")
                    frames.Add(Push(ErrorCode.SUCCESS, "system", "serverStatus", new JObject { ["status"] = 1, ["closeTime"] = Game.Now + 5 }));
            }
            return frames;
        }

        // A server push: no requestDataMd5; the "answer" makes the client acknowledge it.
        private static string Push(int ret, string mod, string act, JToken data)
        {
            var message = new JObject { ["ret"] = ret, ["errMsg"] = "", ["mod"] = mod, ["act"] = act, ["data"] = data };
            return new JObject { ["time"] = Game.Now, ["answer"] = Guid.NewGuid().ToString("N"), ["message"] = message.ToString(Formatting.None) }.ToString(Formatting.None);
        }

        // Logs the request, then answers it with the envelope {ret, errMsg, mod, act, data, restoreTime};
        // null when no answer is sent.
        private static JObject Dispatch(string transport, JObject param, Connection connection)
        {
            string mod = (string)param["mod"] ?? "";
            string act = (string)param["act"] ?? "";
            Log(transport, mod, act, param);
            // responseMessage frames are logged and kept in Requests but get no reply frame.
            if (mod == "responseMessage")
                return null;
            int ret = ErrorCode.SUCCESS;
            string errMsg = "";
            JToken data = new JObject();
            int restoreTime = 0;
            string fault = (Fault ?? "").ToLowerInvariant();
            // heartBeat is exempt from both faults, so heartbeats still succeed while every other
            // request is refused.
            if (fault == "appversion" && mod != "heartBeat")
            {
                ret = ErrorCode.GAME_ERR_APPVERSION;
                errMsg = "new app version";
            }
            else if (fault == "maintenance" && mod != "heartBeat")
            {
                ret = ErrorCode.SERVER_MAINTENANCE;
                errMsg = "server maintenance";
                restoreTime = Game.Now + 3600;
            }
            else
            {
                try
                {
                    (ret, data) = Game.Handle(mod, act, param, connection);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[GameServer] " + mod + "." + act + " failed: " + e);
                    ret = ErrorCode.Unknown;
                    errMsg = e.Message;
                }
            }
            // A refused request carries no data: the client takes a null payload for the failure
            // (FlightShootWindow.FlightShootStartResult, BattleDataHandler's end handlers).
            return new JObject { ["ret"] = ret, ["errMsg"] = errMsg, ["mod"] = mod, ["act"] = act, ["data"] = ret == ErrorCode.SUCCESS ? data ?? new JObject() : null, ["restoreTime"] = restoreTime };
        }

        private static readonly HashSet<string> _baseParams = new HashSet<string> { "ver", "appId", "appVer", "lang", "device", "mod", "act", "requestTime" };

        private static void Log(string transport, string mod, string act, JObject param)
        {
            var request = new ReceivedRequest { Time = DateTime.Now, Transport = transport, Module = mod, Action = act, Params = new Dictionary<string, string>() };
            var shown = new JObject();
            foreach (var pair in param)
            {
                string value = pair.Value.Type == JTokenType.String ? (string)pair.Value : pair.Value.ToString(Formatting.None);
                request.Params[pair.Key] = value;
                if (!_baseParams.Contains(pair.Key))
                    shown[pair.Key] = value.Length > 200 ? value.Substring(0, 200) + "..." : value;
            }
            lock (_lock)
            {
                _requests.Add(request);
                Console.WriteLine("[GameServer] " + request.Time.ToString("HH:mm:ss.fff") + " " + transport + " " + request.Command + " " + shown.ToString(Formatting.None));
            }
        }
    }

    // One socket connection: the user its token belongs to.
    internal class Connection
    {
        public int UserId;
    }
}
