// Stand-in (not a real mail server): an SMTP server on 127.0.0.1 for the mail that 035 B1Print sends
// through Elderix.Utilities' SmtpEmailSender. It speaks the commands a mail client sends (EHLO/HELO,
// AUTH LOGIN/PLAIN, MAIL, RCPT, DATA, RSET, NOOP, QUIT), checks a login against the accounts it
// holds (Accounts; with none held any login passes), delivers nowhere and keeps every message as
// a file NNNN.eml (the message as sent, attachments included) in the folder it names (Folder).
// Written here because the served SMTP server packages don't run on net48 under Mono: netDumbster
// 3.1.1 drops the connection on any mail with an attachment, SmtpServer 11.1.0 is netstandard2.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MailServer
{
    public class SmtpMailServer : IDisposable
    {
        private readonly TcpListener _listener;
        private int _count;

        /// <summary>User name to password of the logins the server accepts.</summary>
        public readonly Dictionary<string, string> Accounts = new Dictionary<string, string>();

        public SmtpMailServer(string folder = null, int port = 0)
        {
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "smtp-" + Guid.NewGuid().ToString("N"));
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>The folder the received mail is kept in, one .eml file per message.</summary>
        public string Folder { get; private set; }
        public string Host { get { return "127.0.0.1"; } }
        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        /// <summary>The files of the mail received so far, oldest first.</summary>
        public string[] ReceivedFiles
        {
            get { return Directory.GetFiles(Folder, "*.eml").OrderBy(f => f, StringComparer.Ordinal).ToArray(); }
        }

        public void Start()
        {
            Directory.CreateDirectory(Folder);
            _listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void Loop()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Session(client)) { IsBackground = true }.Start();
            }
        }

        private void Session(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                try
                {
                    writer.WriteLine("220 127.0.0.1 SMTP stand-in ready");
                    string sender = null;
                    var recipients = new List<string>();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var verb = line.Split(' ')[0].ToUpperInvariant();
                        var argument = line.Length > verb.Length ? line.Substring(verb.Length + 1).Trim() : string.Empty;
                        switch (verb)
                        {
                            case "EHLO":
                                writer.WriteLine("250-127.0.0.1");
                                writer.WriteLine("250-AUTH LOGIN PLAIN");
                                writer.WriteLine("250 8BITMIME");
                                break;
                            case "HELO":
                                writer.WriteLine("250 127.0.0.1");
                                break;
                            case "AUTH":
                                writer.WriteLine(Authenticate(argument, reader, writer) ? "235 2.7.0 Authentication successful" : "535 5.7.8 Authentication credentials invalid");
                                break;
                            case "MAIL":
                                sender = Address(argument);
                                recipients.Clear();
                                writer.WriteLine("250 2.1.0 OK");
                                break;
                            case "RCPT":
                                if (sender == null) { writer.WriteLine("503 5.5.1 MAIL first"); break; }
                                // Any address is taken as a recipient, with no check that it names
                                // a mailbox, whereas a mail server may refuse recipients it cannot
                                // deliver to.
                                recipients.Add(Address(argument));
                                writer.WriteLine("250 2.1.5 OK");
                                break;
                            case "DATA":
                                if (recipients.Count == 0) { writer.WriteLine("554 5.5.1 No valid recipients"); break; }
                                writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                                Keep(ReadData(reader));
                                sender = null;
                                recipients.Clear();
                                writer.WriteLine("250 2.0.0 OK queued");
                                break;
                            case "RSET":
                                sender = null;
                                recipients.Clear();
                                writer.WriteLine("250 2.0.0 OK");
                                break;
                            case "NOOP":
                                writer.WriteLine("250 2.0.0 OK");
                                break;
                            case "QUIT":
                                writer.WriteLine("221 2.0.0 Bye");
                                return;
                            default:
                                writer.WriteLine("502 5.5.2 Command not recognized");
                                break;
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private bool Authenticate(string argument, StreamReader reader, StreamWriter writer)
        {
            var parts = argument.Split(' ');
            string user, password;
            if (parts[0].Equals("PLAIN", StringComparison.OrdinalIgnoreCase))
            {
                string response = parts.Length > 1 ? parts[1] : Ask(writer, reader, string.Empty);
                var fields = Decode(response).Split('\0');
                if (fields.Length < 3) return false;
                user = fields[1];
                password = fields[2];
            }
            else if (parts[0].Equals("LOGIN", StringComparison.OrdinalIgnoreCase))
            {
                user = Decode(parts.Length > 1 ? parts[1] : Ask(writer, reader, "Username:"));
                password = Decode(Ask(writer, reader, "Password:"));
            }
            else
            {
                return false;
            }

            lock (Accounts)
            {
                string expected;
                return Accounts.Count == 0 || (Accounts.TryGetValue(user, out expected) && expected == password);
            }
        }

        private static string Ask(StreamWriter writer, StreamReader reader, string prompt)
        {
            writer.WriteLine("334 " + Convert.ToBase64String(Encoding.ASCII.GetBytes(prompt)));
            return reader.ReadLine() ?? string.Empty;
        }

        private static string Decode(string base64)
        {
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(base64.Trim())); }
            catch (FormatException) { return string.Empty; }
        }

        private static string Address(string argument)
        {
            var start = argument.IndexOf('<');
            var end = argument.IndexOf('>');
            return start >= 0 && end > start ? argument.Substring(start + 1, end - start - 1) : argument.Substring(argument.IndexOf(':') + 1).Trim();
        }

        /// <summary>The message lines up to the lone ".", with the client's leading dots taken off.</summary>
        private static string ReadData(StreamReader reader)
        {
            var data = new StringBuilder();
            string line;
            while ((line = reader.ReadLine()) != null && line != ".")
            {
                // Only a line starting with two dots loses its first dot, whereas SMTP takes the
                // first dot off any line that starts with one, so a line such as ".x" sent without
                // dot-stuffing is kept here as it came.
                data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
            }
            return data.ToString();
        }

        private void Keep(string message)
        {
            lock (Accounts)
            {
                File.WriteAllText(Path.Combine(Folder, (++_count).ToString("D4") + ".eml"), message);
            }
        }
    }
}
