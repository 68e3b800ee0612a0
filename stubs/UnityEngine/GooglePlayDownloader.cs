// Stand-in for the Google Play OBB downloader plug-in, which fetches the game's expansion file on
// an Android device. This machine plays the device: EXTERNAL_STORAGE is its shared storage.
using System;
using System.IO;

public static class GooglePlayDownloader
{
    const string PACKAGE = "com.scalapendra.shooter";
    const int VERSION = 1;

    public static bool RunningOnAndroid()
    {
        return Environment.GetEnvironmentVariable("EXTERNAL_STORAGE") != null;
    }

    /// <summary>EXTERNAL_STORAGE/Android/obb/PACKAGE, or null when that storage is missing.</summary>
    public static string GetExpansionFilePath()
    {
        string storage = Environment.GetEnvironmentVariable("EXTERNAL_STORAGE");
        return Directory.Exists(storage) ? Path.Combine(storage, "Android", "obb", PACKAGE) : null;
    }

    public static string GetMainOBBPath(string expPath)
    {
        string main = Path.Combine(expPath, "main." + VERSION + "." + PACKAGE + ".obb");
        return File.Exists(main) ? main : null;
    }

    /// <summary>Stands in for the download: leaves the main expansion file as a finished one would.</summary>
    public static void FetchOBB()
    {
        string expPath = GetExpansionFilePath();
        Directory.CreateDirectory(expPath);
        File.WriteAllText(Path.Combine(expPath, "main." + VERSION + "." + PACKAGE + ".obb"), PACKAGE);
    }
}
