using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Newtonsoft.Json.Linq;
using TORREBEX.BehaviorStat;

namespace Backend.Tests.BehaviorStat
{
    /// <summary>Starts stubs/StatServer on a free port for the tests of one class and stops it after them.</summary>
    public sealed class StatServerFixture : IDisposable
    {
        public const string Key = "test-key", Secret = "test-secret";
        private readonly Process _process;
        private readonly string _file = Path.GetTempFileName();

        public string Url { get; }

        public StatServerFixture()
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "StatServer.dll"), "0", Key, Secret, _file })
                start.ArgumentList.Add(arg);
            _process = Process.Start(start);
            // The collector's first output line is its URL; reading it blocks until the server is
            // listening.
            Url = _process.StandardOutput.ReadLine();
            // Keeps draining the rest of the output so the process cannot stall on a full pipe.
            _process.StandardOutput.ReadToEndAsync();
        }

        /// <summary>The events the collector has stored, as parsed JSON lines.</summary>
        public JObject[] Stored() => File.ReadAllLines(_file).Select(JObject.Parse).ToArray();

        /// <summary>An address on which nothing listens.</summary>
        public static string DeadUrl()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            // The free port is released again, so for a short time nothing listens on it.
            probe.Stop();
            return $"http://127.0.0.1:{port}/";
        }

        /// <summary>The events a StatManager holds unsent.</summary>
        public static IList Held(StatManager manager)
        {
            // Reaches the private _record field and its Events list by name; renaming either
            // breaks these helpers.
            var record = typeof(StatManager).GetField("_record", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
            return (IList)record.GetType().GetField("Events").GetValue(record);
        }

        public void Dispose()
        {
            _process.Kill(true);
            _process.WaitForExit();
            File.Delete(_file);
        }
    }
}
