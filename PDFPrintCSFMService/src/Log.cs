using System.IO;

namespace PDFPrintCSFM
{
    class Log
    {
        /// <summary>
        /// Appends one line to the log file and creates the folder and file when missing; a name
        /// without a folder is written in the current folder. An empty path or a folder that cannot
        /// be created writes nothing.
        /// </summary>
        public void AddRecord(string pathLog, string error)
        {
            bool createLog = true;
            if (!string.IsNullOrWhiteSpace(pathLog))
            {
                string folderLog = Path.GetDirectoryName(pathLog);
                if (!string.IsNullOrEmpty(folderLog) && !Directory.Exists(folderLog))
                {
                    try
                    {
                        Directory.CreateDirectory(folderLog);
                    }
                    catch { createLog = false; }
                }
                if (createLog)
                {
                    if (File.Exists(pathLog))
                    {
                        using (StreamWriter stream = new StreamWriter(new FileStream(pathLog, FileMode.Append, FileAccess.Write)))
                        {
                            stream.WriteLine(error);
                            stream.Close();
                        }
                    }
                    else
                    {
                        using (StreamWriter stream = new StreamWriter(new FileStream(pathLog, FileMode.Create, FileAccess.Write)))
                        {
                            stream.WriteLine(error);
                            stream.Close();
                        }
                    }
                }
            }
        }
    }
}
