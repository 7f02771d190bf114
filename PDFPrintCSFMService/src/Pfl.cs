/*
 * Pairs a file path with its last-modified time, both set on construction and writable afterwards.
 */
using System;

namespace PDFPrintCSFM
{
    class Pfl
    {
        internal Pfl(string path, DateTime lastModified)
        {
            Path = path;
            LastModified = lastModified;
        }
        internal string Path { get; set; }
        internal DateTime LastModified { get; set; }
    }

}
