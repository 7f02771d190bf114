/*
 * Appends a line of text to Log.txt inside a given folder, creating the folder when needed and
 * skipping logging when the folder is blank or cannot be created.
 */
using System.IO;

namespace PDFPrintCSFM
{
    class Log
    {
        public void AddRecord(string jobName, string pathLog, string error)
        {
            var success = true;
            // A blank folder turns logging off for this call.
            if(string.IsNullOrWhiteSpace(pathLog)) return;

            if (!Directory.Exists(pathLog))
            {
                try
                {
                    Directory.CreateDirectory(pathLog);
                }
                catch 
                {
                    // A folder that cannot be created skips this record without reporting an
                    // error.
                    success = false;
                }
            }

            if (!success) return;

            // Example: pathLog C:\logs gives C:\logs\Log.txt.
            var path = $"{pathLog}\\Log.txt";

            // An existing file is appended to, a missing one is created. Exceptions from opening
            // the file reach the caller.
            if (File.Exists(path))
            {
                using (var sw = new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write)))
                {
                    sw.WriteLine(error);
                    sw.Close();
                }
            }
            else
            {
                using (var sw = new StreamWriter(new FileStream(path, FileMode.Create, FileAccess.Write)))
                {
                    sw.WriteLine(error);
                    sw.Close();
                }
            }
        }
    }
}
