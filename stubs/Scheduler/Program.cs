// Stand-in for the task scheduler that starts BraveTra task hosts, one process per task, and drives them
// over TCP with the packets of BraveTra.Common.Communication (frame layout in DataPacker).
// Usage: Scheduler <host: BraveTra.dll or BraveTra exe> <task dll> [--name N] [--class C] [--steps N]
//                  [--step-ms N] [--fail] [--operator X] [--auto True|False] [--unreachable]
// It copies the task DLL into the host's Lib/, listens on 127.0.0.1 (a free port; --unreachable closes it
// before the host starts), starts the host with URL-encoded arguments (the operator and auto-start as they
// are, as the host reads them) and stdin kept open, answers the identity packet with reply status 0, prints
// every packet, acknowledges exit requests, and prints the host's output as "host| ...". Commands on stdin:
// stop (停止任务), quit (调度器退出), drop (close the socket), close (close the host's stdin). It ends
// when the host ends: "host exit code N".
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BraveTra.Common;
using BraveTra.Common.Communication;

namespace Scheduler
{
    public static class Program
    {
        private static HSSocket connection;
        private static string taskID = "";
        private static string taskOperator;
        private static bool autoStart;

        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            string host = Path.GetFullPath(args[0]);
            string taskDll = Path.GetFullPath(args[1]);
            Dictionary<string, string> options = new Dictionary<string, string>();
            for (int i = 2; i < args.Length; i++)
            {
                bool flag = i + 1 >= args.Length || args[i + 1].StartsWith("--");
                options[args[i]] = flag ? "true" : args[++i];
            }
            string Option(string name, string fallback) => options.TryGetValue(name, out string value) ? value : fallback;
            taskOperator = Option("--operator", "admin");
            autoStart = bool.Parse(Option("--auto", "True"));

            Deploy(taskDll, Path.Combine(Path.GetDirectoryName(host), ConfigConst.TaskDllFolder));

            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            if (options.ContainsKey("--unreachable")) listener.Stop();
            else new Thread(() => Accept(listener)) { IsBackground = true }.Start();

            string group = JsonConvertHelper.ObjectToJson(new TaskGroup { GroupOrder = 1, GroupName = "SampleGroup" });
            string content = JsonConvertHelper.ObjectToJson(new Dictionary<string, object>
            {
                ["Steps"] = int.Parse(Option("--steps", "3")),
                ["StepMs"] = int.Parse(Option("--step-ms", "50")),
                ["Fail"] = options.ContainsKey("--fail")
            });
            string config = JsonConvertHelper.ObjectToJson(new TaskConfig
            {
                Order = 1,
                TaskName = Option("--name", "Sample"),
                TaskDllName = Path.GetFileName(taskDll),
                TaskClassName = Option("--class", "SampleTask"),
                TaskConfigContent = content
            });

            bool isDll = host.EndsWith(".dll", StringComparison.OrdinalIgnoreCase);
            ProcessStartInfo start = new ProcessStartInfo(isDll ? "dotnet" : host)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            if (isDll) start.ArgumentList.Add(host);
            foreach (string arg in new[] { "127.0.0.1", "127.0.0.1", port.ToString(), group, config })
                start.ArgumentList.Add(WebUtility.UrlEncode(arg));
            start.ArgumentList.Add(taskOperator);
            start.ArgumentList.Add(autoStart.ToString());

            Process process = Process.Start(start);
            Console.WriteLine("started host pid " + process.Id + ", scheduler port " + port);
            process.OutputDataReceived += (sender, e) => { if (e.Data != null) Console.WriteLine("host| " + e.Data); };
            process.BeginOutputReadLine();
            new Thread(() => Commands(process)) { IsBackground = true }.Start();

            process.WaitForExit();
            Console.WriteLine("host exit code " + process.ExitCode);
            return process.ExitCode;
        }

        /// <summary>Copies the task DLL into the host's Lib/ unless the same build is there already.</summary>
        private static void Deploy(string taskDll, string lib)
        {
            Directory.CreateDirectory(lib);
            string target = Path.Combine(lib, Path.GetFileName(taskDll));
            DateTime built = File.GetLastWriteTimeUtc(taskDll);
            if (File.Exists(target) && File.GetLastWriteTimeUtc(target) == built) return;
            // Copy beside it and rename, so a host that has the old file open keeps it.
            string temp = target + "." + Environment.ProcessId;
            File.Copy(taskDll, temp, true);
            File.SetLastWriteTimeUtc(temp, built);
            File.Move(temp, target, true);
        }

        private static void Accept(TcpListener listener)
        {
            connection = new HSSocket(listener.AcceptSocket());
            listener.Stop();
            connection.OnReceived += OnReceived;
            connection.OnSocketDroped += (sender, e) => Console.WriteLine("connection dropped by the host");
            connection.Start();
        }

        private static void OnReceived(object sender, SocketReceiveArgs e)
        {
            HSSocket socket = (HSSocket)sender;
            Dictionary<string, object> body = DataPacker.Unpack((byte[])e.Data[2]);
            switch ((PackFunc)(int)e.Data[1])
            {
                case PackFunc.身份标识:
                    taskID = body["任务ID"].ToString();
                    Console.WriteLine("identity " + taskID);
                    socket.Send(new ReplyDataPacker(0, "").ToBytes());
                    break;
                case PackFunc.任务状态上报:
                    Console.WriteLine("status " + body["报告状态"] + ": " + body["报告信息"]);
                    if (!string.IsNullOrEmpty(body["异常信息"] as string)) Console.WriteLine("exception: " + body["异常信息"]);
                    break;
                case PackFunc.日志上报:
                    Console.WriteLine("log " + body["日志"]);
                    break;
                case PackFunc.退出进程:
                    Console.WriteLine("exit request");
                    socket.Send(new TaskDataPacker((int)PackFunc.退出进程应答, taskID, "", autoStart).ToBytes());
                    break;
                default:
                    Console.WriteLine("function " + e.Data[1]);
                    break;
            }
        }

        private static void Commands(Process process)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    switch (line.Trim())
                    {
                        case "stop":
                            connection.Send(new TaskDataPacker((int)PackFunc.停止任务, taskID, taskOperator, autoStart).ToBytes());
                            break;
                        case "quit":
                            connection.Send(new TaskDataPacker((int)PackFunc.调度器退出, taskID, taskOperator, autoStart).ToBytes());
                            break;
                        case "drop":
                            connection.Dispose();
                            break;
                        case "close":
                            process.StandardInput.Close();
                            break;
                    }
                    Console.WriteLine("sent " + line.Trim());
                }
                catch (Exception ex)
                {
                    Console.WriteLine(line.Trim() + " failed: " + ex.Message);
                }
            }
        }
    }
}
