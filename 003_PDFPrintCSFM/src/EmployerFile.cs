using System;

namespace PDFPrintCSFM
{
    /// <summary>
    /// A file path with its last-modified time.
    /// </summary>
    class EmployerFile
    {
        internal EmployerFile(string path, DateTime lastModified)
        {
            Path = path;
            LastModified = lastModified;
        }
        internal string Path { get; set; }
        internal DateTime LastModified { get; set; }
    }
}
