using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the built host (example/Host) in a child process, a fresh game each time, with a command script on its
/// stdin and its save folder in GAME_DATA_DIR (hostDir: a copy of the host with a layout variant; tz: its time zone); returns all that it printed.
/// Also the helpers the tests share: save seeds, a command's output, host copies and in-process frames.
/// </summary>
public static class HostRun
{
    // One section of stage 1: onto it and left, where the two enemies come to the weapon and are pushed off the left
    // edge; then back to the middle and up over the bridge.
    public const string Section = "drag 375 400 275 400 10\nframes 12\nrelease\nframes 220\n" +
                                  "drag 375 400 445 470 10\nframes 25\nrelease\nframes 50\ndrag 375 400 375 500 10\n";

    // Stage 1 started and played to its end: both sections cleared and passed, the win page open.
    public const string WinStage1 = "click MainWindow/main/touchBeginLoader\nframes 60\ndrag 375 400 375 500 10\nframes 30\n" +
                                    "release\nframes 50\n" + Section + "frames 300\nrelease\nframes 50\n" + Section + "frames 360\n";

    public static string Run(string script, string dataDir = null, string hostDir = null, string tz = null)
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
        if (tz != null)
        {
            info.Environment["TZ"] = tz;
        }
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

    // A copy of the built host whose boot scene has the text `from` (it must be there) replaced by `to`, as the
    // inspector would set it.
    public static string CopyWithScene(string from, string to)
    {
        string dir = NewDataDir(), bin = AppContext.BaseDirectory;
        foreach (string f in new[] { "Host.dll", "Host.deps.json", "Host.runtimeconfig.json", "Game.dll", "Stubs.dll" })
        {
            File.Copy(Path.Combine(bin, f), Path.Combine(dir, f));
        }
        Directory.CreateSymbolicLink(Path.Combine(dir, "Resources"), Path.Combine(bin, "Resources"));
        Directory.CreateDirectory(Path.Combine(dir, "Scenes"));
        string scene = File.ReadAllText(Path.Combine(bin, "Scenes", "Main.scene"));
        if (!scene.Contains(from))
        {
            throw new InvalidDataException("the boot scene has no " + from);
        }
        File.WriteAllText(Path.Combine(dir, "Scenes", "Main.scene"), scene.Replace(from, to));
        return dir;
    }

    // A new save folder whose save holds the given intData entries ("key,value|" each), e.g. "1000,4|" for stage 4.
    public static string Seed(string intData)
    {
        string dir = NewDataDir();
        File.WriteAllText(Path.Combine(dir, "playerprefs.json"),
            "{\"999999_allcfg_raw\":\"{\\\"list\\\":[{\\\"key\\\":\\\"intData\\\",\\\"value\\\":\\\"" + intData + "\\\"}]}\"}");
        return dir;
    }

    // What the game printed for the nth run of a command (the command's line, its logs and the screen after it).
    public static string Step(string output, string command, int nth = 0)
    {
        return output.Split("\n> ").Where(s => s.StartsWith(command)).ElementAt(nth);
    }

    // For the tests that run the game in-process: n frames of 1/60 s.
    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            UnityEngine.EngineLoop.Frame(1f / 60);
        }
    }

    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}
