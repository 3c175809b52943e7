/*
 * Asks Windows, through WinVerifyTrust in wintrust.dll, whether a file carries a valid
 * Authenticode signature. IsTrusted builds a WinTrustData for the path, whose constructor copies a
 * WinTrustFileInfo holding the path into unmanaged memory, then passes it with the generic verify
 * action GUID. Both classes mirror native structures in sequential layout, so their field order is
 * exactly what the native side reads; each finalizer releases the unmanaged memory its constructor
 * allocated.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace UpdateFiddler
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    class WinTrustFileInfo
    {
        /// <summary>
        /// Native code reads this size first, so it is the marshalled size of the whole class.
        /// </summary>
        uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo));
        IntPtr pszFilePath;
        IntPtr hFile = IntPtr.Zero;
        IntPtr pgKnownSubject = IntPtr.Zero;

        public WinTrustFileInfo(String sFileName)
        {
            // The path is copied to unmanaged memory; the finalizer frees it.
            pszFilePath = Marshal.StringToCoTaskMemAuto(sFileName);
        }

        ~WinTrustFileInfo()
        {
            Marshal.FreeCoTaskMem(pszFilePath);
        }
    }

    enum WinTrustDataChoice : uint
    {
        File = 1,
        Catalog,
        Blob,
        Signer,
        Cert
    }

    enum WinTrustDataUIChoice : uint
    {
        All = 1,
        None,
        NoBad,
        NoGood
    }

    enum WinTrustDataRevocationChecks : uint
    {
        None = 0x00000000,
        WholeChain = 0x00000001
    }

    enum WinTrustDataStateAction : uint
    {
        Ignore = 0x00000000,
        Verify = 0x00000001,
        Close = 0x00000002,
        AutoCache = 0x00000003,
        AutoCacheFlush = 0x00000004
    }

    enum WinTrustDataUIContext : uint
    {
        Execute = 0,
        Install = 1,
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    class WinTrustData
    {
        uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustData));
        IntPtr PolicyCallbackData;
        IntPtr SIPClientData;
        /// <summary>
        /// None keeps WinVerifyTrust from showing any dialog.
        /// </summary>
        WinTrustDataUIChoice UIChoice = WinTrustDataUIChoice.None;
        WinTrustDataRevocationChecks RevocationChecks;
        /// <summary>
        /// File tells the native side that FileInfoPtr points to a file-info structure; fields left
        /// at zero mean no revocation checks, state action Ignore and no provider flags.
        /// </summary>
        WinTrustDataChoice UnionChoice = WinTrustDataChoice.File;
        IntPtr FileInfoPtr;
        WinTrustDataStateAction StateAction;
        IntPtr StateData;
        String URLReference;
        uint ProvFlags;
        WinTrustDataUIContext UIContext;

        public WinTrustData(String sFileName)
        {
            WinTrustFileInfo oFileInfo = new WinTrustFileInfo(sFileName);
            // The native structure holds a pointer to the file info rather than an inline copy, so
            // it gets its own unmanaged block.
            FileInfoPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustFileInfo)));
            Marshal.StructureToPtr(oFileInfo, FileInfoPtr, false);
        }

        ~WinTrustData()
        {
            Marshal.FreeCoTaskMem(FileInfoPtr);
        }
    }

    static class SignatureChecker
    {
        [DllImport("wintrust.dll")]
        static extern uint WinVerifyTrust(IntPtr hWnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, WinTrustData pWVTData);

        static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");

        internal static bool IsTrusted(String sFileName)
        {
            // WinVerifyTrust returns zero only on successful verification, so any error code
            // yields false.
            return WinVerifyTrust(IntPtr.Zero, WINTRUST_ACTION_GENERIC_VERIFY_V2, new WinTrustData(sFileName)) == 0;
        }
    }
}
