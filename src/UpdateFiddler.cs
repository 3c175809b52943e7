using System.Windows.Forms;


namespace UpdateFiddler
{
    /// <summary>
    /// Callback signature for handing one status or progress message to the UI.
    /// </summary>
    internal delegate void uiUpdateDelegate(string sStatus);
}
