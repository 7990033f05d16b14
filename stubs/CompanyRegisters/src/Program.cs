// Stand-in (not a real register): runs one register stand-in alone with a few sample companies.
// usage: CompanyRegisters.exe brreg|companieshouse|webservicesnl|nn [PORT]; then point the add-on at the printed address
// (nn prints the person register's address on a second line).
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
                case "companieshouse":
                    var gateway = new CompaniesHouseGateway(port);
                    gateway.Accounts["SENDER"] = "password";
                    gateway.Companies.Add(new Company { Name = "Acme Widgets Ltd", Number = "01234567", Street = "Acme House, 1 High Street", ZipCode = "SW1A 1AA", City = "London" });
                    server = gateway;
                    break;
                case "webservicesnl":
                    var dutch = new WebservicesNl(port);
                    dutch.Accounts["user"] = "password";
                    dutch.Companies.Add(new Company { Name = "Tulp Handel BV", Number = "12345678", Street = "Damrak 1", ZipCode = "1012 LG", City = "Amsterdam", Phone = "0201234567" });
                    server = dutch;
                    break;
                case "nn":
                    var nn = new NnMarkedsdata(port);
                    nn.AccessKeys.Add("key");
                    var company = new Company { Id = 1001, Name = "Hansen Bygge ApS", Number = "12345678", Street = "Vesterbrogade 1", ZipCode = "1620", City = "Kobenhavn V", Phone = "33112233" };
                    company.DecisionMakers.Add(new DecisionMaker { FirstName = "Anne", LastName = "Hansen", Title = "Adm. direktor" });
                    nn.Companies.Add(company);
                    nn.Persons.Add(new Person { Id = 5001, FirstName = "Anne", LastName = "Jensen", Street = "Istedgade 10", ZipCode = "1650", City = "Kobenhavn V", Phone = "33445566" });
                    server = nn;
                    break;
                default:
                    Console.WriteLine("usage: CompanyRegisters.exe brreg|companieshouse|webservicesnl|nn [PORT]");
                    return;
            }
            server.Start();
            Console.WriteLine(server.Url);
            // NN Markedsdata's person register runs on the same server.
            if (server is NnMarkedsdata) Console.WriteLine(((NnMarkedsdata)server).PersonUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
