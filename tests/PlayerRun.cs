using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

// Runs the player (stubs/Player) as its own process on a command script and returns what it printed.
public static class PlayerRun
{
    public static string NewData(string prefs = null)
    {
        string dir = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        if (prefs != null) File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), prefs);
        return dir;
    }

    public static string Run(string script, string data = null, string options = "", string hostMap = null)
    {
        var info = new ProcessStartInfo("dotnet", $"\"{typeof(Program).Assembly.Location}\" --data \"{data ?? NewData()}\" {options}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        if (hostMap != null) info.Environment["WWW_HOST_MAP"] = hostMap;
        using var process = Process.Start(info);
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(script.Replace(";", "\n") + "\n");
        process.StandardInput.Close();
        process.WaitForExit(120000);
        return output.Result;
    }

    // The output cut at each echoed command: [i] is the i-th command with what it printed.
    public static string[] Steps(string script, string data) => Regex.Split(Run(script, data), "^> ", RegexOptions.Multiline);

    // No error or exception was logged, and every button or object a command named was there.
    public static void Clean(string[] steps) =>
        Xunit.Assert.DoesNotMatch(@"\[(error|exception)\]|\[player\] no ", string.Join("", steps));
}
