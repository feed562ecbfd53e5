using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

public class ShutdownTests
{
    static readonly DateTime Evening = DateTime.Today.AddHours(22);

    [Fact]
    public void CheckTurnsTrueOnceTheTimeIsReached()
    {
        Shutdown.InitTimes("22:30", "", Evening);
        Assert.False(Shutdown.Check(Evening.AddMinutes(29)));
        Assert.True(Shutdown.Check(Evening.AddMinutes(30)));
        Shutdown.InitTimes("", "22:30", Evening);
        Assert.True(Shutdown.Check(Evening.AddMinutes(31)));
    }

    [Fact]
    public void ATimeAlreadyPastAtStartWaitsForTheNextDay()
    {
        Shutdown.InitTimes("21:00", "", Evening);
        Assert.False(Shutdown.Check(Evening.AddHours(1)));
        Assert.True(Shutdown.Check(Evening.AddHours(23)));
    }

    [Fact]
    public void EmptyTimesNeverEndTheProgram()
    {
        Shutdown.InitTimes("", "", Evening);
        Assert.False(Shutdown.Check(Evening.AddDays(3)));
    }

    [Theory]
    [InlineData("22:10", "", "/s /t 0")]
    [InlineData("", "22:10", "/r /t 0")]
    public void RunAsksShutdownExeToPowerOffOrRestart(string shutdownTime, string restartTime, string expected)
    {
        // a shutdown.exe first on PATH that writes down what it was asked
        string dir = Path.Combine(Path.GetTempPath(), "shutdown" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "/shutdown.exe", "#!/bin/sh\necho \"$*\" > \"$(dirname \"$0\")/asked\"\n");
        Process.Start("chmod", "+x " + dir + "/shutdown.exe").WaitForExit();
        string path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
        try
        {
            Shutdown.InitTimes(shutdownTime, restartTime, Evening);
            Assert.True(Shutdown.Check(Evening.AddMinutes(10)));
            Shutdown.Run();
            for (int i = 0; i < 100 && !File.Exists(dir + "/asked"); i++) Thread.Sleep(50);
            Thread.Sleep(100);
            Assert.Equal(expected + "\n", File.ReadAllText(dir + "/asked"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
            Directory.Delete(dir, true);
        }
    }
}
