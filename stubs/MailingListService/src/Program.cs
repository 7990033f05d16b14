// Stand-in (not the real service): runs the mailing-list server alone.
// usage: MailingListService.exe API_KEY [PORT]; then set MAILCHIMP_API_URL to the printed format.
using System;
using System.Threading;

namespace MailingListService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new MailingListServer(args.Length > 0 ? args[0] : "key-dc1", args.Length > 1 ? int.Parse(args[1]) : 0);
            server.Start();
            Console.WriteLine("MAILCHIMP_API_URL=" + server.UrlFormat);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
