// Stand-in for the quote server that the quote SDK (stubs/h5sdk) connects to. Listens on 127.0.0.1.
// Start: dotnet H5QuoteServer.dll [port] [dataFile]
// Without arguments the port and the data file come from H5QuoteServer.json beside the program; port 0
// takes a free port. The first line written is "H5QuoteServer listening on 127.0.0.1:<port>".
using System;
using System.IO;
using System.Threading;

namespace H5QuoteServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string baseDir = AppContext.BaseDirectory;
            ServerSettings settings = QuoteData.Load<ServerSettings>(Path.Combine(baseDir, "H5QuoteServer.json"));
            int port = args.Length > 0 ? int.Parse(args[0]) : settings.Port;
            string dataFile = Path.Combine(baseDir, args.Length > 1 ? args[1] : settings.DataFile);
            QuoteServer server = new QuoteServer(QuoteData.Load<QuoteData>(dataFile));
            int bound = server.Start(port);
            Console.WriteLine("H5QuoteServer listening on 127.0.0.1:" + bound);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
