/*
 * Asks Wintrust.dll whether a file's signature is trusted. The action GUID and a WINTRUST_DATA
 * built around the file info are marshaled into HGlobal blocks. Their pointers are then passed to
 * the native WinVerifyTrust.
 */
using System;
using System.Runtime.InteropServices;

namespace GARDENOR.Shared.VerifySignature
{
    internal static class GTSigVerify
    {
        /// <summary>
        /// PreserveSig keeps the native status as a returned uint instead of turning it into an
        /// exception.
        /// </summary>
        [DllImport("Wintrust.dll", PreserveSig = true, SetLastError = false)]
        private static extern uint WinVerifyTrust(IntPtr hWnd, IntPtr pgActionID, IntPtr pWinTrustData);

        /// <summary>
        /// Only status 0 counts as trusted, and any other code gives false.
        /// </summary>
        public static bool IsTrusted(string fileName)
        {
            return WinVerifyTrust(fileName) == 0;
        }

        private static uint WinVerifyTrust(string fileName)
        {
            // This is the action id the variable is named after; it is passed to the native call
            // by pointer.
            Guid wintrust_action_generic_verify_v2 = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
            uint result = 0;
            // Passing Guid.Empty leaves pgKnownSubject at zero, so nothing extra is allocated for
            // it.
            using (WINTRUST_FILE_INFO fileInfo = new WINTRUST_FILE_INFO(fileName, Guid.Empty))
            {
                using (UnmanagedPointer guidPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid))), AllocMethod.HGlobal))
                using (UnmanagedPointer wvtDataPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA))), AllocMethod.HGlobal))
                {
                    WINTRUST_DATA wvtData = new WINTRUST_DATA(fileInfo);
                    IntPtr pGuid = guidPtr;
                    IntPtr pWVTData = wvtDataPtr;

                    Marshal.StructureToPtr(wintrust_action_generic_verify_v2, pGuid, true);
                    Marshal.StructureToPtr(wvtData, pWVTData, true);

                    // The status is returned directly while the using blocks unwind.
                    result = WinVerifyTrust(IntPtr.Zero, pGuid, pWVTData);
                    return result;
                }
            }
        }
    }

    /// <summary>
    /// The field order matches the native structure layout, so reordering the fields would break
    /// the marshaling.
    /// </summary>
    internal struct WINTRUST_FILE_INFO : IDisposable
    {
        public UInt32 cbStruct;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pcwszFilePath;
        public IntPtr hFile;
        public IntPtr pgKnownSubject;

        public WINTRUST_FILE_INFO(string fileName, Guid subject)
        {
            // cbStruct carries the marshaled size of this struct to the native side.
            cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO));
            pcwszFilePath = fileName;
            // Unmanaged memory is allocated for the subject only when it is non-empty. Dispose
            // uses the same zero check to decide whether to free it.
            if (subject != Guid.Empty)
            {
                pgKnownSubject = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
                Marshal.StructureToPtr(subject, pgKnownSubject, true);
            }
            else
            {
                pgKnownSubject = IntPtr.Zero;
            }
            // With no file handle given, the native side works from the path alone.
            hFile = IntPtr.Zero;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (pgKnownSubject != IntPtr.Zero)
            {
                Marshal.DestroyStructure(this.pgKnownSubject, typeof(Guid));
                Marshal.FreeHGlobal(this.pgKnownSubject);
            }
        }
    }
}
