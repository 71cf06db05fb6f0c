using System;
using Microsoft.Win32;

namespace SyvoNix
{
    // The installed edition, kept in the registry by the setup (View, or FreeView for the free one).
    static class TormeraView_Registry
    {
        public const string KEY_NAME = @"HKEY_CURRENT_USER\Software\BelsaTra\Tormera";

        public static int TormeraView_GetTormeraViewFromUnmanaged()
        {
            return ReadInt("View");
        }

        public static int TormeraView_GetTormeraFreeViewFromUnmanaged()
        {
            return ReadInt("FreeView");
        }

        public static bool CheckForCorrectTormeraView(int view)
        {
            return view != (int)eTormeraViews.eTormeraViewNone && Enum.IsDefined(typeof(eTormeraViews), view);
        }

        public static void SaveRegistryViewByUnmanaged(int view)
        {
            Registry.SetValue(KEY_NAME, "View", view, RegistryValueKind.DWord);
        }

        // the web pages of the program read the edition by name
        public static void SaveRegistryViewByUnmanagedToJavascript()
        {
            object view = Registry.GetValue(KEY_NAME, "View", 0);
            Registry.SetValue(KEY_NAME, "CurrentViewName", ((eTormeraViews)(int)view).ToString());
        }

        private static int ReadInt(string valueName)
        {
            object value = Registry.GetValue(KEY_NAME, valueName, null);
            return value is int ? (int)value : (int)eTormeraViews.eTormeraViewNone;
        }
    }
}
