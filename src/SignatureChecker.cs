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
        /// Set at construction from this class's own marshalled size, so the native API can tell
        /// which layout revision it was given; the field order below must match the native
        /// structure.
        /// </summary>
        uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo));
        IntPtr pszFilePath;
        IntPtr hFile = IntPtr.Zero;
        IntPtr pgKnownSubject = IntPtr.Zero;

        public WinTrustFileInfo(String sFileName)
        {
            // The path goes to unmanaged memory so a pointer can be passed; the finalizer frees
            // it.
            pszFilePath = Marshal.StringToCoTaskMemAuto(sFileName);
        }

        ~WinTrustFileInfo()
        {
            Marshal.FreeCoTaskMem(pszFilePath);
        }
    }

    enum WinTrustDataChoice : uint
    {
        /// <summary>
        /// Numbering starts at 1 because the native choice values do.
        /// </summary>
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
}
