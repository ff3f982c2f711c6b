// Sends one session of behaviour statistics to the collector given as the first argument.
// Usage: BehaviorStat <collector url> [appKey] [secretCode]
using System;
using TORREBEX.BehaviorStat;

namespace BehaviorStatExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var manager = new StatManager { ServerUrl = args[0] };
            var app = new BSAppInfo(args.Length > 1 ? args[1] : "demo-key", args.Length > 2 ? args[2] : "demo-secret", "1.0.0");
            Console.WriteLine("Init: " + manager.Init(app));
            Console.WriteLine("SendUserInfo: " + manager.SendUserInfo(new BSUserInfo("u1", "demo user")));
            Console.WriteLine("SendPageInfo: " + manager.SendPageInfo(new BSPageInfo("home", PageMode.Start)));
            Console.WriteLine("SendCustomInfo: " + manager.SendCustomInfo(new BSCustomInfo("buy-click") { Duartion = 120 }));
            Console.WriteLine("Finish: " + manager.Finish());
        }
    }
}
