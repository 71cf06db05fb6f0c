/*
 * Static helpers for screen scaling and for searching the WPF visual tree; neither method keeps
 * any state between calls.
 */
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;

namespace BelsaTra.Utils
{
    public static class GUIUtils
    {
        // the screen's DPI as Windows keeps it; 96 when it is not set
        public static double AdjustDPI(double value)
        {
            object dpi = Registry.GetValue(@"HKEY_CURRENT_USER\Control Panel\Desktop", "LogPixels", null);
            // Scales by DPI over 96. For example, LogPixels 120 turns 10 into 10 * 120 / 96 =
            // 12.5. A missing or non-integer value leaves the input unchanged.
            return value * (dpi is int ? (int)dpi : 96) / 96.0;
        }

        /// <summary>
        /// Depth-first search that tests each child before its own subtree. The first match in
        /// child order wins, and null comes back when nothing matches.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? FindVisualChild<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
