// The Main scene: the start menu and the update panel, against the update server stand-in.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Starts stubs/update-server on a free local port and points UPDATE_HOST at it.</summary>
public sealed class UpdateServer : IDisposable
{
    private readonly Process server;

    public UpdateServer()
    {
        int port = FreePort();
        server = Process.Start(new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1 --directory " + Path.Combine(GameTest.Repo, "stubs", "update-server")) { RedirectStandardError = true, RedirectStandardOutput = true });
        Url = "http://127.0.0.1:" + port + "/";
        Environment.SetEnvironmentVariable("UPDATE_HOST", Url);
        for (int i = 0; i < 100; i++)
        {
            try
            {
                // A successful connect means the server is listening; the probe client is closed
                // at once.
                new TcpClient("127.0.0.1", port).Dispose();
                return;
            }
            catch (SocketException)
            {
                System.Threading.Thread.Sleep(100);
            }
        }
    }

    public string Url { get; }

    /// <summary>
    /// Binding port 0 makes the OS choose an unused port, which is read and then released; it is
    /// free only at that moment.
    /// </summary>
    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        // As a class fixture this runs once, after the last MainTests test.
        server.Kill();
        server.Dispose();
    }
}

/// <summary>
/// IClassFixture makes xUnit share one UpdateServer across every test here, built before the first.
/// </summary>
public class MainTests : GameTest, IClassFixture<UpdateServer>
{
    private readonly UpdateServer server;

    public MainTests(UpdateServer server)
    {
        this.server = server;
        // UPDATE_HOST is process-wide and xUnit builds a new instance per test, so setting it here
        // undoes the override left by UnreachableUpdateHostQuitsAtStart.
        Environment.SetEnvironmentVariable("UPDATE_HOST", server.Url);
    }

    private static string Info
    {
        get { return Panel("StartPanel/InfoTX"); }
    }

    // Main 场景的根物体下按路径取 Text
    private static string Panel(string path)
    {
        // Split with a limit of 2 keeps the rest of a deeper path whole for Transform.Find, e.g.
        // "UpdatePanel/Text" gives root "UpdatePanel" and child "Text". A path without '/' has no
        // parts[1]; null comes back only when no root matches.
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in Engine.Roots)
        {
            if (root.name == parts[0])
            {
                return root.transform.Find(parts[1]).GetComponent<Text>().text;
            }
        }
        return null;
    }

    [Fact]
    public void PveShowsStoredGradeAndLoadsLevelHalfASecondLater()
    {
        Load("Main", grade: 3);
        Assert.True(Host.Click("PveBT"));
        Assert.Equal("当前难度等级3", Info);
        // The checks at 0.4 s and 0.6 s bracket the half-second delay: no Canvas-tagged object
        // yet, then one exists.
        Host.Wait(0.4f);
        Assert.Null(GameObject.FindWithTag("Canvas"));
        Host.Wait(0.2f);
        Assert.NotNull(GameObject.FindWithTag("Canvas"));
        Assert.Equal(3, GameManager.instance.grade);
    }

    [Fact]
    public void PveCreatesGradeZeroOnFirstRun()
    {
        // A null grade leaves no stored Grade key, so this covers the first-run path that creates
        // it at 0.
        Load("Main", grade: null);
        Host.Click("PveBT");
        Assert.Equal("当前难度等级0", Info);
        Assert.True(PlayerPrefs.HasKey("Grade"));
    }

    [Fact]
    public void ClearSetsGradeBackToZero()
    {
        Load("Main", grade: 4);
        Host.Click("ClearBT");
        Assert.Equal("当前难度等级0", Info);
        Assert.Equal(0, PlayerPrefs.GetInt("Grade"));
    }

    [Fact]
    public void ThanksFillsCredits()
    {
        Load("Main");
        Host.Click("ThanksBT");
        Assert.Equal("鸣谢名单\n张三", Panel("StartPanel/ThanksTX"));
    }

    [Fact]
    public void QuitRaisesQuitting()
    {
        Load("Main");
        // Guards that Load itself did not quit, so the click is what sets IsQuit.
        Assert.False(Host.IsQuit);
        Host.Click("QuitBT");
        Assert.True(Host.IsQuit);
    }

    [Fact]
    public void UpdatePanelShowsAnnouncementAndOkQuitsAfterTheProgramsDate()
    {
        Load("Main");
        // The panel is filled at load from the files the fixture serves.
        string text = Panel("UpdatePanel/Text");
        Assert.Contains("公告：西行传说2.0.1.3版本已发布", text);
        Assert.Contains("当前安装版本为2.0.1.3\n服务器最新版本为2.0.1.3", text);
        Assert.EndsWith("最新版更新日志：\n新增卡牌库筛选\n新增紫金铃连续卡牌\n修复AI一回合漏出卡牌\n", text);
        Assert.False(Host.IsQuit);
        Host.Click("OKBT");
        Assert.True(Host.IsQuit);
    }

    [Fact]
    public void UnreachableUpdateHostQuitsAtStart()
    {
        // A port nobody listens on makes the update request fail, and Load alone is expected to
        // quit.
        Environment.SetEnvironmentVariable("UPDATE_HOST", "http://127.0.0.1:" + UpdateServer.FreePort() + "/");
        Load("Main");
        Assert.True(Host.IsQuit);
    }
}
