// Starts the ad list host stand-in: dotnet run --project stubs/AdServer -- <ads.json> [port]
using System;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: AdServer <ads.json> [port]");
            return 2;
        }
        AdMessage message = AdServer.Read(args[0]);
        using (AdServer server = new AdServer(message, args.Length > 1 ? int.Parse(args[1]) : 0))
        {
            Console.WriteLine("Serving " + message.ADItemMessages.Count + " ads on 127.0.0.1:" + server.Port + "; set http_proxy=" + server.Proxy);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }
        return 0;
    }
}
