// Stand-in (not the real mail server): runs the mail server's web service alone with the mailboxes given.
// usage: ExchangeServer.exe [FOLDER] [PORT] [USER=PASSWORD ...]; then give the printed address as the Exchange configuration's URL.
using System;
using System.Threading;

namespace ExchangeServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new EwsServer(args.Length > 0 ? args[0] : null, args.Length > 1 ? int.Parse(args[1]) : 0);
            for (var i = 2; i < args.Length; i++)
            {
                var parts = args[i].Split(new[] { '=' }, 2);
                server.Accounts[parts[0]] = parts.Length > 1 ? parts[1] : string.Empty;
            }
            server.Start();
            Console.WriteLine("Exchange URL " + server.Url + ", mailboxes kept in " + server.Folder);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
