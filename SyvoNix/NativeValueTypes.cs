/*
 * Value types with fixed native layouts whose static helpers act on raw pointers. The two
 * shared-count holders release a count stored in their second four bytes, ReleasableFlag clears a
 * flag byte, and the nine TrivialValue types have assignment helpers that copy nothing.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;
using System.Security;
#pragma warning disable 0103, 0108

[StructLayout(LayoutKind.Sequential, Size = 8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct SharedPointerHandle
{
    [SpecialName]
    public static unsafe void ReleaseSharedCount(SharedPointerHandle* handle)
    {
        // Reads the int four bytes past the start of the 8-byte handle. Zero means no count is
        // held, so an empty handle releases nothing; a nonzero value goes to
        // SharedCountNative.Release.
        boost.detail.shared_count* sharedCount = (boost.detail.shared_count*)((byte*)handle + 4);
        if (*(int*)sharedCount != 0)
        {
            SharedCountNative.Release(*(int*)sharedCount);
        }
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8), DebugInfoInPDB, MiscellaneousBits(64), NativeCppClass]
internal struct SharedCountHolder
{
    [SpecialName]
    public static unsafe void ReleaseSharedCount(SharedCountHolder* holder)
    {
        // Same steps as SharedPointerHandle.ReleaseSharedCount: a zero int at byte offset 4 is
        // skipped, and any other value is released.
        boost.detail.shared_count* sharedCount = (boost.detail.shared_count*)((byte*)holder + 4);
        if (*(int*)sharedCount != 0)
        {
            SharedCountNative.Release(*(int*)sharedCount);
        }
    }
}

[StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass, MiscellaneousBits(64), DebugInfoInPDB, UnsafeValueType]
internal struct ReleasableFlag
{
    [SpecialName]
    public static unsafe void AssignFlag(ReleasableFlag* target, ReleasableFlag* source)
    {
        *(sbyte*)target = 0;
    }

    [SpecialName]
    public static unsafe void ResetFlag(ReleasableFlag* target)
    {
        // Clears the first byte only when it is set. Either way the byte ends at zero, the same
        // state AssignFlag leaves.
        if (*(byte*)target != 0)
        {
            *(sbyte*)target = 0;
        }
    }
}

[NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct TrivialValueA
{
    /// <summary>
    /// The body is empty, so assigning one of these values copies no bytes. The same holds for
    /// every TrivialValue type below.
    /// </summary>
    [SpecialName]
    public static unsafe void AssignValue(TrivialValueA* target, TrivialValueA* source)
    {
    }
}

[NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct TrivialValueB
{
    [SpecialName]
    public static unsafe void AssignValue(TrivialValueB* target, TrivialValueB* source)
    {
    }
}

[DebugInfoInPDB, MiscellaneousBits(64), NativeCppClass]
internal struct TrivialValueC
{
    [SpecialName]
    public static unsafe void AssignValue(TrivialValueC* target, TrivialValueC* source)
    {
    }
}

[MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct TrivialValueD
{
    [SpecialName]
    public static unsafe void AssignValue(TrivialValueD* target, TrivialValueD* source)
    {
    }
}

[NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct TrivialValueE
{
    [SpecialName]
    public static unsafe void AssignValue(TrivialValueE* target, TrivialValueE* source)
    {
    }
}

[NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct TrivialValueF
{
    [SpecialName]
    public static unsafe void AssignValue(TrivialValueF* target, TrivialValueF* source)
    {
    }
}

[NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct TrivialValueG
{
    [SpecialName]
    public static unsafe void AssignValue(TrivialValueG* target, TrivialValueG* source)
    {
    }
}

[DebugInfoInPDB, MiscellaneousBits(64), NativeCppClass]
internal struct TrivialValueH
{
    [SpecialName]
    public static unsafe void AssignValue(TrivialValueH* target, TrivialValueH* source)
    {
    }
}

[MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct TrivialValueI
{
    [SpecialName]
    public static unsafe void AssignValue(TrivialValueI* target, TrivialValueI* source)
    {
    }
}
#pragma warning restore 0103, 0108
