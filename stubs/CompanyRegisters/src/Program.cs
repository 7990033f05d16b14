// Stand-in (not a real register): runs one register stand-in alone with a few sample companies.
// usage: CompanyRegisters.exe brreg|companieshouse|webservicesnl|nn [PORT]; then point the add-on at the printed address.
using System;
using System.Threading;

namespace CompanyRegisters
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 1 ? int.Parse(args[1]) : 0;
            RegisterServer server;
            switch (args.Length > 0 ? args[0] : string.Empty)
            {
                case "brreg":
                    server = new BrregDataSet(port);
                    server.Companies.Add(new Company { Name = "Nordlys Bygg AS", Number = "987654321", Street = "Storgata 1", ZipCode = "0155", City = "Oslo", Country = "NO", Phone = "22334455" });
                    break;
                default:
                    Console.WriteLine("usage: CompanyRegisters.exe brreg|companieshouse|webservicesnl|nn [PORT]");
                    return;
            }
            server.Start();
            Console.WriteLine(server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
