using System;
using System.Collections.Generic;
using System.IO;
using Backend.Tests.BraveTra;
using TORREBEX.WPF.Core;
using Xunit;

namespace Backend.Tests.T2
{
    /// <summary>
    /// The trading-server stand-in with the client's function table, and UcfContext.T2 connected to it as the
    /// client's start does. UcfContext.T2 is one per process: tests that use it join the "T2" collection.
    /// </summary>
    public sealed class T2ClientFixture : IDisposable
    {
        public BuiltProgram Server { get; }

        public T2ClientFixture()
        {
            Server = new BuiltProgram("stubs/T2Server", "T2Server.dll", null, "0", Path.Combine(AppContext.BaseDirectory, "Config", "sys", "T2Function.xml"));
            Server.WaitFor("listening on ");
            Environment.SetEnvironmentVariable("T2SDK_SERVERS", Server.Text.Split('\n')[0].Split(' ')[^1]);
            UcfContext.T2.InitT2Connect(@"Frame\t2sdk.ini", 5000);
        }

        /// <summary>Publishes one MC2 message through the server's publish function.</summary>
        public static void Publish(string topic, params (string Name, string Value)[] fields)
        {
            List<string> names = new List<string> { "topic" };
            List<object> values = new List<object> { topic };
            foreach ((string name, string value) in fields)
            {
                names.Add(name);
                values.Add(value);
            }
            UcfContext.T2.GetDataTable(UcfContext.T2.GetT2Esbmsg(620001), names, values);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    [CollectionDefinition("T2")]
    public class T2Collection : ICollectionFixture<T2ClientFixture>
    {
    }
}
