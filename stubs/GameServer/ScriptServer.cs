// Stand-in for the game's login and game server: answers from a script, no game logic.
//
// Wire (as src/MNet.cs packs it): little-endian; frame = int16 total length (header included),
// int16 id, payload; a string is an int16 byte count followed by UTF-8 bytes.
//
// Script, one rule a line; '#' starts a comment (anywhere, so a str value cannot hold '#');
// blank lines are ignored:
//   ID -> REPLY [| REPLY ...]       when message ID arrives, send the replies in order. Several
//                                   rules may name the same ID: all of them fire, in file order.
// REPLY = [after SECONDS] [all] RID field field ...
//   after SECONDS  waits that long (after the previous reply of the same rule) before sending
//                  this reply and the ones after it in the rule.
//   all            sends it to every open connection instead of only the sender.
//   field          TYPE:VALUE, TYPE one of b (byte), s (int16), i (int32), l (int64),
//                  f (float, invariant culture), str (string: the value runs to the next
//                  whitespace, \s inside it stands for a space, "str:" alone is an empty string).
//                  The value $port is replaced by the port the stand-in listens on.
// A bad line is a FormatException naming the line. Log: "[N] recv ID len=PAYLOAD_BYTES: hex",
// "[N] send ID fields", with N the connection number (1, 2, ... in order of opening).
// Example:  1 -> 2 b:0 str:acc1 str:127.0.0.1 i:$port
//           1004 -> 1005 b:3 i:0 | after 2 1005 b:0 i:7
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class ScriptServer : IDisposable
    {
        class Reply { public double Delay; public bool All; public short Id; public List<(string Type, string Value)> Fields = new List<(string, string)>(); }
        class Conn { public int N; public TcpClient Client; public NetworkStream Stream; public readonly object WriteLock = new object(); public volatile bool Closed; }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly Dictionary<short, List<List<Reply>>> rules = new Dictionary<short, List<List<Reply>>>();
        readonly List<Conn> conns = new List<Conn>();
        readonly List<(short Id, byte[] Payload)> received = new List<(short, byte[])>();
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        readonly TcpListener listener;
        int connCount;
        bool started, disposed;
        volatile bool quiet;

        /// <summary>Receives every log line ("[1] recv ...", "[1] send ..."); null = silent.</summary>
        public Action<string> Log { get; set; }
        public int Port { get; }
        /// <summary>True: rules stop firing (messages are still read, logged and recorded).</summary>
        public bool Quiet { get => quiet; set => quiet = value; }

        /// <summary>Parses the script and binds 127.0.0.1:port (0 = a free port); Start() accepts.</summary>
        public ScriptServer(int port, string scriptText)
        {
            var lines = (scriptText ?? "").Replace("\r", "").Split('\n');
            var parsed = new List<(int Line, string Key, List<Reply> Seq)>();
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                int hash = line.IndexOf('#');
                if (hash >= 0) line = line.Substring(0, hash);
                if (line.Trim().Length == 0) continue;
                int arrow = line.IndexOf("->", StringComparison.Ordinal);
                if (arrow < 0) throw new FormatException($"script line {n + 1}: no '->'");
                string key = line.Substring(0, arrow).Trim();
                var seq = new List<Reply>();
                foreach (string part in line.Substring(arrow + 2).Split('|'))
                    seq.Add(ParseReply(part, n + 1));
                if (!short.TryParse(key, NumberStyles.Integer, Inv, out _))
                    throw new FormatException($"script line {n + 1}: '{key}' is not a message id");
                parsed.Add((n + 1, key, seq));
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                foreach (var (line, key, seq) in parsed)
                {
                    foreach (Reply r in seq) Pack(r, line);   // checks every value now, not at send time
                    short id = short.Parse(key, Inv);
                    if (!rules.TryGetValue(id, out var list)) rules[id] = list = new List<List<Reply>>();
                    list.Add(seq);
                }
            }
            catch { listener.Stop(); throw; }
        }

        public void Start()
        {
            if (disposed) throw new ObjectDisposedException(nameof(ScriptServer));
            if (started) throw new InvalidOperationException("already started");
            started = true;
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" }.Start();
        }

        /// <summary>Sends one line in the REPLY form to every open connection (newest first).</summary>
        public void Send(string replyLine)
        {
            Reply r = ParseReply(replyLine, 0);
            Pack(r, 0);   // a bad value throws here, before anything is sent
            Run(null, new List<Reply> { r });
        }

        public void CloseAll()
        {
            foreach (Conn c in Snapshot()) Close(c);
        }

        /// <summary>A snapshot of every message received so far, on all connections, in order.</summary>
        public List<(short Id, byte[] Payload)> Received()
        {
            lock (received) return new List<(short Id, byte[] Payload)>(received);
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            cts.Cancel();
            listener.Stop();
            CloseAll();
        }

        static Reply ParseReply(string text, int line)
        {
            string where = line > 0 ? $"script line {line}" : "reply";
            var tok = new Queue<string>((text ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            var r = new Reply();
            while (tok.Count > 0 && (tok.Peek() == "after" || tok.Peek() == "all"))
            {
                if (tok.Dequeue() == "all") { r.All = true; continue; }
                if (tok.Count == 0 || !double.TryParse(tok.Dequeue(), NumberStyles.Float, Inv, out r.Delay) || r.Delay < 0)
                    throw new FormatException($"{where}: 'after' needs a number of seconds");
            }
            if (tok.Count == 0) throw new FormatException($"{where}: a reply needs a message id");
            string rid = tok.Dequeue();
            if (!short.TryParse(rid, NumberStyles.Integer, Inv, out r.Id))
                throw new FormatException($"{where}: '{rid}' is not a message id (int16)");
            foreach (string f in tok)
            {
                int colon = f.IndexOf(':');
                string type = colon < 0 ? f : f.Substring(0, colon);
                if (colon < 0 || (type != "b" && type != "s" && type != "i" && type != "l" && type != "f" && type != "str"))
                    throw new FormatException($"{where}: field '{f}' is not TYPE:VALUE with TYPE b, s, i, l, f or str");
                r.Fields.Add((type, f.Substring(colon + 1)));
            }
            return r;
        }

        string Value(string v) => v == "$port" ? Port.ToString(Inv) : v;

        byte[] Pack(Reply r, int line)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);   // BinaryWriter is always little-endian
            w.Write((short)0); w.Write(r.Id);
            foreach (var (type, raw) in r.Fields)
            {
                string v = Value(raw);
                try
                {
                    switch (type)
                    {
                        case "b": w.Write(byte.Parse(v, NumberStyles.Integer, Inv)); break;
                        case "s": w.Write(short.Parse(v, NumberStyles.Integer, Inv)); break;
                        case "i": w.Write(int.Parse(v, NumberStyles.Integer, Inv)); break;
                        case "l": w.Write(long.Parse(v, NumberStyles.Integer, Inv)); break;
                        case "f": w.Write(float.Parse(v, NumberStyles.Float, Inv)); break;
                        default:
                            byte[] s = Encoding.UTF8.GetBytes(v.Replace("\\s", " "));
                            if (s.Length > short.MaxValue) throw new OverflowException();
                            w.Write((short)s.Length); w.Write(s); break;
                    }
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    throw new FormatException($"{(line > 0 ? $"script line {line}" : "reply")}: bad value in {type}:{raw} for message {r.Id}");
                }
            }
            if (ms.Length > short.MaxValue) throw new FormatException($"message {r.Id} is longer than 32767 bytes");
            w.Flush();
            byte[] frame = ms.ToArray();
            BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 2), (short)frame.Length);
            if (!BitConverter.IsLittleEndian) Array.Reverse(frame, 0, 2);
            return frame;
        }

        string Describe(Reply r)
        {
            var sb = new StringBuilder(r.Id.ToString(Inv));
            foreach (var (type, raw) in r.Fields) sb.Append(' ').Append(type).Append(':').Append(Value(raw));
            return sb.ToString();
        }

        List<Conn> Snapshot()
        {
            lock (conns) { var l = new List<Conn>(conns); l.Reverse(); return l; }   // newest first
        }

        void AcceptLoop()
        {
            while (!disposed)
            {
                TcpClient tc;
                try { tc = listener.AcceptTcpClient(); }
                catch (Exception) { break; }   // listener stopped
                tc.NoDelay = true;
                var c = new Conn { N = Interlocked.Increment(ref connCount), Client = tc, Stream = tc.GetStream() };
                lock (conns) conns.Add(c);
                Log?.Invoke($"[{c.N}] open from {tc.Client.RemoteEndPoint}");
                new Thread(() => Serve(c)) { IsBackground = true, Name = $"GameServer conn {c.N}" }.Start();
            }
        }

        void Serve(Conn c)
        {
            try
            {
                var head = new byte[4];
                while (!c.Closed && ReadFull(c.Stream, head, 4))
                {
                    short len = (short)(head[0] | head[1] << 8), id = (short)(head[2] | head[3] << 8);
                    if (len < 4) { Log?.Invoke($"[{c.N}] bad frame length {len}: closing"); break; }
                    var payload = new byte[len - 4];
                    if (!ReadFull(c.Stream, payload, payload.Length)) break;
                    lock (received) received.Add((id, payload));
                    Log?.Invoke($"[{c.N}] recv {id} len={payload.Length}:{(payload.Length > 0 ? " " : "")}{BitConverter.ToString(payload).Replace('-', ' ')}");
                    if (!quiet && rules.TryGetValue(id, out var list))
                        foreach (var seq in list) Run(c, seq);
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
            Close(c);
        }

        static bool ReadFull(Stream s, byte[] buf, int count)
        {
            for (int got = 0, n; got < count; got += n)
                if ((n = s.Read(buf, got, count - got)) <= 0) return false;
            return true;
        }

        // Sends a rule's replies in order; from the first delayed one on, the rest goes on a task.
        // origin null = every open connection (stdin / Send).
        void Run(Conn origin, List<Reply> seq, int from = 0)
        {
            for (int k = from; k < seq.Count; k++)
            {
                if (seq[k].Delay > 0)
                {
                    int at = k;
                    Task.Run(async () =>
                    {
                        try { await Task.Delay(TimeSpan.FromSeconds(seq[at].Delay), cts.Token); }
                        catch (OperationCanceledException) { return; }
                        Deliver(origin, seq[at]);
                        Run(origin, seq, at + 1);
                    });
                    return;
                }
                Deliver(origin, seq[k]);
            }
        }

        void Deliver(Conn origin, Reply r)
        {
            if (disposed) return;
            var targets = origin == null || r.All ? Snapshot() : new List<Conn> { origin };
            if (targets.Count == 0) { Log?.Invoke($"[-] no open connection: {Describe(r)} not sent"); return; }
            byte[] frame = Pack(r, 0);
            foreach (Conn c in targets)
            {
                if (c.Closed) { Log?.Invoke($"[{c.N}] already closed: {Describe(r)} not sent"); continue; }
                try
                {
                    Log?.Invoke($"[{c.N}] send {Describe(r)}");   // before writing: the answer may come back at once
                    lock (c.WriteLock) c.Stream.Write(frame, 0, frame.Length);
                }
                catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
                {
                    Log?.Invoke($"[{c.N}] send {r.Id} failed: {e.Message}");
                    Close(c);
                }
            }
        }

        void Close(Conn c)
        {
            lock (conns) { if (c.Closed) return; c.Closed = true; conns.Remove(c); }
            try { c.Client.Client.Shutdown(SocketShutdown.Both); } catch (Exception) { }
            c.Client.Close();
            Log?.Invoke($"[{c.N}] closed");
        }
    }
}
