/*
 * Runs the PreLoader scene under three EXTERNAL_STORAGE settings. With the variable unset it shows
 * the Android-only message, and with a folder that does not exist it shows the storage-unavailable
 * message. With an existing temp folder it offers a 150MB download with a visible button, and
 * clicking Download leads to Menu. The finally block clears the variable for later sessions.
 */
using System;
using System.IO;
using Xunit;

public class DownloadTests
{
    [Fact]
    public void DownloadScreenFetchesTheObbThenLoadsTheMenu()
    {
        string storage = Directory.CreateTempSubdirectory("storage").FullName;
        try
        {
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", null);
            Assert.Contains("Use GooglePlayDownloader only on Android device!", new Session("PreLoader").Show());
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", storage + "/missing");
            Assert.Contains("External storage is not available!", new Session("PreLoader").Show());
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", storage);
            var game = new Session("PreLoader");
            string shown = game.Show();
            Assert.Contains("download 150MB", shown);
            Assert.DoesNotContain("Download: button (hidden)", shown);
            game.Do("click Download");
            Assert.StartsWith("Menu", game.Show());
        }
        finally { Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", null); }
    }
}
