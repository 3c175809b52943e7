/*
 * Passes the first command-line argument to SignatureChecker.IsTrusted, shows the verdict in a
 * message box, then exits with 0 if trusted and 1 otherwise.
 */
using System;
using System.Windows.Forms;


namespace UpdateFiddler
{
    internal delegate void uiUpdateDelegate(string sStatus);

    static class Program
    {
        [STAThread]
        static int Main(string[] sArgs)
        {
            uiUpdateDelegate oUpdate = delegate(string sStatus) { MessageBox.Show(sStatus, "Security"); };
            // With no arguments, sArgs[0] throws IndexOutOfRangeException before any message box
            // appears.
            bool bTrusted = SignatureChecker.IsTrusted(sArgs[0]);
            oUpdate((bTrusted ? "Signature verified: " : "Signature check failed: ") + sArgs[0]);
            return bTrusted ? 0 : 1;
        }
    }
}
