using System;

namespace PDFPrintCSFM
{
    /// <summary>
    /// A trigger file (*.rd) path with its last-modified time.
    /// </summary>
    class TriggerFile
    {
        internal TriggerFile(string path, DateTime lastModified)
        {
            Path = path;
            LastModified = lastModified;
        }
        internal string Path { get; set; }
        internal DateTime LastModified { get; set; }
    }
}
