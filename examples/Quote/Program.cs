// Quote service example: logs in to the quote server named in Config/H5SdkConfig.xml (or on 127.0.0.1:PORT),
// prints a snapshot, then the pushes of a subscription for a few seconds, and logs out.
// Usage: Quote [port] [seconds] [appKey] [appSecret]
using System;
using System.IO;
using System.Threading;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using Alnonex.Service.H5Sdk;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length > 0)
        {
            string config = Path.Combine(Path.GetTempPath(), "H5SdkConfig-" + args[0] + ".xml");
            File.WriteAllText(config, File.ReadAllText(H5SdkConfigManager.ConfigFile).Replace("Port=\"9605\"", "Port=\"" + args[0] + "\""));
            H5SdkConfigManager.ConfigFile = config;
        }
        int seconds = args.Length > 1 ? int.Parse(args[1]) : 5;
        if (!H5ServiceCaller.H5LoginIn(args.Length > 2 ? args[2] : "quote-app", args.Length > 3 ? args[3] : "quote-secret", ""))
        {
            Console.WriteLine("login failed");
            return 1;
        }
        SpotData ag = H5ServiceCaller.GetSpotQuoteOne("AG01", 1);
        Console.WriteLine("{0} {1} last {2} open {3} high {4} low {5} preclose {6} volume {7}", ag.ProdCode, ag.ProdName, ag.last, ag.open, ag.high, ag.low, ag.preClose, ag.vol);
        for (int i = 0; i < ag.bidInfos.Count; i++)
        {
            Console.WriteLine("  bid {0} x {1}   offer {2} x {3}", ag.bidInfos[i].Price, ag.bidInfos[i].Amount, ag.offerInfos[i].Price, ag.offerInfos[i].Amount);
        }
        H5ServiceCaller.OverSpotSubList(new[] { new SpotSecu("AG01", 1), new SpotSecu("SB01", 1) },
            d => Console.WriteLine("push {0} last {1} change {2}% volume {3}", d.ProdCode, d.last, d.chgPct, d.vol));
        Thread.Sleep(seconds * 1000);
        H5ServiceCaller.H5LoginOut();
        return 0;
    }
}
