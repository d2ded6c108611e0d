using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using ZalroTor.AmemberProduct;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program as the example does, with the licence server stand-in on a free loopback port
/// and PlayerPrefs in a temporary file.
/// </summary>
public abstract class AppTest
{
    protected static readonly string ServerUrl = FreeUrl();
    protected static readonly string ClosedUrl = FreeUrl();
    readonly StringWriter output = new StringWriter();

    static AppTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        LicenseServer.Start(ServerUrl);
        Scenes.Register();
    }

    protected AppTest()
    {
        Environment.SetEnvironmentVariable("LICENSE_SERVER_URL", ServerUrl);
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    static string FreeUrl()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return "http://127.0.0.1:" + port + "/";
    }

    /// <summary>
    /// What the program printed while it started or ran the commands.
    /// </summary>
    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var command in commands)
        {
            if (command == "start") Program.Start();
            else Program.Execute(command);
        }
        return output.ToString();
    }

    /// <summary>
    /// Agrees, skips the key and loads "Main", with product 385 marked paid by this call alone.
    /// </summary>
    protected string StartMain()
    {
        AmemberStore.Singleton.SetPaidForTest("385", true);
        try
        {
            return Run("start", "click AgreeToggle", "click LicenseOk", "click KeyCancel");
        }
        finally
        {
            AmemberStore.Singleton.SetPaidForTest("385", false);
        }
    }

    protected static T Find<T>(string path) => GameObject.Find(path).GetComponent<T>();
}
