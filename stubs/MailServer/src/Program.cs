// Stand-in (not a real mail server): runs the SMTP server alone.
// usage: MailServer.exe [FOLDER] [PORT]; then set the add-on's SMTP server to the printed host and port.
using System;
using System.Threading;

namespace MailServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new SmtpMailServer(args.Length > 0 ? args[0] : null, args.Length > 1 ? int.Parse(args[1]) : 0);
            server.Start();
            Console.WriteLine("SMTP server " + server.Host + " port " + server.Port + ", mail kept in " + server.Folder);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
