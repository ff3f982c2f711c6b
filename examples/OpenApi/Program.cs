/*
 * The program runs twice. The first run, in the default domain, writes the open-API address, key
 * and secret as appSettings to a configuration file. It then runs this same assembly again in a
 * new domain named OpenApi that uses that file. The second run, recognised by its domain name,
 * calls StockHelper's queries and an order with console output muted, and then prints the results.
 */
using System;
using System.IO;
using OBDAVIK.OpenApiUty;

// Usage: mono OpenApiExample.exe http://127.0.0.1:PORT/ [key] [secret]
// Points StockHelper's app settings at the given open-API address and prints a few results.
static class Program
{
    static int Main(string[] args)
    {
        // The domain name marks the second pass; that pass's exit code comes back as the return
        // value of ExecuteAssembly.
        if (AppDomain.CurrentDomain.FriendlyName != "OpenApi")
        {
            // StockHelper reads its settings once, so they are written to a configuration file and
            // the rest runs in a new domain that loads it.
            var key = args.Length > 1 ? args[1] : "open-api-key";
            var secret = args.Length > 2 ? args[2] : "open-api-secret";
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OpenApiExample.settings.config");
            // {0}, the first argument, fills all three domain settings, so securities, token and
            // quote requests go to one address.
            File.WriteAllText(file, string.Format(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration><appSettings>" +
                "<add key=\"OpenApi.SecuDomain\" value=\"{0}\"/><add key=\"OpenApi.TokenDomain\" value=\"{0}\"/>" +
                "<add key=\"OpenApi.QuoteDomain\" value=\"{0}\"/><add key=\"OpenApi.Key\" value=\"{1}\"/>" +
                "<add key=\"OpenApi.Secret\" value=\"{2}\"/></appSettings></configuration>", args[0], key, secret));
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = file };
            // The arguments are passed on unchanged, so the child run sees the same address, key
            // and secret.
            return AppDomain.CreateDomain("OpenApi", null, setup).ExecuteAssembly(typeof(Program).Assembly.Location, args);
        }

        var output = Console.Out;
        Console.SetOut(TextWriter.Null); // the clients write every request to the console
        var balance = StockHelper.BalanceFastQuery();
        var positions = StockHelper.GetStockPosition("");
        var real = StockHelper.GetStockReal("600000.SS");
        // order holds Entrust's result for 100 shares of 600000 at 10.00, printed below with the
        // count of cancellable orders.
        var order = StockHelper.Entrust(EntrustType.Buy, "600000", 10.00m, 100);
        var open = StockHelper.EntrustQuery();
        var wizard = StockHelper.WizardQuery("6000");
        var news = StockHelper.GetCompanyNewsInfo("600000.SS");
        Console.SetOut(output);

        Console.WriteLine("balance: current {0}, enable {1}, market value {2}", balance.current_balance, balance.enable_balance, balance.market_value);
        foreach (var p in positions)
            Console.WriteLine("position: {0} {1} {2} shares, cost {3}, last {4}", p.stock_code, p.stock_name, p.current_amount, p.cost_price, p.last_price);
        // GetStockReal may give null, and then the quote line is skipped.
        if (real != null) Console.WriteLine("quote 600000.SS: {0} last {1} open {2} high {3} low {4}", real.prod_name, real.last_px, real.open_px, real.high_px, real.low_px);
        Console.WriteLine("buy 100 x 600000 at 10.00: order {0}; cancellable orders: {1}", order, open.Count);
        foreach (var item in wizard) Console.WriteLine("wizard: {0}", item);
        foreach (var n in news) Console.WriteLine("news {0}: {1}", n.date, n.title);
        return 0;
    }
}
