using System.IO;
using UnityEngine;

/// <summary>
/// Where asset bundles are: a downloaded update (under the persistent data folder) wins over the copy
/// packaged with the game (streaming assets).
/// </summary>
public class IOTools
{
    public static string abSuffix = ".ab";

    public static bool IsResInUpdateDir(string name)
    {
        return File.Exists(getUpdateResPath(name));
    }

    public static string getUpdateResPath(string name)
    {
        return Path.Combine(Application.persistentDataPath, "res", name);
    }

    public static string GetPackageResPath(string name)
    {
        return Path.Combine(Application.streamingAssetsPath, name);
    }
}
