/*
 * A job that exposes a pointer to its unmanaged counterpart as IntPtr.
 */
using System;

namespace PostProcessing
{
    public interface IPPQJob
    {
        IntPtr GetUnmanagedJob();
    }
}
