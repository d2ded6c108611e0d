// Stand-in for the licence server, which cannot be had: it listens on a loopback URL and refuses
// every request with status 403.
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class LicenseServer
{
    public static HttpListener Start(string url)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                context.Response.StatusCode = 403;
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("License key is not valid"));
                context.Response.Close();
            }
        });
        return listener;
    }

    static void Main(string[] args)
    {
        Start(args[0]);
        Console.WriteLine("licence server stand-in listening on " + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }
}
