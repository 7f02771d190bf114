using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Linq;


namespace PDFPrintCSFM
{
    /// <summary>
    /// Folder structure class
    /// </summary>
    public class Folder
    {
        /// <summary>
        /// Queued file item
        /// </summary>
        public class QueueFile : IEquatable<QueueFile>, IEquatable<string>
        {
            /// <summary>
            /// Path to a file
            /// </summary>
            private string filePath = "";
            /// <summary>
            /// Path to a file in lower case
            /// </summary>
            private string lowerFilePath = "";

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="filePath">Path to a file</param>
            public QueueFile(string filePath)
            {
                this.filePath = filePath;
                // The lower-case copy makes matching case-insensitive, as Windows paths are.
                this.lowerFilePath = filePath.ToLower();
            }

            /// <summary>
            /// Path to a file
            /// </summary>
            public string FilePath
            {
                get { return filePath; }
            }

            /// <summary>
            /// Path to a file in lower case
            /// </summary>
            public string LowerFilePath
            {
                get { return lowerFilePath; }
            }

            /// <summary>
            /// Interface for equality comparison
            /// </summary>
            /// <param name="other">An instance for comparison</param>
            /// <returns>Comparison result</returns>
            public bool Equals(QueueFile other)
            {
                // List.Contains and List.Remove use this, so two paths differing only in case
                // count as the same file.
                return other.lowerFilePath == this.lowerFilePath;
            }
            /// <summary>
            /// Interface for equality comparison
            /// </summary>
            /// <param name="other">An instance for comparison</param>
            /// <returns>Comparison result</returns>
            public bool Equals(string other)
            {
                return other.ToLower() == this.lowerFilePath;
            }
        }


        /// <summary>
        /// Thread-safe queue
        /// </summary>
        private List<QueueFile> queue = new List<QueueFile>();
        /// <summary>
        /// Pause between the moment when the file was detected and the moment it is ready for processing
        /// </summary>
        private int processingDelay = 0;

        /// <summary>
        /// Detection time per path, keyed by the path as given, in its original case.
        /// </summary>
        private Dictionary<string, DateTime> filesDelay = new Dictionary<string, DateTime>();



        /// <summary>
        /// Pause between the moment when the file was detected and the moment it is ready for processing
        /// </summary>
        public int ProcessingDelay
        {
            set { this.processingDelay = value; }
            get { return this.processingDelay; }
        }


        /// <summary>
        /// Checks if processing queue has files
        /// </summary>
        /// <returns>True if queue has files</returns>
        public bool QueueHasFile()
        {
            lock (this.queue)
            {
                // Same as looping over the queue and checking if any file is ready for processing
                // i.e. the pause is over
                foreach (QueueFile item in this.queue)
                {
                    if (this.filesDelay.ContainsKey(item.FilePath))
                    {
                        // Example: with a delay of 5 and a file detected 3 seconds ago, 3 < 5, so
                        // the file is not ready yet.
                        if ((DateTime.Now - this.filesDelay[item.FilePath]).TotalSeconds < this.processingDelay)
                        {
                            continue;
                        }
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Adds next file path with a name which has not been processed yet
        /// </summary>
        /// <param name="filePath">File path</param>
        public bool QueueAddFile(string filePath)
        {
            lock (this.queue)
            {
                QueueFile qf = new QueueFile(filePath);
                // Duplicate paths, in any case, are ignored and keep their first detection time.
                if (!this.queue.Contains(qf))
                {
                    // The time is recorded before the extension check, so other file types also
                    // get an entry here but never join the queue.
                    this.filesDelay[filePath] = DateTime.Now;
                    if (Path.GetExtension(filePath).ToLower() == ".pdf" || Path.GetExtension(filePath).ToLower() == ".zip")
                    {
                        this.queue.Add(qf);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Clears queue
        /// </summary>
        public void QueueClear()
        {
            lock (this.queue)
            {
                this.queue.Clear();
                this.filesDelay.Clear();
            }
        }

        /// <summary>
        /// Counts a numbers of queue files
        /// </summary>
        /// <returns>Files in queue</returns>
        public int QueueGetFilesCount()
        {
            lock (this.queue)
            {
                int count = 0;
                foreach (QueueFile file in this.queue)
                {
                    if (this.filesDelay.ContainsKey(file.FilePath))
                    {
                        if ((DateTime.Now - this.filesDelay[file.FilePath]).TotalSeconds < this.processingDelay)
                        {
                            continue;
                        }
                    }
                    count++;
                }
                return count;
            }
        }
        /// <summary>
        /// Peeks for a file path
        /// </summary>
        /// <param name="peek"></param>
        /// <returns></returns>
        public QueueFile QueueGetFile(bool peek)
        {
            lock (this.queue)
            {
                QueueFile item = null;
                // This picks the first ready file in the order files were added.
                foreach (QueueFile file in this.queue)
                {

                    // A queued file without a time entry is never returned here, although
                    // QueueHasFile and QueueGetFilesCount count it as ready.
                    if (this.filesDelay.ContainsKey(file.FilePath))
                    {
                        if ((DateTime.Now - this.filesDelay[file.FilePath]).TotalSeconds < this.processingDelay)
                        {
                            continue;
                        }
                        item = file;
                        break;
                    }
                }

                // A peek leaves the file queued. Otherwise the file and its time entry are
                // removed. The result is null when no file is ready.
                if (!peek)
                {
                    if (item != null)
                    {
                        if (this.filesDelay.ContainsKey(item.FilePath))
                        {
                            this.filesDelay.Remove(item.FilePath);
                        }
                        this.queue.Remove(item);
                    }
                }
                return item;
            }
        }


    }
}
