// Stand-in (not the real service): runs the VAT-number check server alone with the numbers given.
// usage: VatNumberCheck.exe [PORT] [NUMBER=NAME ...]; then set VIES_CHECKVAT_URL to the printed address.
using System;
using System.Collections.Generic;
using System.Threading;

namespace VatNumberCheck
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new VatCheckServer(args.Length > 0 ? int.Parse(args[0]) : 0);
            for (var i = 1; i < args.Length; i++)
            {
                var parts = args[i].Split(new[] { '=' }, 2);
                server.ValidNumbers[parts[0].ToUpperInvariant()] = new KeyValuePair<string, string>(parts.Length > 1 ? parts[1] : string.Empty, string.Empty);
            }
            server.Start();
            Console.WriteLine("VIES_CHECKVAT_URL=" + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
