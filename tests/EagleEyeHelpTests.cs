/*
 * Checks two helpers of EagleEyeHelpClass by their real effects: WriterLog must append exactly the
 * entry it returns to EagleEye.txt, and SendEMail must deliver mail to the SMTP host named by
 * SMTP_HOST. The mail test starts a local aiosmtpd server on port 25 and captures what it prints.
 * It waits until the port accepts connections, sends the mail, then polls the captured output for
 * the subject.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EagleEyeHelp;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection never run in parallel with each other.
/// </summary>
[Collection("SMTP")]
public class EagleEyeHelpTests
{
    [Fact]
    public void WriterLogAppendsEntryToEagleEyeTxt()
    {
        string before = File.Exists("EagleEye.txt") ? File.ReadAllText("EagleEye.txt") : "";
        string entry = EagleEyeHelpClass.WriterLog("disk full");
        Assert.Contains("disk full", entry);
        // Comparing the whole file with its earlier content plus the entry proves that nothing
        // else was written and that the entry ends with a newline.
        Assert.Equal(before + entry + Environment.NewLine, File.ReadAllText("EagleEye.txt"));
    }

    // Needs Debian's python3-aiosmtpd; SMTP_HOST points SendEMail at it on this machine (port 25).
    [Fact]
    public void SendEMailDeliversToSmtpHost()
    {
        var output = new StringBuilder();
        var psi = new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:25")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        using (var server = Process.Start(psi))
        {
            // The handler runs on another thread while Received reads the builder, so both sides
            // take the same lock.
            server.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            try
            {
                WaitForPort(25);
                Environment.SetEnvironmentVariable("SMTP_HOST", "127.0.0.1");
                EagleEyeHelpClass.SendEMail("alert 42", "eye test stopped");
                // Polls at most 50 times at 100 ms, about five seconds, before the final
                // assertion.
                for (int i = 0; i < 50 && !Received(output, "alert 42"); i++) Thread.Sleep(100);
                Assert.True(Received(output, "alert 42"), output.ToString());
            }
            finally
            {
                // Clearing SMTP_HOST and killing the server run even when the assertion fails, so
                // no variable or bound port is left behind.
                Environment.SetEnvironmentVariable("SMTP_HOST", null);
                server.Kill();
            }
        }
    }

    static bool Received(StringBuilder output, string text)
    {
        lock (output) return output.ToString().Contains(text);
    }

    static void WaitForPort(int port)
    {
        for (int i = 0; ; i++)
        {
            // A refused connection waits 100 ms. The filter stops catching once i reaches 50, so
            // the 51st failure escapes after about five seconds.
            try { using (new TcpClient("127.0.0.1", port)) return; }
            catch (SocketException) when (i < 50) { Thread.Sleep(100); }
        }
    }
}
