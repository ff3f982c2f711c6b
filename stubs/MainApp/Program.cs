// Stand-in for the client's main program, which TORREBEX.UpdateManager restarts after an update.
// It carries a file version (the updater names its backups after it) and records each start as a
// line in MainApp.started beside itself.
using System;
using System.IO;

namespace MainApp
{
    static class Program
    {
        static int Main(string[] args)
        {
            string record = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MainApp.started");
            File.AppendAllText(record, string.Format("{0:yyyy-MM-dd HH:mm:ss} started in {1}{2}",
                DateTime.Now, Environment.CurrentDirectory, Environment.NewLine));
            return 0;
        }
    }
}
