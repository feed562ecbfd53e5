using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

public class RelayTests
{
    static string NewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "relay" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Runs the commands with the program's working folder in dir, where COM1 may stand
    static void InFolder(string dir, Action run)
    {
        string cwd = Environment.CurrentDirectory;
        Environment.CurrentDirectory = dir;
        try { run(); }
        finally { Environment.CurrentDirectory = cwd; }
    }

    [Fact]
    public void RelayCommandsReachTheBoardByteForByte()
    {
        string dir = NewFolder();
        // a pty pair: COM1 for the program, the other end copied by socat into a file
        Process board = Process.Start("socat", "-u pty,link=" + dir + "/COM1,raw,echo=0 OPEN:" + dir + "/received,creat");
        for (int i = 0; i < 100 && !File.Exists(dir + "/COM1"); i++) Thread.Sleep(50);

        InFolder(dir, () =>
        {
            clsRelayControl relay = new clsRelayControl();
            relay.RelayOn(1, 2);
            relay.RelayOn(3);
            relay.RelayOn(4);
            relay.RelayAllOff(0);
            relay.Dispose();
        });

        List<byte> expected = new List<byte>();
        foreach (string command in new[] { "!RC4\x01R\x02\x01", "!RC4\x00R\x03\x01", "!RC4\x01R\x00\x01", "!RC4\x00X" })
            expected.AddRange(Encoding.ASCII.GetBytes(command));
        byte[] received = new byte[0];
        for (int i = 0; i < 100 && received.Length < expected.Count; i++)
        {
            Thread.Sleep(50);
            received = File.ReadAllBytes(dir + "/received");
        }
        board.Kill();
        board.WaitForExit();
        Directory.Delete(dir, true);
        Assert.Equal(expected.ToArray(), received);
    }

    [Fact]
    public void WithNoBoardTheOpenErrorIsReported()
    {
        string dir = NewFolder();
        List<string> errors = new List<string>();
        InFolder(dir, () =>
        {
            clsRelayControl relay = new clsRelayControl();
            relay.ErrorMessage += (r, message) => errors.Add(message);
            Assert.False(relay.Open());
            relay.RelayOn(0, 1);
            Assert.False(relay.IsOpen);
            relay.Dispose();
        });
        Directory.Delete(dir, true);
        Assert.NotEmpty(errors);
        Assert.All(errors, e => Assert.StartsWith("Port.Open()", e));
    }
}
