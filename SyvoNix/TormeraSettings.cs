/*
 * Carries raw pointers to native settings objects and hands them out as IntPtr values for managed
 * callers, along with a table of command-line executors keyed by id. The pointer fields are public
 * and filled by the creator, and each getter returns IntPtr.Zero while its pointer is null.
 */
using System;
using System.Collections.Generic;
using ManagedInterfaces;

class TormeraSettings : ManagedInterfaces.ITormeraSettings
{
    public unsafe ITormeraInterfacesSetter* interfacesSetter;
    public unsafe RSConfig* pRSConfig;
    public unsafe CRSModule* pModuleInfo;
    public unsafe CTranslatableStrings* pTranslatableStrings;
    public unsafe ILanguageSetter* pLanguageSetter;
    public Dictionary<int, ICommandLineExecutor> commandLineExecutors;

    public TormeraSettings()
    {
        commandLineExecutors = new Dictionary<int, ICommandLineExecutor>();
    }

    public virtual unsafe System.IntPtr getUnmanagedInterfacesSetter()
    {
        IntPtr resultPointer = new IntPtr(interfacesSetter);
        return resultPointer;
    }
    public virtual unsafe System.IntPtr getUnmanagedRSConfig()
    {
        IntPtr resultPointer = new IntPtr(pRSConfig);
        return resultPointer;
    }
    public virtual unsafe System.IntPtr getUnmanagedModuleInfo()
    {
        IntPtr resultPointer = new IntPtr(pModuleInfo);
        return resultPointer;
    }
    public virtual unsafe System.IntPtr getTranslatableStrings()
    {
        IntPtr resultPointer = new IntPtr(pTranslatableStrings);
        return resultPointer;
    }
    public virtual void RegisterCommandLineExecutor(ICommandLineExecutor executor, int executorId)
    {
        // Indexer assignment replaces any executor already registered under the same id instead of
        // throwing.
        commandLineExecutors[executorId] = executor;
    }
}
