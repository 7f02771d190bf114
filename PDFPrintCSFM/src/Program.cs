using System;
using System.Windows.Forms;

namespace PDFPrintCSFM
{
    static class Program
    {
        /// <summary>
        /// The main entry point: opens the main window with the jobs and settings.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
