/*
 * Lists the placeholder tokens for file and folder name templates, builds a context menu showing
 * them, and expands a template into a file name for a given source file.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PDFPrintCSFM
{
    class Template
    {
        public string[] _variablesForFile = { "%DATE%", "%TIME%", "%COUNTER%", "%ORIGNAME%", "%ORIGEXT%" };
        private string[] _variablesForFolder = { "%DATE%", "%JOB_NAME%", "%PROFILE%" };

        public string[] variablesForFile
        {
            get { return _variablesForFile; }
        }

        public string[] variablesForFolder
        {
            get { return _variablesForFolder; }
        }

        /// <summary>
        /// Each item's Text and Tag are the token itself, so a click handler can read Tag to get
        /// the token to insert.
        /// </summary>
        public ContextMenuStrip NewContextMenuStrip(string[] arrayVariables)
        {
            var cms = new ContextMenuStrip();
            foreach (var item in arrayVariables)
            {
                var tsi = new ToolStripMenuItem();
                tsi.Text = item;
                tsi.Tag = item;
                tsi.DisplayStyle = ToolStripItemDisplayStyle.Text;
                cms.Items.Add(tsi);
            }
            return cms;
        }

        /// <summary>
        /// Expands the placeholders in template for the file fullName; only tokens listed in
        /// arrayVariables are touched.
        /// </summary>
        public string NewName(string fullName, string template, string[] arrayVariables)
        {
            // Only the tokens listed in arrayVariables are replaced, case-sensitively. %COUNTER%,
            // %JOB_NAME% and %PROFILE% have no case, so they stay in the result as written.
            string name = template;
            foreach (var item in arrayVariables)
            {
                switch (item)
                {
                    case "%DATE%":
                        name = name.Replace(item, DateTime.Now.ToString("yyyy.MM.dd"));
                        break;
                    case "%TIME%":
                        name = name.Replace(item, DateTime.Now.ToString("HH.mm.ss"));
                        break;
                    case "%ORIGNAME%":
                        name = name.Replace(item, Path.GetFileNameWithoutExtension(fullName));
                        break;
                    case "%ORIGEXT%":
                        // Example: for C:\in\report.pdf the extension ".pdf" becomes "pdf", so
                        // "%ORIGNAME%.%ORIGEXT%" yields "report.pdf".
                        name = name.Replace(item, Path.GetExtension(fullName).Replace(".", ""));
                        break;
                }
            }

            // Invalid file-name characters, including both slashes, become "_", so the result
            // cannot name a subfolder. % is allowed, so unreplaced tokens survive.
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
                name = name.Replace(invalidChar.ToString(), "_");
            return name;
        }
    }
}
