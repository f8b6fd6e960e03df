// Stand-in for SQL Server: the MS-TDS 7.4 side of one client connection (login, batches, RPC, result tokens).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServer
{
    /// <summary>Token stream written back to the client.</summary>
    class TokenWriter
    {
        /// <summary>
        /// Serves one client connection. TdsSession.Run reads whole messages and handles prelogin,
        /// login, SQL batch, RPC and attention requests. For each one it sends back a token stream
        /// built in a TokenWriter, split into packets of at most 4096 bytes. Batches and RPC calls
        /// go to the Engine, which writes its result tokens into the same writer. A session stays
        /// in Engine.Sessions while the connection is open.
        /// </summary>
        public readonly MemoryStream Buffer = new MemoryStream();
        readonly BinaryWriter w;
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public TokenWriter() { w = new BinaryWriter(Buffer, Encoding.Unicode); }

        public void B(byte b) { w.Write(b); }
        public void U16(int v) { w.Write((ushort)v); }
        public void I32(int v) { w.Write(v); }
        public void Bytes(byte[] b) { w.Write(b); }
        public void BVarChar(string s) { s = s ?? ""; w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

        /// <summary>A token with a u16 length prefix written by body.</summary>
        void Sized(byte token, Action<TokenWriter> body)
        {
            var t = new TokenWriter(); body(t);
            B(token); U16((int)t.Buffer.Length); Bytes(t.Buffer.ToArray());
        }

        public void EnvDatabase(string now, string old) { Sized(0xE3, t => { t.B(1); t.BVarChar(now); t.BVarChar(old); }); }
        public void EnvCollation() { Sized(0xE3, t => { t.B(7); t.B(5); t.Bytes(Collation); t.B(0); }); }
        /// <summary>
        /// The size sent is always the fixed 4096, whatever the client asked for at login. SQL
        /// Server normally grants the packet size the client requests.
        /// </summary>
        public void EnvPacketSize(int size) { Sized(0xE3, t => { t.B(4); t.BVarChar(size.ToString()); t.BVarChar("4096"); }); }

        public void LoginAck()
        {
            Sized(0xAD, t => { t.B(1); t.Bytes(new byte[] { 0x74, 0, 0, 4 }); t.BVarChar("Microsoft SQL Server"); t.Bytes(new byte[] { 15, 0, 0x07, 0xD0 }); });
        }

        public void Error(int number, byte cls, string msg)
        {
            Sized(0xAA, t => { t.I32(number); t.B(1); t.B(cls); t.UsVarChar(msg); t.BVarChar("SqlServerStandIn"); t.BVarChar(""); t.I32(1); });
        }

        public const int More = 0x01, Err = 0x02, Count = 0x10, Attn = 0x20;
        public void Done(byte token, int status, int curCmd, long count) { B(token); U16(status); U16(curCmd); w.Write(count); }
        public void ReturnStatus(int v) { B(0x79); I32(v); }
    }

    /// <summary>One client connection: reads TDS messages, answers through the Engine.</summary>
    class TdsSession
    {
        readonly NetworkStream net;
        readonly Socket socket;
        readonly Engine engine;
        public string Database;
        const int PacketSize = 4096;

        public TdsSession(TcpClient client, Engine engine) { net = client.GetStream(); socket = client.Client; this.engine = engine; }

        /// <summary>True once the client has closed the connection (a pool cleared), even before Run sees it.</summary>
        public bool Closed { get { return socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0; } }

        bool ReadFull(byte[] buf, int n)
        {
            for (int got = 0; got < n;)
            {
                int r = net.Read(buf, got, n - got);
                if (r <= 0) return false;
                got += r;
            }
            return true;
        }

        /// <summary>Reads one whole message (all packets up to end-of-message); null at end of stream.</summary>
        byte[] ReadMessage(out byte type, out byte firstStatus)
        {
            var msg = new MemoryStream();
            var head = new byte[8];
            type = 0; firstStatus = 0;
            bool first = true;
            while (true)
            {
                if (!ReadFull(head, 8)) return null;
                int len = (head[2] << 8) | head[3];
                var body = new byte[len - 8];
                if (!ReadFull(body, body.Length)) return null;
                if (first) { type = head[0]; firstStatus = head[1]; first = false; }
                msg.Write(body, 0, body.Length);
                if ((head[1] & 0x01) != 0) return msg.ToArray();
            }
        }

        void Send(byte type, byte[] data)
        {
            int off = 0; byte id = 1;
            do
            {
                int n = Math.Min(PacketSize - 8, data.Length - off);
                var p = new byte[n + 8];
                p[0] = type; p[1] = (byte)(off + n >= data.Length ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
                Buffer.BlockCopy(data, off, p, 8, n);
                net.Write(p, 0, p.Length);
                off += n;
            } while (off < data.Length);
        }

        public void Run()
        {
            lock (engine.Sessions) engine.Sessions.Add(this);
            try
            {
                while (true)
                {
                    byte type, status;
                    var msg = ReadMessage(out type, out status);
                    if (msg == null) return;
                    // On a reset flag only the database is put back. SQL Server resets the whole
                    // session state.
                    if ((status & 0x18) != 0) Database = engine.DatabaseName;  // reset connection (pool reuse)
                    var w = new TokenWriter();
                    switch (type)
                    {
                        case 0x12: Send(0x04, PreLogin()); continue;
                        case 0x10: if (!Login(msg, w)) { Send(0x04, w.Buffer.ToArray()); return; } break;
                        case 0x01: engine.Batch(this, Encoding.Unicode.GetString(msg, SkipHeaders(msg), msg.Length - SkipHeaders(msg)), w); break;
                        case 0x03: Rpc(msg, w); break;
                        case 0x06: w.Done(0xFD, TokenWriter.Attn, 0, 0); break;
                        default: w.Error(50000, 16, "Request type " + type + " is not supported."); w.Done(0xFD, TokenWriter.Err, 0, 0); break;
                    }
                    Send(0x04, w.Buffer.ToArray());
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally { lock (engine.Sessions) engine.Sessions.Remove(this); net.Close(); }
        }

        /// <summary>
        /// The reply never offers encryption, whereas SQL Server can negotiate TLS during prelogin.
        /// </summary>
        static byte[] PreLogin()
        {
            // VERSION (offset 11, 6 bytes), ENCRYPTION (offset 17, 1 byte: NOT_SUP), terminator.
            return new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 };
        }

        static string LoginString(byte[] m, int at)
        {
            int off = BitConverter.ToUInt16(m, at), len = BitConverter.ToUInt16(m, at + 2);
            return Encoding.Unicode.GetString(m, off, len * 2);
        }

        bool Login(byte[] m, TokenWriter w)
        {
            string user = LoginString(m, 40), db = LoginString(m, 68);
            int poff = BitConverter.ToUInt16(m, 44), plen = BitConverter.ToUInt16(m, 46) * 2;
            var pw = new byte[plen];
            for (int i = 0; i < plen; i++)
            {
                int b = m[poff + i] ^ 0xA5;
                pw[i] = (byte)(((b << 4) & 0xF0) | (b >> 4));
            }
            // This accepts only the engine's single user and password, and only its database or
            // master. SQL Server checks its own logins and opens any database the login may use.
            if (!string.Equals(user, engine.User, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(pw) != engine.Password)
            {
                w.Error(18456, 14, "Login failed for user '" + user + "'.");
                w.Done(0xFD, TokenWriter.Err, 0, 0);
                return false;
            }
            if (db != "" && !string.Equals(db, engine.DatabaseName, StringComparison.OrdinalIgnoreCase) && !string.Equals(db, "master", StringComparison.OrdinalIgnoreCase))
            {
                w.Error(4060, 11, "Cannot open database \"" + db + "\" requested by the login. The login failed.");
                w.Done(0xFD, TokenWriter.Err, 0, 0);
                return false;
            }
            Database = db == "" ? engine.DatabaseName : db;
            w.EnvDatabase(Database, "master");
            w.EnvCollation();
            w.EnvPacketSize(PacketSize);
            w.LoginAck();
            w.Done(0xFD, 0, 0, 0);
            return true;
        }

        static int SkipHeaders(byte[] m) { return BitConverter.ToInt32(m, 0); }

        void Rpc(byte[] m, TokenWriter w)
        {
            int p = SkipHeaders(m);
            int nameLen = BitConverter.ToUInt16(m, p); p += 2;
            string proc = null; int procId = 0;
            if (nameLen == 0xFFFF) { procId = BitConverter.ToUInt16(m, p); p += 2; }
            else { proc = Encoding.Unicode.GetString(m, p, nameLen * 2); p += nameLen * 2; }
            p += 2; // option flags
            var names = new List<string>();
            var values = new List<object>();
            while (p < m.Length)
            {
                int n = m[p++];
                string name = Encoding.Unicode.GetString(m, p, n * 2); p += n * 2;
                p++; // status flags
                names.Add(name);
                values.Add(ReadValue(m, ref p));
            }
            var prms = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // The only procedure served by id is the one handled as sp_executesql below. SQL
            // Server also serves its other special procedures by id.
            if (proc == null && procId != 10)
            {
                w.Error(2812, 16, "Could not find stored procedure id " + procId + ".");
                w.Done(0xFE, TokenWriter.Err, 0, 0);
                return;
            }
            int first = proc == null ? 2 : 0;  // sp_executesql: statement, declarations, then the parameters
            for (int i = first; i < names.Count; i++)
                prms[names[i].StartsWith("@") ? names[i] : "@" + names[i]] = values[i];
            if (proc == null) engine.Rpc(this, null, values.Count > 0 ? values[0] as string : "", prms, w);
            else engine.Rpc(this, proc, null, prms, w);
        }

        /// <summary>Reads TYPE_INFO and the value of one RPC parameter (the types MyMusic sends).</summary>
        static object ReadValue(byte[] m, ref int p)
        {
            byte t = m[p++];
            switch (t)
            {
                case 0x26: case 0x68: case 0x6F:
                    {
                        p++; // max length
                        int len = m[p++];
                        if (len == 0) return DBNull.Value;
                        int at = p; p += len;
                        if (t == 0x26) return len == 1 ? m[at] : len == 2 ? BitConverter.ToInt16(m, at) : len == 4 ? BitConverter.ToInt32(m, at) : BitConverter.ToInt64(m, at);
                        if (t == 0x68) return (long)m[at];
                        return Engine.DateText(Epoch.AddDays(BitConverter.ToInt32(m, at)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, at + 4) * 10 / 3.0)));
                    }
                case 0xE7: case 0xEF:
                    {
                        int max = BitConverter.ToUInt16(m, p); p += 2;
                        p += 5;
                        if (max == 0xFFFF)
                        {
                            ulong total = BitConverter.ToUInt64(m, p); p += 8;
                            if (total == ulong.MaxValue) return DBNull.Value;
                            var ms = new MemoryStream();
                            for (int c; (c = BitConverter.ToInt32(m, p)) != 0; p += c) { p += 4; ms.Write(m, p, c); }
                            p += 4;
                            return Encoding.Unicode.GetString(ms.ToArray());
                        }
                        int len = BitConverter.ToUInt16(m, p); p += 2;
                        if (len == 0xFFFF) return DBNull.Value;
                        p += len;
                        return Encoding.Unicode.GetString(m, p - len, len);
                    }
                case 0x63:
                    {
                        p += 9;
                        int len = BitConverter.ToInt32(m, p); p += 4;
                        if (len == -1) return DBNull.Value;
                        p += len;
                        return Encoding.Unicode.GetString(m, p - len, len);
                    }
                // Any other parameter type throws here, and Run does not catch it. SQL Server
                // accepts every TDS parameter type.
                default: throw new NotSupportedException("TDS parameter type 0x" + t.ToString("X2"));
            }
        }

        static readonly DateTime Epoch = new DateTime(1900, 1, 1);

        /// <summary>DATETIME as sent on the wire: days since 1900-01-01 and 1/300 s ticks.</summary>
        public static void WriteDate(TokenWriter w, DateTime d)
        {
            w.B(8);
            w.I32((d.Date - Epoch).Days);
            w.I32((int)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
        }
    }
}
