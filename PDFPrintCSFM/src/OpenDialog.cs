/*
 * Wraps the WinForms file and folder dialogs and returns the path the user chose.
 */
using System.IO;
using System.Windows.Forms;

namespace PDFPrintCSFM
{
    class OpenDialog
    {
        public string OpenFileDialog()
        {
            var oFD = new OpenFileDialog();
            oFD.ShowDialog();
            // FileName is returned whatever the dialog result, so a cancel gives the dialog's
            // initial empty name.
            return oFD.FileName;
        }

        public string OpenFolderDialog(string selectedPath)
        {
            var fbd = new FolderBrowserDialog();
            // A preset folder is used only if it exists; otherwise the dialog opens at its
            // default.
            if(Directory.Exists(selectedPath)) fbd.SelectedPath = selectedPath;
            // Returns null on cancel, unlike OpenFileDialog above.
            return fbd.ShowDialog() == DialogResult.OK ? fbd.SelectedPath : null;
        }


    }
}
