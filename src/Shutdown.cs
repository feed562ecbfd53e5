using System;
using System.Diagnostics;

/// <summary>
/// Shutdown ends the program at the scheduled shutdown or restart time of day ("HH:mm", empty for none)
/// and then asks Windows to power off or restart.
/// </summary>
public static class Shutdown
{
    static DateTime shutdownAt = DateTime.MaxValue;
    static DateTime restartAt = DateTime.MaxValue;
    static string command = "";

    public static void InitTimes(string ShutdownTime, string RestartTime)
    {
        InitTimes(ShutdownTime, RestartTime, DateTime.Now);
    }

    internal static void InitTimes(string ShutdownTime, string RestartTime, DateTime Now)
    {
        shutdownAt = NextTime(ShutdownTime, Now);
        restartAt = NextTime(RestartTime, Now);
        command = "";
    }

    // The next moment, from Now on, that the clock shows Time; a time already past waits for the next day
    static DateTime NextTime(string Time, DateTime Now)
    {
        DateTime t;
        if (!DateTime.TryParseExact(Time.Trim(), "H:mm", null, System.Globalization.DateTimeStyles.None, out t))
            return DateTime.MaxValue;
        DateTime Result = Now.Date + t.TimeOfDay;
        if (Result < Now)
            Result = Result.AddDays(1);
        return Result;
    }

    public static bool Check()
    {
        return Check(DateTime.Now);
    }

    internal static bool Check(DateTime Now)
    {
        if (Now >= shutdownAt)
            command = "/s /t 0";
        else if (Now >= restartAt)
            command = "/r /t 0";
        return command != "";
    }

    public static void Run()
    {
        if (command != "")
            Process.Start("shutdown.exe", command);
    }
}
