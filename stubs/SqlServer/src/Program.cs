// Stand-in (not the real server): runs the SQL Server stand-in alone.
// usage: SqlServer.exe LOGIN PASSWORD [PORT]; with the same SBO_STANDIN_DB as the add-on, then start the add-on
// with SBO_STANDIN_SQLSERVER set to the printed server name (the server the client stand-ins report).
using System;
using System.Threading;

namespace SqlServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new TdsServer(args.Length > 0 ? args[0] : "sa", args.Length > 1 ? args[1] : "standin", args.Length > 2 ? int.Parse(args[2]) : 0);
            server.Start();
            Console.WriteLine("SBO_STANDIN_SQLSERVER=" + server.DataSource);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
