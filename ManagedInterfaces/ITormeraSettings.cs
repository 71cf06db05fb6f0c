/*
 * Hands out unmanaged pointers to several settings objects as IntPtr, and registers command-line
 * executors under an integer id.
 */
using System;

namespace ManagedInterfaces
{
    public interface ITormeraSettings
    {
        IntPtr getUnmanagedInterfacesSetter();
        IntPtr getUnmanagedRSConfig();
        IntPtr getUnmanagedModuleInfo();
        IntPtr getTranslatableStrings();
        void RegisterCommandLineExecutor(ICommandLineExecutor executor, int executorId);
    }
}
