using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Alnonex.H5.SDK;
using Xunit;

namespace Backend.Tests.H5Sdk
{
    /// <summary>Runs the quote-server stand-in (stubs/H5QuoteServer) as a process on 127.0.0.1.</summary>
    public sealed class QuoteServerProcess : IDisposable
    {
        public const string AppKey = "quote-app", AppSecret = "quote-secret";
        private readonly Process _process;
        public ushort Port { get; }

        public QuoteServerProcess(string dataFile = null)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "H5QuoteServer.dll"));
            // The server is given port 0 and reports its actual port in its first output line,
            // after the last colon.
            info.ArgumentList.Add("0");
            if (dataFile != null) info.ArgumentList.Add(dataFile);
            _process = Process.Start(info);
            // Blocks until the server prints that line.
            string line = _process.StandardOutput.ReadLine();
            Port = ushort.Parse(line.Substring(line.LastIndexOf(':') + 1));
        }

        public void Dispose()
        {
            // Waiting after Kill makes sure the process has exited before its handle is disposed.
            _process.Kill();
            _process.WaitForExit();
            _process.Dispose();
        }

        /// <summary>A port nothing listens on.</summary>
        public static ushort DeadPort()
        {
            // Port 0 makes the OS pick a free loopback port; stopping the listener leaves that
            // port unused.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            ushort port = (ushort)((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static ISessionOptions Options(IH5SdkAdapter adapter, ushort port, string user = "demo", string password = "demo123")
        {
            ISessionOptions options = adapter.CreateSessionOptions();
            options.SetServerIp("127.0.0.1");
            options.SetServerPort(port);
            options.HeartbeatTimeout = 10;
            options.ReconnInterval = 1;
            // Tests that need no reconnect override this, as the close test sets 0.
            options.ReconnRetries = 3;
            options.UserName = user;
            options.Password = password;
            return options;
        }

        public static int StartAll(IH5SdkAdapter adapter)
        {
            // Runs on the thread pool so a hang fails the test after 30000 ms instead of blocking
            // it.
            Task<int> start = Task.Run(() => adapter.StartAllSessions());
            Assert.True(start.Wait(30000), "StartAllSessions did not return");
            return start.Result;
        }

        public static void WaitFor(Func<bool> condition, string what)
        {
            // Polls every 100 ms for up to 300 tries, about 30 seconds, then asserts once more so
            // a late success still passes.
            for (int i = 0; i < 300 && !condition(); i++) Thread.Sleep(100);
            Assert.True(condition(), what);
        }
    }
}
