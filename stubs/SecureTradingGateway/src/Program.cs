// Stand-in (not the real service): runs the card-payment gateway server alone.
// usage: SecureTradingGateway.exe USER PASSWORD SITEREFERENCE [PORT]; then set
// SECURETRADING_GATEWAY_URL to the printed address.
using System;
using System.Threading;

namespace SecureTradingGateway
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: SecureTradingGateway.exe USER PASSWORD SITEREFERENCE [PORT]");
                return;
            }
            var server = new GatewayServer(args[0], args[1], args[2], args.Length > 3 ? int.Parse(args[3]) : 0);
            server.Start();
            Console.WriteLine("SECURETRADING_GATEWAY_URL=" + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
