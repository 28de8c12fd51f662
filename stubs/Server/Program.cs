// Stand-in for the app's PHP server: `dotnet run --project stubs/Server [port]` serves it until killed.
using System;
using System.Threading;

namespace Evbera.Server
{
    static class Program
    {
        static void Main(string[] args)
        {
            using var server = new EvberaServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
            server.Start();
            Console.WriteLine("Evbera server in ascolto su " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
