/*
 * Tests the launcher download and WWW1 against a one-request HTTP server on loopback, with the
 * Storage setting pointed at it. A served file must be saved as Launcher.exe under
 * OGPFolder.CURRENT, with full progress and exactly one EndMsg. A 404 must be logged to the
 * console and never end. WWW1 must pass a 404 to its error callback.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using OGPLauncher.Properties;
using Xunit;

public class LauncherDownloadTests
{
    /// <summary>
    /// A storage server on 127.0.0.1 for one request: OGPLauncher.exe gets launcher, anything else 404.
    /// </summary>
    static string Serve(byte[] launcher)
    {
        // Port 0 lets the OS pick a free port; the probe is stopped so HttpListener can bind the
        // same number.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        string prefix = "http://127.0.0.1:" + port + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        // Only one request is answered per Serve call.
        ThreadPool.QueueUserWorkItem(_ =>
        {
            HttpListenerContext context = listener.GetContext();
            if (launcher != null && context.Request.Url.AbsolutePath == "/OGPLauncher.exe")
            {
                context.Response.ContentLength64 = launcher.Length;
                context.Response.OutputStream.Write(launcher, 0, launcher.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        });
        return prefix;
    }

    [Fact]
    public void RequestSavesTheServedLauncherWithFullProgress()
    {
        // 3 MiB plus 17 bytes, so the size is not a round block; seed 1 keeps the bytes
        // repeatable.
        byte[] launcher = new byte[3 * 1024 * 1024 + 17];
        new Random(1).NextBytes(launcher);
        Settings.Default["Storage"] = Serve(launcher);
        int ends = 0;
        ManualResetEvent done = new ManualResetEvent(false);
        OGPGetLauncher.Ins.EndMsg = () => { ends++; done.Set(); };

        OGPGetLauncher.Ins.Request();

        Assert.True(done.WaitOne(10000));
        Assert.Equal(launcher, File.ReadAllBytes(OGPFolder.CURRENT + "Launcher.exe"));
        Assert.Equal(launcher.Length, OGPGetLauncher.Ins.PROGRESS.Max);
        Assert.Equal(OGPGetLauncher.Ins.PROGRESS.Max, OGPGetLauncher.Ins.PROGRESS.Current);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void NotFoundIsLoggedAndNeverEnds()
    {
        Settings.Default["Storage"] = Serve(null);
        bool ended = false;
        OGPGetLauncher.Ins.EndMsg = () => ended = true;
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured; the loop polls up to 200 times at 50 ms, about 10 s, for the
        // 404 text.
        Console.SetOut(log);
        try
        {
            OGPGetLauncher.Ins.Request();
            for (int i = 0; i < 200 && !log.ToString().Contains("404"); i++)
            {
                Thread.Sleep(50);
            }
        }
        finally
        {
            // Restored in finally so later tests write to the real console again.
            Console.SetOut(console);
        }

        Assert.Contains("404", log.ToString());
        Assert.False(ended);
    }

    [Fact]
    public void Www1ErrorStatusReachesTheErrorCallBack()
    {
        string error = null;
        ManualResetEvent done = new ManualResetEvent(false);
        WWW1 www = new WWW1(Serve(null) + "Version.cfg");
        www.Set(_ => done.Set(), e => { error = e; done.Set(); });

        www.Start();

        Assert.True(done.WaitOne(10000));
        Assert.Contains("404", error);
    }
}
