/*
 * Progress report for installing or uninstalling AMD: the operation, the stage it has reached, and
 * a text description.
 */
using System;

namespace AmazonPurchase
{
    public class InstallEventArgs : EventArgs
    {
        public enum installOperation { installAMD, uninstallAMD }

        public enum installStatus { resolveAMD, downloadAMD, runInstaller, linkBrowser, ended, failed, runUninstaller, unlinkBrowser }

        public installOperation Type;
        public installStatus Status;
        public string Description;
    }
}
