using GarbageCollection.Folder;
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace PDFPrintCSFM
{
    /// <summary>
    /// One log entry; FullDescription joins its fields with semicolons in a fixed order.
    /// </summary>
    public class ErrorRecord
    {
        public int TypeMessage { get; set; }
        public string DateTime { get; set; }
        public string ErrorKeyword { get; set; }
        public string ShortText { get; set; }
        public string InFilePath { get; set; }
        public string JobName { get; set; }
        public int Id { get; set; }
        public string Profile { get; set; }
        public string ErrorMessage { get; set; }
        public string Action { get; set; }
        public string EndFolderPath { get; set; }
        public string FullDescription
        {
            get
            {
                // Field order is date, id, keyword, short text, message, action, input path, end
                // folder, job, profile, with a trailing semicolon.
                return $"[{DateTime}];#{Id};{ErrorKeyword};{ShortText};{ErrorMessage};{Action};{InFilePath};{EndFolderPath};{JobName};{Profile};";
            }
        }
    }
}
