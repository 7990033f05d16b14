// Stand-in for Microsoft SQL Server (not the real server): a small server on 127.0.0.1 that speaks the part
// of the TDS 7.4 protocol that Mono's SqlClient (the managed client in System.Data) sends: pre-login without
// encryption, a login with the one SQL login and password given at start (a wrong one is refused with SQL
// Server's error 18456), SQL batches, calls of sp_executesql with parameters, and replies with result sets,
// row counts and errors with SQL Server's numbers. The statements run on SQLite (Databases.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServer
{
    public class TdsServer : IDisposable
    {
        private const int PacketSize = 4096;
        private static readonly DateTime Epoch = new DateTime(1900, 1, 1);
        private static readonly Encoding Ansi = AnsiEncoding();

        private readonly string _login;
        private readonly string _password;
        private readonly Databases _databases;
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private TcpListener _listener;

        /// <param name="login">The one SQL login the server accepts.</param>
        /// <param name="password">Its password.</param>
        /// <param name="port">0 picks a free port.</param>
        /// <param name="companyDatabase">The name under which the DI stand-in's company database is reached
        /// (default: SBO_STANDIN_COMPANY, else STANDIN, as the DI stand-in names it).</param>
        public TdsServer(string login, string password, int port = 0, string companyDatabase = null)
        {
            _login = login;
            _password = password;
            Port = port;
            _databases = new Databases(companyDatabase ?? Environment.GetEnvironmentVariable("SBO_STANDIN_COMPANY") ?? "STANDIN");
        }

        public int Port { get; private set; }

        /// <summary>The server name a connection string gives (Data Source=127.0.0.1,PORT).</summary>
        public string DataSource
        {
            get { return "127.0.0.1," + Port; }
        }

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, Port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener?.Stop();
            lock (_clients)
            {
                foreach (var client in _clients) client.Close();
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (_clients) _clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>One connection: each request message gets one reply message.</summary>
        private void Serve(TcpClient client)
        {
            var session = new Session();
            try
            {
                using (client)
                {
                    var stream = client.GetStream();
                    byte type, status;
                    byte[] message;
                    while ((message = Receive(stream, out type, out status)) != null)
                    {
                        // A pooled connection taken again starts over in the database of its login.
                        if ((status & 0x18) != 0) session.Database = session.LoginDatabase;
                        var reply = new TokenWriter();
                        var goOn = true;
                        switch (type)
                        {
                            case 0x12:
                                PreLogin(reply);
                                break;
                            case 0x10:
                                goOn = Login(message, session, reply);
                                break;
                            case 0x01:
                            case 0x03:
                                if (session.LoginDatabase == null) return;
                                if (type == 0x01) Batch(message, session, reply);
                                else Rpc(message, session, reply);
                                break;
                            case 0x06:
                                // Attention: the request was already answered in full.
                                reply.Done(0xFD, 0x20, 0, 0);
                                break;
                            default:
                                reply.Error(40000, 16, "Requests of type " + type + " are not supported by the stand-in.");
                                reply.Done(0xFD, 0x02, 0, 0);
                                break;
                        }
                        Send(stream, reply.ToArray());
                        if (!goOn) return;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (_clients) _clients.Remove(client);
            }
        }

        /// <summary>Pre-login: version 11.0, no encryption (the client then sends everything in the clear), no MARS.</summary>
        private static void PreLogin(TokenWriter reply)
        {
            var options = new[] { new byte[] { 11, 0, 0x0C, 0x38, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            var offset = options.Length * 5 + 1;
            for (var i = 0; i < options.Length; i++)
            {
                reply.Bytes(new[] { (byte)i, (byte)(offset >> 8), (byte)offset, (byte)0, (byte)options[i].Length });
                offset += options[i].Length;
            }
            reply.Byte(0xFF);
            foreach (var option in options) reply.Bytes(option);
        }

        /// <summary>LOGIN7: the login, password and database; a wrong login or an unknown database is refused.</summary>
        private bool Login(byte[] m, Session session, TokenWriter reply)
        {
            Func<int, string> text = at => Encoding.Unicode.GetString(m, U16(m, at), U16(m, at + 2) * 2);
            var user = text(40);
            var secret = new byte[U16(m, 46) * 2];
            for (var i = 0; i < secret.Length; i++)
            {
                var b = m[U16(m, 44) + i] ^ 0xA5;
                secret[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
            }
            // Windows sign-in (integrated security) has no account here.
            var integrated = (m[25] & 0x80) != 0;
            if (integrated || !string.Equals(user, _login, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(secret) != _password)
            {
                reply.Error(18456, 14, "Login failed for user '" + user + "'.");
                reply.Done(0xFD, 0x02, 0, 0);
                return false;
            }
            var requested = text(68);
            var database = requested.Length == 0 ? "master" : _databases.Find(requested);
            if (database == null)
            {
                reply.Error(4060, 11, "Cannot open database \"" + requested + "\" requested by the login. The login failed.");
                reply.Done(0xFD, 0x02, 0, 0);
                return false;
            }
            session.LoginDatabase = session.Database = database;
            reply.EnvChange(1, database, "master");
            reply.Collation();
            reply.LoginAck();
            reply.Done(0xFD, 0, 0, 0);
            return true;
        }

        /// <summary>SQL batch: the headers, then the text.</summary>
        private void Batch(byte[] m, Session session, TokenWriter reply)
        {
            var start = BitConverter.ToInt32(m, 0);
            Execute(session, Encoding.Unicode.GetString(m, start, m.Length - start), null, reply, false);
        }

        /// <summary>RPC: sp_executesql (by its number 10 or name) with the statement, its declarations and the parameters.</summary>
        private void Rpc(byte[] m, Session session, TokenWriter reply)
        {
            var at = BitConverter.ToInt32(m, 0);
            var nameLength = U16(m, at);
            at += 2;
            string procedure;
            if (nameLength == 0xFFFF)
            {
                procedure = U16(m, at) == 10 ? "sp_executesql" : "#" + U16(m, at);
                at += 2;
            }
            else
            {
                procedure = Encoding.Unicode.GetString(m, at, nameLength * 2);
                at += nameLength * 2;
            }
            at += 2;
            var values = new List<KeyValuePair<string, object>>();
            while (at < m.Length)
            {
                var length = m[at];
                var name = Encoding.Unicode.GetString(m, at + 1, length * 2);
                at += 1 + length * 2 + 1;
                values.Add(new KeyValuePair<string, object>(name, ReadValue(m, ref at)));
            }
            if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || values.Count == 0)
            {
                reply.Error(2812, 16, "Could not find stored procedure '" + procedure + "'.");
                reply.Done(0xFE, 0x02, 0, 0);
                return;
            }
            var parameters = values.Skip(2).ToDictionary(v => v.Key, v => v.Value ?? DBNull.Value, StringComparer.OrdinalIgnoreCase);
            Execute(session, Convert.ToString(values[0].Value), parameters, reply, true);
        }

        /// <summary>
        /// Runs the statements and writes what they give: a result set or a row count each (DONE, or DONEINPROC
        /// inside sp_executesql), the first error, the closing DONE (DONEPROC with its return status).
        /// </summary>
        private void Execute(Session session, string sql, IDictionary<string, object> parameters, TokenWriter reply, bool procedure)
        {
            var before = session.Database;
            var results = new List<SAPbobsCOM.QueryResult>();
            Exception error = null;
            try
            {
                _databases.Run(session, sql, parameters, results);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            if (session.Database != before) reply.EnvChange(1, session.Database, before);
            var done = procedure ? 0xFF : 0xFD;
            foreach (var result in results)
            {
                if (result.Names.Count > 0)
                {
                    reply.Result(result);
                    reply.Done(done, 0x11, 0xC1, result.Rows.Count);
                }
                else
                {
                    reply.Done(done, 0x11, 0, Math.Max(0, result.RecordsAffected));
                }
            }
            if (error != null)
            {
                var tds = error as TdsError;
                reply.Error(tds != null ? tds.Number : Databases.Number(error.Message), 16, error.Message);
            }
            if (procedure)
            {
                reply.ReturnStatus(0);
                reply.Done(0xFE, error != null ? 0x02 : 0, 0, 0);
            }
            else
            {
                reply.Done(0xFD, error != null ? 0x02 : 0, 0, 0);
            }
        }

        /// <summary>A parameter value (TYPE_INFO, then the value) as .NET value; null for NULL.</summary>
        private static object ReadValue(byte[] m, ref int at)
        {
            var type = m[at++];
            switch (type)
            {
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6F: // DATETIMN
                {
                    at++;
                    var length = m[at++];
                    var start = at;
                    at += length;
                    if (length == 0) return null;
                    switch (type)
                    {
                        case 0x26:
                            return length == 1 ? m[start] : length == 2 ? BitConverter.ToInt16(m, start) : length == 4 ? BitConverter.ToInt32(m, start) : (object)BitConverter.ToInt64(m, start);
                        case 0x68:
                            return m[start] != 0;
                        case 0x6D:
                            return length == 4 ? BitConverter.ToSingle(m, start) : BitConverter.ToDouble(m, start);
                        default:
                            return length == 4
                                ? Epoch.AddDays(BitConverter.ToUInt16(m, start)).AddMinutes(BitConverter.ToUInt16(m, start + 2))
                                : Epoch.AddDays(BitConverter.ToInt32(m, start)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, start + 4) / 0.3));
                    }
                }
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                {
                    at += 2;
                    var scale = m[at++];
                    var length = m[at++];
                    var start = at;
                    at += length;
                    if (length == 0) return null;
                    var bits = new int[3];
                    for (var i = 0; i < 3 && 4 * i + 4 < length; i++) bits[i] = BitConverter.ToInt32(m, start + 1 + 4 * i);
                    return new decimal(bits[0], bits[1], bits[2], m[start] == 0, scale);
                }
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                case 0xA7: // VARCHAR
                case 0xAF: // CHAR
                case 0xA5: // VARBINARY
                case 0xAD: // BINARY
                {
                    var max = U16(m, at);
                    at += 2;
                    var binary = type == 0xA5 || type == 0xAD;
                    if (!binary) at += 5;
                    byte[] bytes;
                    if (max == 0xFFFF)
                    {
                        bytes = ReadPlp(m, ref at);
                    }
                    else
                    {
                        var length = U16(m, at);
                        at += 2;
                        bytes = length == 0xFFFF ? null : m.Skip(at).Take(length).ToArray();
                        if (bytes != null) at += length;
                    }
                    if (bytes == null) return null;
                    return binary ? bytes : (object)(type == 0xE7 || type == 0xEF ? Encoding.Unicode : Ansi).GetString(bytes);
                }
                case 0x63: // NTEXT (a long statement)
                {
                    at += 9;
                    var length = BitConverter.ToInt32(m, at);
                    at += 4;
                    if (length < 0) return null;
                    var text = Encoding.Unicode.GetString(m, at, length);
                    at += length;
                    return text;
                }
                default:
                    throw new NotSupportedException("Parameters of TDS type 0x" + type.ToString("X2") + " are not supported by the stand-in.");
            }
        }

        /// <summary>A partly length-prefixed value: total length, then chunks up to a zero-length one.</summary>
        private static byte[] ReadPlp(byte[] m, ref int at)
        {
            var total = BitConverter.ToUInt64(m, at);
            at += 8;
            if (total == ulong.MaxValue) return null;
            var bytes = new MemoryStream();
            for (int chunk; (chunk = BitConverter.ToInt32(m, at)) != 0;)
            {
                bytes.Write(m, at + 4, chunk);
                at += 4 + chunk;
            }
            at += 4;
            return bytes.ToArray();
        }

        /// <summary>One request: its packets joined, or null when the client has gone.</summary>
        private static byte[] Receive(Stream stream, out byte type, out byte status)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            type = 0;
            status = 0;
            for (var first = true; ; first = false)
            {
                if (!ReadFully(stream, header, 8)) return null;
                if (first)
                {
                    type = header[0];
                    status = header[1];
                }
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(stream, body, body.Length)) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            for (var read = 0; read < count;)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        /// <summary>The reply as tabular-result packets of at most 4096 bytes, the last one marked end of message.</summary>
        private static void Send(Stream stream, byte[] data)
        {
            var offset = 0;
            byte id = 1;
            do
            {
                var n = Math.Min(PacketSize - 8, data.Length - offset);
                var packet = new byte[n + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(offset + n >= data.Length ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[6] = id++;
                Buffer.BlockCopy(data, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            }
            while (offset < data.Length);
        }

        private static int U16(byte[] m, int at)
        {
            return m[at] | (m[at + 1] << 8);
        }

        /// <summary>Code page 1252 of the server's collation (Latin-1 where Mono lacks it).</summary>
        private static Encoding AnsiEncoding()
        {
            try
            {
                return Encoding.GetEncoding(1252);
            }
            catch (Exception)
            {
                return Encoding.GetEncoding(28591);
            }
        }
    }

    /// <summary>A connection's state: the database of its login and the current one (USE).</summary>
    internal class Session
    {
        public string LoginDatabase;
        public string Database;
    }

    /// <summary>An error the server raises itself, with SQL Server's number.</summary>
    internal class TdsError : Exception
    {
        public TdsError(int number, string message) : base(message)
        {
            Number = number;
        }

        public int Number { get; }
    }
}
