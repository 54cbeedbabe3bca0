using System;
using System.Runtime.InteropServices;

namespace GARDENOR.Shared.VerifySignature
{
    /// <summary>
    /// Owns a block of unmanaged memory and frees it with the method it was allocated with when
    /// disposed. Converts to IntPtr, so it can be passed where a pointer is expected.
    /// </summary>
    internal sealed class UnmanagedPointer : IDisposable
    {
        private readonly AllocMethod _allocMethod;
        private IntPtr _pointer;

        public UnmanagedPointer(IntPtr pointer, AllocMethod allocMethod)
        {
            _pointer = pointer;
            _allocMethod = allocMethod;
        }

        public static implicit operator IntPtr(UnmanagedPointer unmanagedPointer)
        {
            return unmanagedPointer._pointer;
        }

        public void Dispose()
        {
            if (_pointer == IntPtr.Zero)
                return;
            if (_allocMethod == AllocMethod.HGlobal)
                Marshal.FreeHGlobal(_pointer);
            else
                Marshal.FreeCoTaskMem(_pointer);
            _pointer = IntPtr.Zero;
        }
    }
}
