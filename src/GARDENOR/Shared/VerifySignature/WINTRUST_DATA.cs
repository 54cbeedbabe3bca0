using System;
using System.Runtime.InteropServices;

namespace GARDENOR.Shared.VerifySignature
{
    /// <summary>
    /// The WINTRUST_DATA structure of wintrust.h, passed to WinVerifyTrust. This form checks one
    /// file (WTD_CHOICE_FILE) without any user interface, revocation check or kept state. All
    /// fields are blittable, so Marshal.StructureToPtr copies it without allocating anything; the
    /// file information itself is copied into an unmanaged block that Dispose frees.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WINTRUST_DATA : IDisposable
    {
        public uint cbStruct;
        public IntPtr pPolicyCallbackData;
        public IntPtr pSIPClientData;
        public UiChoice dwUIChoice;
        public RevocationCheckFlags fdwRevocationChecks;
        public UnionChoice dwUnionChoice;

        /// <summary>
        /// The union of wintrust.h; with dwUnionChoice File it points to a WINTRUST_FILE_INFO.
        /// </summary>
        public IntPtr pInfoStruct;

        public StateAction dwStateAction;
        public IntPtr hWVTStateData;
        public IntPtr pwszURLReference;
        public TrustProviderFlags dwProvFlags;
        public UIContext dwUIContext;
        public IntPtr pSignatureSettings;

        public WINTRUST_DATA(WINTRUST_FILE_INFO fileInfo)
        {
            cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA));
            pPolicyCallbackData = IntPtr.Zero;
            pSIPClientData = IntPtr.Zero;
            dwUIChoice = UiChoice.NoUI;
            fdwRevocationChecks = RevocationCheckFlags.None;
            dwUnionChoice = UnionChoice.File;
            pInfoStruct = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
            Marshal.StructureToPtr(fileInfo, pInfoStruct, false);
            dwStateAction = StateAction.Ignore;
            hWVTStateData = IntPtr.Zero;
            pwszURLReference = IntPtr.Zero;
            dwProvFlags = TrustProviderFlags.Safer;
            dwUIContext = UIContext.Execute;
            pSignatureSettings = IntPtr.Zero;
        }

        /// <summary>
        /// Frees the unmanaged copy of the file information, including its copy of the path.
        /// </summary>
        public void Dispose()
        {
            if (pInfoStruct == IntPtr.Zero)
                return;
            Marshal.DestroyStructure(pInfoStruct, typeof(WINTRUST_FILE_INFO));
            Marshal.FreeHGlobal(pInfoStruct);
            pInfoStruct = IntPtr.Zero;
        }
    }
}
