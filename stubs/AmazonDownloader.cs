// Stand-in for the store's MP3 downloader helper (a native Windows program): it registers itself
// for .amz files in the registry (.amz -> ProgID -> DefaultIcon = its program file) and keeps its
// settings file; a download writes "AMZ<n>.tmp" in its music folder in chunks and then renames it
// to "<title>.mp3", as the real helper does.
using System.IO;
using System.Threading;
using Microsoft.Win32;

public static class AmazonDownloader
{
    public const string ProgId = "Amazon.MP3Downloader";

    public static string SettingsFile
    {
        get { return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Amazon", "MP3 Downloader", "settings.xml"); }
    }

    public static void Register(string programFile, string musicDirectory)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(programFile));
        File.WriteAllText(programFile, "");
        using (RegistryKey amz = Registry.ClassesRoot.CreateSubKey(".amz"))
            amz.SetValue("", ProgId);
        using (RegistryKey icon = Registry.ClassesRoot.CreateSubKey(ProgId + "\\DefaultIcon"))
            icon.SetValue("", programFile);
        Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
        File.WriteAllText(SettingsFile,
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<settings><preferences>" +
            "<pref key=\"MusicDirectory\">" + musicDirectory + "</pref>" +
            "<pref key=\"MinimizeToTray\">0</pref><pref key=\"ShowBalloonTips\">0</pref>" +
            "<pref key=\"ShowCompletedDialog\">1</pref><pref key=\"AutoMinimizeFromBrowser\">0</pref>" +
            "</preferences></settings>");
    }

    public static void Unregister()
    {
        Registry.ClassesRoot.DeleteSubKeyTree(".amz", false);
        Registry.ClassesRoot.DeleteSubKeyTree(ProgId, false);
        File.Delete(SettingsFile);
    }

    public static string Download(string musicDirectory, int number, string title, int chunks)
    {
        string temp = Path.Combine(musicDirectory, "AMZ" + number + ".tmp");
        for (int i = 0; i < chunks; i++)
        {
            using (FileStream file = new FileStream(temp, FileMode.Append))
                file.Write(new byte[1000], 0, 1000);
            Thread.Sleep(300);
        }
        string mp3 = Path.Combine(musicDirectory, title + ".mp3");
        File.Move(temp, mp3);
        return mp3;
    }
}
