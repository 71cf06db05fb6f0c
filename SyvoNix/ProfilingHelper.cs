/*
 * Measures program start-up. StartShowDialogProfiling allocates and starts a native StopWatch in
 * unmanaged memory. FinishProfiling stops it and combines the registry start time, the timestamp
 * given at construction and the current time into three durations. It appends those durations and
 * the loaded assemblies to a profile file, then empties the registry value. Dispose and the
 * finalizer both free the stopwatch block through ReleaseStopWatch.
 */
using System;
using System.Diagnostics;
using BelsaTra.Utils;
using Microsoft.Win32;


partial class ProfilingHelper : IDisposable
{
    /// <summary>
    /// Holds the start time as a string that GetRealStartTime parses. A missing or unparsable value
    /// makes it throw, which FinishProfiling catches, skipping both the summary and the reset.
    /// </summary>
    private static string LAST_START_KEY_NAME = @"HKEY_CURRENT_USER\Software\BelsaTra\Starter";
    private static string LAST_START_VALUE_NAME = "LastStartTime";

    private static string STARTUP_COMPLETE_KEY_NAME = @"HKEY_CURRENT_USER\Software\BelsaTra\Starter";
    private static string STARTUP_COMPLETE_VALUE_NAME = "StartupComplete";

    private DateTime mainEnteredTimeStamp;
    private unsafe StopWatch* showDialogStopWatch;

    public unsafe ProfilingHelper(DateTime _mainEnteredTimeStamp)
    {
        mainEnteredTimeStamp = _mainEnteredTimeStamp;
        showDialogStopWatch = null;
    }

    ~ProfilingHelper()
    {
        Dispose(false);
    }

    private void Cleanup()
    {
        ReleaseStopWatch();
    }

    private unsafe void ReleaseStopWatch()
    {
        if (showDialogStopWatch != null)
        {
            showDialogStopWatch->ResetAll();
            showDialogStopWatch->Dispose();
            // The struct's own cleanup runs before FreeHGlobal returns the memory. The pointer is
            // then nulled, so a second call does nothing.
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)showDialogStopWatch);
            showDialogStopWatch = null;
        }
    }

    public unsafe void FinishProfiling()
    {
        try
        {
            showDialogStopWatch->StopWatchTime();
            Miscellaneous.CSection.CSectionSummary();
            DateTime callEndTimeStamp = DateTime.Now;
            DateTime realStartTimeStamp = GetRealStartTime();

            // Example: start at 10:00:00.000, main entered at 10:00:01.500 and finish at
            // 10:00:04.000 give total 4000 ms, before main 1500 ms and after main 2500 ms.
            TimeSpan startupDuration = callEndTimeStamp - realStartTimeStamp;
            TimeSpan startupPreShowDialog = mainEnteredTimeStamp - realStartTimeStamp;
            TimeSpan startupPostShowDialog = callEndTimeStamp - mainEnteredTimeStamp;
            AppendStartupSummaryToProfile(startupDuration, startupPreShowDialog, startupPostShowDialog);
            RemoveLastStartFromRegistry();
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex);
        }

        // Kept in its own try so a failed summary does not stop the module list, and neither
        // failure leaves this method.
        try
        {
            WriteModuleList();
        }
        catch (Exception ex2)
        {
            Trace.WriteLine(ex2);
        }
    }

    // the start-up profile of the program
    public static string ProfileFilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BelsaTra", "StartupProfile.txt");

    public unsafe void StartShowDialogProfiling()
    {
        // Frees any earlier stopwatch first, so calling this again restarts timing without keeping
        // the old block.
        ReleaseStopWatch();
        showDialogStopWatch = (StopWatch*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(StopWatch));
        *showDialogStopWatch = StopWatch.StartNew();
    }

    private void AppendStartupSummaryToProfile(TimeSpan startupDuration, TimeSpan startupPreShowDialog, TimeSpan startupPostShowDialog)
    {
        // Creates the profile folder when it is missing. AppendAllText creates the file if needed,
        // so each start adds one line.
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(ProfileFilePath));
        System.IO.File.AppendAllText(ProfileFilePath, string.Format(
            "Startup at {0}: total {1} ms, before main {2} ms, after main {3} ms{4}",
            DateTime.Now, (long)startupDuration.TotalMilliseconds, (long)startupPreShowDialog.TotalMilliseconds,
            (long)startupPostShowDialog.TotalMilliseconds, Environment.NewLine));
    }

    private void WriteModuleList()
    {
        System.Text.StringBuilder modules = new System.Text.StringBuilder("Modules:" + Environment.NewLine);
        foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            modules.AppendLine("  " + assembly.FullName);
        }
        System.IO.File.AppendAllText(ProfileFilePath, modules.ToString());
    }

    private DateTime GetRealStartTime()
    {
        string realStartTimeString = (string)Microsoft.Win32.Registry.GetValue(LAST_START_KEY_NAME, LAST_START_VALUE_NAME, null);
        return DateTime.Parse(realStartTimeString);
    }

    private void RemoveLastStartFromRegistry()
    {
        Microsoft.Win32.Registry.SetValue(LAST_START_KEY_NAME, LAST_START_VALUE_NAME, "");
    }

    protected virtual void Dispose(bool disposing)
    {

        if (disposing)
        {
            // Both branches end in ReleaseStopWatch, since Cleanup only calls it.
            Cleanup();
        }
        else
        {
            ReleaseStopWatch();
        }
    }

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
}
