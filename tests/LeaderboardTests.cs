/*
 * Tests the high-score scene end to end by pointing HttpClient's default proxy at a local port,
 * opening scene 4 with a scoreManager that carries a run's time and death count, then reading the
 * UI through the Play helpers. The first test starts a server process from dreamlo.dll on a free
 * port and polls until it accepts connections before opening the scene. The second test leaves its
 * free port with nothing listening, so the requests fail.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using static Play;

// The high-score screen through HighScoreManager, its requests sent by proxy to the dreamlo stand-in.
public class LeaderboardTests
{
    /// <summary>
    /// Binding to port 0 makes the operating system choose an unused port. The listener is stopped
    /// so a server can take that port, or so it stays empty.
    /// </summary>
    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// A completed connection means something accepts on the port. A refused connection throws
    /// SocketException, which reads as not listening.
    /// </summary>
    static bool Listening(int port)
    {
        try
        {
            new TcpClient("127.0.0.1", port).Dispose();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    // The high-score scene after a run of that many seconds and restarts.
    static void OpenHighScores(int port, float seconds, int restarts)
    {
        // Set before Open, so requests through HttpClient's default proxy go to the chosen local
        // port.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        Open(4, 0);
        // Created after Open, whose first step is Host.Reset.
        scoreManager run = new GameObject("scoreManager").AddComponent<scoreManager>();
        run.totalTime = seconds;
        run.deathCount = restarts;
        Host.Frame();
    }

    static void Submit(string name)
    {
        Find<UnityEngine.UI.InputField>("NameField").text = name;
        Assert.True(Host.Click("Submit"));
    }

    [Fact]
    public void AnUploadedRunShowsInTheRowsAndItsNameIsThenTaken()
    {
        int port = FreePort();
        string server = Path.Combine(AppContext.BaseDirectory, "dreamlo.dll");
        using Process dreamlo = Process.Start(new ProcessStartInfo("dotnet", server + " " + port) { RedirectStandardOutput = true });
        try
        {
            // Polls up to 100 times at 100 ms, about ten seconds. The test carries on even if the
            // server never comes up.
            for (int i = 0; i < 100 && !Listening(port); i++)
                Thread.Sleep(100);
            OpenHighScores(port, 65.4f, 3);
            Assert.Equal("Loading", Text("row1 name"));
            Until(() => Text("row1 name") != "Loading");
            // A freshly started server has no scores, so the first row turns empty once the
            // response arrives.
            Assert.Equal("", Text("row1 name"));

            Submit("ann");
            Until(() => Text("row1 name") == "ann");
            // A run of 65.4 seconds shows as "65" and its 3 restarts as "3".
            Assert.Equal(("3", "65"), (Text("row1 deaths"), Text("row1 time")));
            // Submitting the same name a second time must be rejected.
            Submit("ann");
            Assert.Equal("error: name taken", Text("Error"));
        }
        finally
        {
            // Runs in finally so the server process does not outlive a failing assertion.
            dreamlo.Kill();
        }
    }

    [Fact]
    public void AServerThatIsDownAndTooManyDeathsShowErrors()
    {
        // Nothing listens on this port, so the proxy connection fails.
        OpenHighScores(FreePort(), 65, 1000);
        Until(() => Text("Error").StartsWith("error: "));
        // After the failed fetch, the rows keep their loading text.
        Assert.Equal("Loading", Text("row1 name"));
        Submit("bob");
        // Checked straight after the click, with no further frames run.
        Assert.Equal("error: too many deaths", Text("Error"));
    }
}
