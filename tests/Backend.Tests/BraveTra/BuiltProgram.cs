using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Backend.Tests.BraveTra
{
    /// <summary>A process started with dotnet from a built project of this repository, its output collected.</summary>
    public sealed class BuiltProgram : IDisposable
    {
        /// <summary>
        /// The folder above the test's output folder; for bin/Debug/net10.0 this is Debug, so built
        /// programs are looked up in the same configuration.
        /// </summary>
        private static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
        private static readonly string Root = FindRoot();

        private readonly List<string> lines = new List<string>();
        public Process Process { get; }

        public BuiltProgram(string project, string assembly, IDictionary<string, string> environment, params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            start.ArgumentList.Add(Output(project, assembly));
            foreach (string arg in args) start.ArgumentList.Add(arg);
            foreach (KeyValuePair<string, string> pair in environment ?? new Dictionary<string, string>()) start.Environment[pair.Key] = pair.Value;
            Process = Process.Start(start);
            // Adds each line under the lock and pulses all waiters, so a WaitFor sleeping on the
            // list rechecks its count.
            Process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (lines) { lines.Add(e.Data); Monitor.PulseAll(lines); } };
            Process.BeginOutputReadLine();
        }

        public static string Output(string project, string assembly)
        {
            // Example: Output("stubs/T2Server", "T2Server.dll") gives
            // Root/stubs/T2Server/bin/Debug/net10.0/T2Server.dll in a Debug build.
            return Path.Combine(Root, project, "bin", Configuration, "net10.0", assembly);
        }

        public string Text
        {
            get { lock (lines) return string.Join("\n", lines); }
        }

        public int Count(string text)
        {
            lock (lines) return lines.Count(l => l.Contains(text));
        }

        /// <summary>Waits until <paramref name="count"/> lines contain the text.</summary>
        public void WaitFor(string text, int count = 1, int timeoutMs = 20000)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (lines)
            {
                // The count is rechecked after every wake-up, because each new line pulses the
                // waiters, not only a matching line.
                while (lines.Count(l => l.Contains(text)) < count)
                {
                    // The remaining time is recomputed on each pass; once it reaches zero the
                    // assertion fails and shows every line collected so far.
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    Assert.True(left > 0, "no \"" + text + "\" in:\n" + string.Join("\n", lines));
                    // Wait releases the lock while sleeping, which lets the output handler add
                    // lines.
                    Monitor.Wait(lines, left);
                }
            }
        }

        public void Command(string line)
        {
            Process.StandardInput.WriteLine(line);
            Process.StandardInput.Flush();
        }

        public int WaitExit(int timeoutMs = 20000)
        {
            Assert.True(Process.WaitForExit(timeoutMs), "still running:\n" + Text);
            // The untimed WaitForExit also waits for the asynchronous output to finish, so Text is
            // complete after this returns.
            Process.WaitForExit();
            return Process.ExitCode;
        }

        /// <summary>Index of the first line containing the text, -1 when none.</summary>
        public int IndexOf(string text)
        {
            lock (lines) return lines.FindIndex(l => l.Contains(text));
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, which includes a task host that a scheduler
            // started.
            if (!Process.HasExited) Process.Kill(true);
            Process.Dispose();
        }

        private static string FindRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Backend.sln"))) dir = dir.Parent;
            return dir.FullName;
        }
    }

    /// <summary>The trading-server stand-in the hosts connect to, one for the test class.</summary>
    public sealed class T2ServerFixture : IDisposable
    {
        public BuiltProgram Server { get; }
        public string Address { get; }

        public T2ServerFixture()
        {
            Server = new BuiltProgram("stubs/T2Server", "T2Server.dll", null, "0");
            Server.WaitFor("listening on ");
            // The address is the last space-separated word of the first line containing "listening
            // on ".
            Address = Server.Text.Split('\n').First(l => l.Contains("listening on ")).Split(' ').Last();
        }

        /// <summary>Starts the scheduler stand-in, which starts the task host with the sample task.</summary>
        public BuiltProgram Schedule(string name, params string[] options)
        {
            // The scheduler gets the task host dll, the sample task dll and --name, followed by
            // any extra options of the test.
            string[] args = new[]
            {
                BuiltProgram.Output("003_BraveTra", "BraveTra.dll"),
                BuiltProgram.Output("stubs/SampleTask", "BraveTra.TaskSample.dll"),
                "--name", name
            }.Concat(options).ToArray();
            return new BuiltProgram("stubs/Scheduler", "Scheduler.dll", new Dictionary<string, string> { ["T2SDK_SERVERS"] = Address }, args);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
