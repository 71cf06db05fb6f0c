// The native heap of the stand-ins: "new" for the native objects they hand out as pointers.
using System.Runtime.InteropServices;

internal static class NativeHeap
{
    internal static unsafe T* New<T>(T value) where T : unmanaged
    {
        T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
        *p = value;
        return p;
    }
}
