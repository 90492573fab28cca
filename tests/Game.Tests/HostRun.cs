using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the built host (example/Host) in a child process, a fresh game each time, with a command script on its
/// stdin and its save folder in GAME_DATA_DIR (hostDir: a copy of the host with a layout variant); returns all that it printed.
/// </summary>
public static class HostRun
{
    public static string Run(string script, string dataDir = null, string hostDir = null)
    {
        dataDir ??= NewDataDir();
        var info = new ProcessStartInfo("dotnet", Path.Combine(hostDir ?? AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = dataDir,
        };
        info.Environment["GAME_DATA_DIR"] = dataDir;
        using (Process p = Process.Start(info))
        {
            var output = p.StandardOutput.ReadToEndAsync();
            var error = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(script);
            p.StandardInput.Close();
            p.WaitForExit();
            return output.Result + error.Result;
        }
    }

    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}
