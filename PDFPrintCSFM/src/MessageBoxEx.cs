using System.Windows.Forms;

namespace PDFPrintCSFM
{
    /// <summary>
    /// A message box shown over its owner window.
    /// </summary>
    static class MessageBoxEx
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }
    }
}
