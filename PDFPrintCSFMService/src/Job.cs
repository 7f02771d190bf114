/*
 * Moves one input file through a staged print pipeline: a copy into a per-job temp folder, an
 * optional archive copy, an upload to a print server through a shared service client, a wait until
 * the server reports it printed, then cleanup. A caller invokes ProcessOneStep repeatedly, and
 * Status records the stage reached, so each call resumes where the last one stopped. A failure
 * sets Error, which also counts an attempt in CountAttempts, and each stage that succeeds resets
 * that count to zero. Failures the code treats as final set Status to stopped and move the input
 * file, with an .err note, into the errors folder. Progress and errors accumulate as records in
 * Events, and file names and folder paths can come from templates expanded by NewName.
 */
using PDFPrintCSFM.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace PDFPrintCSFM
{
    /// <summary>
    /// Holds one input file's settings and progress; the instance keeps Status, TempName, JobGuId
    /// and its temp folder id between calls, so the same object has to be passed through every
    /// step.
    /// </summary>
    public class Job
    {
        private int _MaxAttempts;
        private int _WaitingTime;
        /// <summary>
        /// Set by the caller after construction; when it is null the archived stage does nothing
        /// and the job stays archived. Calls on it are made under a lock on the client itself.
        /// </summary>
        public ServiceReference1.WSTService2Client client;
        /// <summary>
        /// Backing field of Error; the success paths write it directly, which clears the message
        /// without counting an attempt.
        /// </summary>
        private string _error;
        internal DateTime AllowedStartTime;//Время, после которого можно начать обрабатывать джоб

        /// <summary>
        /// Stages in the order ProcessOneStep advances them; stopped ends processing, because no
        /// stage block matches it.
        /// </summary>
        internal enum JobStatus { collected, stopped, copied, archived, uploaded, printed, finished };

        internal string JobName { get; set; }
        /// <summary>
        /// Written as text into every record this job logs.
        /// </summary>
        internal int Id { get; set; }
        internal string InputFolder { get; set; }
        internal string FilePath { get; set; }
        internal bool DeleteInFile { get; set; }
        /// <summary>
        /// File name only, taken from FilePath; it names the archive copy and is the %ORIGNAME% and
        /// %ORIGEXT% source for the temp name.
        /// </summary>
        internal string CurrentFileName { get; set; }
        /// <summary>
        /// Optional naming template for the temp copy; when blank the copy keeps CurrentFileName.
        /// </summary>
        internal string Template { get; set; }
        internal DateTime DateAndTime { get; set; }
        internal bool UseArchiveFolder { get; set; }
        /// <summary>
        /// Resolved once in the constructor from the archive template, so %DATE% and %TIME% there
        /// reflect construction time.
        /// </summary>
        internal string PathToArchiveFolder { get; set; }
        internal string PathToErrorsFolder { get; set; }

        /// <summary>
        /// A stored value of zero or below reads as 1.
        /// </summary>
        internal int MaxAttempts
        {
            get
            {
                return _MaxAttempts > 0 ? _MaxAttempts : 1;
            }
            set
            {
                _MaxAttempts = value;
            }
        }

        /// <summary>
        /// A stored value of zero or below reads as 10.
        /// </summary>
        internal int WaitingTime
        {
            get { return _WaitingTime > 0 ? _WaitingTime : 10; }
            set { _WaitingTime = value; }
        }

        /// <summary>
        /// Increased by every write to Error and reset to zero after each stage that succeeds, so
        /// it counts the consecutive failures of the current stage.
        /// </summary>
        internal int CountAttempts { get; set; }
        /// <summary>
        /// Value substituted for %COUNTER% in templates.
        /// </summary>
        internal int Counter { get; set; }
        /// <summary>
        /// Bounds the one-second polls of the uploaded stage; see the loop there.
        /// </summary>
        internal int ProcessingTimeout { get; set; }
        public string PathTriggerFile { get; set; }
        /// <summary>
        /// The print server's id of this job's upload.
        /// </summary>
        protected string JobGuId { get; set; }
        public string PathPrintFilesList { get; set; }

        /// <summary>
        /// Entries are added through AddRecordToLog under a lock on this list; in the calls here
        /// TypeMessage 1 marks errors and 2 marks events.
        /// </summary>
        internal List<ErrorRecord> Events = new List<ErrorRecord>();//для записи событий и ошибок

        /// <summary>
        /// Appends one record stamped with the current time in the current culture's format and
        /// this job's Id; the lock lets several threads add to the same list.
        /// </summary>
        private void AddRecordToLog(int typeMessage, string errorKeyword, string shortText, string inFile, string jobName, string profile, string errorMessage, string action, string endFolder)
        {
            lock (Events)
            {
                Events.Add(new ErrorRecord()
                {
                    TypeMessage = typeMessage,
                    DateTime = DateTime.Now.ToString(CultureInfo.CurrentCulture),
                    ErrorKeyword = errorKeyword,
                    ShortText = shortText,
                    InFilePath = inFile,
                    JobName = jobName,
                    Id = this.Id.ToString(),
                    Profile = profile,
                    ErrorMessage = errorMessage,
                    Action = action,
                    EndFolderPath = endFolder
                });
            }
        }

        /// <summary>
        /// Builds the same record as AddRecordToLog but does not store it, returning its
        /// FullDescription text for the .err file.
        /// </summary>
        private string FullErrorRecord(int typeMessage, string errorKeyword, string shortText, string inFile, string jobName, string profile, string errorMessage, string action, string endFolder)
        {
            return new ErrorRecord()
            {
                TypeMessage = typeMessage,
                DateTime = DateTime.Now.ToString(CultureInfo.CurrentCulture),
                ErrorKeyword = errorKeyword,
                ShortText = shortText,
                InFilePath = inFile,
                JobName = jobName,
                Id = this.Id.ToString(),
                Profile = profile,
                ErrorMessage = errorMessage,
                Action = action,
                EndFolderPath = endFolder
            }.FullDescription;
        }

        /// <summary>
        /// Placeholders are replaced in the order of the array; a replacement value that contains
        /// another placeholder is also replaced when that placeholder comes later in the array.
        /// Example: template "%DATE%_%COUNTER%" with Counter 7 gives "2024.01.31_7" on that date.
        /// </summary>
        private string NewName(string fullName = "", string template = "", bool checkFileName = true, bool checkPath = false)
        {
            // Example: fullName "scan.pdf", template "%ORIGNAME%_%COUNTER%.%ORIGEXT%" and Counter
            // 3 give "scan_3.pdf".
            string[] templates = new[] { "%DATE%", "%TIME%", "%COUNTER%", "%ORIGNAME%", "%ORIGEXT%", "%JOB_NAME%", "%PROFILE%" };
            string res = template;
            foreach (string s in templates)
            {
                switch (s)// own name user template
                {
                    case "%DATE%": res = res.Replace(s, DateTime.Now.ToString("yyyy.MM.dd"));
                        break;
                    case "%TIME%": res = res.Replace(s, DateTime.Now.ToString("HH.mm.ss.fff"));
                        break;
                    case "%COUNTER%": res = res.Replace(s, Counter.ToString());
                        break;
                    // With an empty fullName, as for the archive path, this and %ORIGEXT% become
                    // empty.
                    case "%ORIGNAME%": res = res.Replace(s, Path.GetFileNameWithoutExtension(fullName));
                        break;
                    // The dot is stripped, so ".pdf" becomes "pdf" and a template has to supply
                    // its own dot.
                    case "%ORIGEXT%": res = res.Replace(s, Path.GetExtension(fullName).Replace(".", ""));
                        break;
                    case "%JOB_NAME%": res = res.Replace(s, JobName);
                        break;
                    case "%PROFILE%": res = res.Replace(s, Profile);
                        break;
                }
            }
            // For file names every invalid character, directory separators included, becomes an
            // underscore, so a JobName such as "a/b" yields "a_b".
            if (checkFileName)
            {
                foreach (char c in Path.GetInvalidFileNameChars())
                    res = res.Replace(c.ToString(), "_");
            }
            // Path mode keeps the separators and replaces only characters invalid anywhere in a
            // path; the constructor uses this mode for the archive folder.
            if (checkPath)
            {
                foreach (char c in Path.GetInvalidPathChars())
                    res = res.Replace(c.ToString(), "_");
            }
            return res;
        }

        internal string Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
                // Each assignment, even of the same text, counts one attempt, so every failed
                // stage adds one per call.
                this.CountAttempts++;
            }
        }

        internal bool Working { get; set; }
        internal JobStatus Status { get; set; }
        /// <summary>
        /// Per-job id naming the temp subfolder, so two jobs with equal file names do not share a
        /// temp folder.
        /// </summary>
        private string Guid { get; set; }
        internal string Profile { get; set; }
        /// <summary>
        /// The temp copy's name, chosen when the copy is made, so the later stages find that copy
        /// even when the template holds %TIME%.
        /// </summary>
        private string TempName { get; set; }

        /// <summary>
        /// Creates object for manage Job
        /// </summary>
        /// <param name="jobName">Name of Job</param>
        /// <param name="inputFolder">Input folder</param>
        /// <param name="deleteInFile">If true delete tne file after procsessing Job</param>
        /// <param name="filePath">Path to file in Input folder</param>
        /// <param name="useArchiveFolder">it true archiving job</param>
        /// <param name="pathArchiveFolder">path to archive folder</param>
        /// <param name="keepSubfolderStructureForArchive">if task contain subfolders keep its structure in archive folder</param>
        /// <param name="pathToErrorsFolder">Move fatal error file to this folder</param>
        /// <param name="maxAttempts">Max attempts to process job (-1 infinity)</param>
        /// <param name="waitingTime">Time in seconds delay before step processing</param>
        /// <param name="profile">Print profile name</param>
        /// <param name="processingTimeout">Maximum time to wait for printing</param>
        /// <param name="pathPfl">path to pfl file</param>
        internal Job(string jobName, string inputFolder, bool deleteInFile, string filePath, bool useArchiveFolder, string pathArchiveFolder, bool keepSubfolderStructureForArchive, string pathToErrorsFolder, int maxAttempts, int waitingTime, string profile, int processingTimeout, string pathPfl = "", string pathTriggerFile = "")
        {
            InputFolder = inputFolder;
            PathTriggerFile = pathTriggerFile;
            PathPrintFilesList = pathPfl;
            DeleteInFile = deleteInFile;
            FilePath = filePath;
            CurrentFileName = System.IO.Path.GetFileName(filePath);
            // Timestamp of the input file at collection time, read from disk.
            DateAndTime = File.GetLastWriteTime(filePath);
            UseArchiveFolder = useArchiveFolder;
            PathToErrorsFolder = pathToErrorsFolder;
            Profile = profile;
            MaxAttempts = maxAttempts;
            WaitingTime = waitingTime;
            JobName = jobName;
            ProcessingTimeout = processingTimeout;
            // Example: filePath C:\in\sub\x.pdf, inputFolder C:\in and archive template D:\arch
            // give D:\arch\sub\x.pdf after the replace, and then the directory D:\arch\sub.
            if (keepSubfolderStructureForArchive)
            {
                PathToArchiveFolder = Path.GetDirectoryName(filePath.Replace(inputFolder, NewName(checkFileName: false, checkPath: true, template: pathArchiveFolder)));
            }
            else
            {
                // Without subfolders every file of the job goes straight into the expanded archive
                // folder.
                PathToArchiveFolder = NewName(checkFileName: false, checkPath: true, template: pathArchiveFolder);
            }

            Status = JobStatus.collected;
            Guid = System.Guid.NewGuid().ToString().Trim(new char[] { '{', '}' });
            Working = false;
            // Set through the field so that the job starts with CountAttempts at zero.
            _error = "";
        }

        /// <summary>
        /// Opens the file for writing and closes it at once; any exception, whatever its cause, is
        /// read as locked, so the calling stage records an error and retries on the next call.
        /// </summary>
        public static bool IsLocked(string filePath)
        {
            try
            {
                using (File.OpenWrite(filePath)) { }
                return false;
            }
            catch
            {
                // The file is unavailable because it is:
                // - still being written to
                // - being processed by another thread
                // - does not exist (has already been processed)
            }
            // file is locked
            return true;
        }

        /// <summary>
        /// Collection sends a file with this attribute to the errors folder instead of copying it.
        /// </summary>
        private static bool IsFileReadOnly(string filePath)
        {
            return new FileInfo(filePath).IsReadOnly;
        }

        /// <summary>
        /// Runs the current stage and, when a stage succeeds without returning, falls through to
        /// the next one in the same call, so one call can copy, archive and upload, while the wait
        /// for printing starts in a later call.
        /// </summary>
        internal void ProcessOneStep()
        {
            // Example: Template "%JOB_NAME%_%ORIGNAME%.%ORIGEXT%" with JobName "J1" and
            // CurrentFileName "a.pdf" gives the temp name "J1_a.pdf".
            if (Status == JobStatus.collected)
                TempName = string.IsNullOrWhiteSpace(Template) ? CurrentFileName : NewName(CurrentFileName, Template);
            // Recomputed on every call from the fixed Guid, so each stage finds the same folder.
            string tempFolderPath = Path.Combine(Path.GetTempPath(), "GalviVel", Resources.AppName, Guid);
            string tempPath = Path.Combine(tempFolderPath, TempName);
            if (Status == JobStatus.collected)
            {
                try
                {
                    // A folder left by an earlier failed attempt is emptied, so only the fresh
                    // copy remains.
                    if (!Directory.Exists(tempFolderPath))
                        Directory.CreateDirectory(tempFolderPath);
                    else
                        ClearFolder(tempFolderPath);
                }
                catch (Exception e)
                {
                    Error = e.Message;
                    return;
                }
                if (File.Exists(FilePath))
                {
                    if (IsFileReadOnly(FilePath))
                    {
                        // Counts an attempt and keeps the message even when the move below
                        // succeeds.
                        Error = Resources.ReadOnly;
                        if (Directory.Exists(PathToErrorsFolder))
                        {
                            try
                            {
                                MoveToErrorFolder(Resources.ReadOnly);
                                // Stopped only after a successful move; if the move throws, the
                                // job stays collected and the read-only check runs again on the
                                // next call.
                                Status = JobStatus.stopped;
                            }
                            catch (Exception e)
                            {
                                Error = e.Message;
                            }
                        }
                        else
                        {
                            // With no errors folder the job stops and the input file stays where
                            // it is.
                            Status = JobStatus.stopped;
                            AddRecordToLog(1, "ERROR", "", FilePath, JobName, Profile, Resources.FolderNotExist + ":" + PathToErrorsFolder, "", "");
                            return;
                        }
                    }
                    else if (IsLocked(FilePath))
                    {
                        // The job stays collected and is tried again on the next call.
                        Error = Resources.FileIsBlocked;
                        return;
                    }
                    else
                    {
                        try
                        {
                            // Overwrites any file of the same name already in the temp folder.
                            File.Copy(FilePath, tempPath, true);
                            Status = JobStatus.copied;
                            CountAttempts = 0;
                            AddRecordToLog(2, "EVENT", Resources.eventCopied, FilePath, JobName, Profile, "Ok", "", tempFolderPath);
                        }
                        catch (Exception e)
                        {
                            Error = e.Message;
                            return;
                        }
                    }                    
                }
                else
                {
                    // A vanished input keeps the job in collected and counts an attempt on every
                    // call.
                    Error = Resources.FileNotExist;
                    return;
                }
            }
            if (Status == JobStatus.copied)
            {
                if (UseArchiveFolder)
                {
                    // The temp copy is checked rather than the input, since every later stage
                    // works from the copy.
                    if (IsLocked(tempPath))
                    {
                        Error = Resources.FileIsBlocked;
                    }
                    else
                    {
                        // The archive copy keeps the input file's name, not TempName.
                        string destPath = Path.Combine(PathToArchiveFolder, CurrentFileName);
                        try
                        {
                            string descr = Resources.eventCopied;
                            if (File.Exists(destPath))
                            {
                                descr = Resources.FileIsOverwritten;
                                // Clears a read-only attribute so the overwrite below can succeed.
                                File.SetAttributes(destPath, FileAttributes.Normal);
                            }
                            if (!Directory.Exists(PathToArchiveFolder))
                            {
                                // Creates missing parent folders as well.
                                Directory.CreateDirectory(PathToArchiveFolder);
                            }
                            File.Copy(tempPath, destPath, true);
                            AddRecordToLog(2, "EVENT", descr, FilePath, JobName, Profile, "Ok", "", PathToArchiveFolder);
                            Status = JobStatus.archived;
                            CountAttempts = 0;
                        }
                        catch (Exception e)
                        {
                            Error = e.Message;
                            return;
                        }
                    }
                }
                else
                {
                    // With archiving off this stage passes straight through.
                    Status = JobStatus.archived;
                    CountAttempts = 0;
                }
            }
            if (Status == JobStatus.archived)
            {
                if (File.Exists(tempPath))
                {
                    if (IsLocked(tempPath))
                    {
                        Error = Resources.FileIsBlocked;
                        return;
                    }
                    else if (client != null)
                    {
                        try
                        {
                            int maxPage = -1;
                            string label = Path.GetFileName(tempPath);
                            // Example: a temp name "Scan.PDF" gives the label "Scan.PDF" and ext
                            // "pdf", which the upload sends as "PDF".
                            string ext = Path.GetExtension(tempPath).ToLower().TrimStart(new char[] { '.' });

                            var uploadJobData = new UploadJobData
                            {
                                Ext = ext,
                                SettingsName = Profile,
                                MaxPages = maxPage,
                                Label = label,
                                FilePath = tempPath,
                                Priority = 5,
                                GfiName = ""
                            };
                            // Blocks until the server answers; JobGuId then holds the id that the
                            // status polls use.
                            UploadJobAsync(uploadJobData);

                            // GetStatus returns 0 when the status call throws, which is read as a
                            // lost connection and stops the job with the input file left in place.
                            int state = GetStatus();
                            if (state == 0)
                            {
                                Error = Resources.strConnectionFailed;
                                Status = JobStatus.stopped;
                                return;
                            }
                            if (state > 0 | state < 6)
                            {
                                // Clearing through the field leaves CountAttempts unchanged.
                                _error = string.Empty;
                                AddRecordToLog(2, "EVENT", Resources.eventUploaded, FilePath, JobName, Profile, "Ok", "", "");
                                Status = JobStatus.uploaded;
                                // Returning here leaves the wait for printing to the next call.
                                return;
                            }
                        }
                        catch (Exception Ex)
                        {
                            // An upload or status failure keeps the job archived, so the next call
                            // uploads again.
                            Error = Ex.Message;
                        }
                    }
                }
                else
                {
                    Error = Resources.FileNotExist;
                    return;
                }
            }
            if (Status == JobStatus.uploaded)
            {
                // Codes as this block treats them: 0 a failed call, 1 to 3 still working, 4 or 5
                // printed, 6 and above a print error.
                int finished = GetStatus();
                int t = 0;
                // Polls once a second and t counts the sleeps, so with ProcessingTimeout 3 the
                // loop sleeps at most four times, and this call blocks its thread for that long.
                while (t <= ProcessingTimeout && finished != 0 && finished < 4)
                {
                    Thread.Sleep(1000);
                    t += 1;
                    finished = GetStatus();
                }
                if (finished == 4 | finished == 5)
                {
                    AddRecordToLog(2, "EVENT", Resources.eventPrinted, FilePath, JobName, Profile, "Ok", "", "");
                    Status = JobStatus.printed;
                    _error = string.Empty;
                }
                else
                {
                    // Each failure stops the job and moves the input file to the errors folder; an
                    // exception from that move is not caught here and reaches the caller before
                    // the temp folder is removed.
                    if (finished >= 6)
                    {
                        AddRecordToLog(1, "ERROR", "", FilePath, JobName, Profile, Resources.ErrorPrinting, "", "");
                        Status = JobStatus.stopped;
                        MoveToErrorFolder(Resources.ErrorPrinting);
                    }
                    else if (finished == 0)
                    {
                        AddRecordToLog(1, "ERROR", "", FilePath, JobName, Profile, Resources.strConnectionFailed, "", "");
                        Status = JobStatus.stopped;
                        MoveToErrorFolder(Resources.strConnectionFailed);
                        Thread.Sleep(500);
                    }
                    else
                    {
                        AddRecordToLog(1, "ERROR", "", FilePath, JobName, Profile, Resources.TimeLimitExceeded + "!!!", "ProcessingTimeout=" + ProcessingTimeout.ToString(), "");
                        Status = JobStatus.stopped;
                        MoveToErrorFolder(Resources.TimeLimitExceeded);
                        Thread.Sleep(500);
                    }
                    // The temp folder is removed after a failed print, and a failure to delete it
                    // is ignored.
                    try
                    {
                        Directory.Delete(tempFolderPath, true);
                    }
                    catch { }
                    return;
                }
            }
            if (Status == JobStatus.printed)
            {
                try
                {
                    // The temp folder is removed before the input file is deleted. If the deletion
                    // throws, the next retry finds the job still in the printed state and the temp
                    // folder already gone.
                    if (Directory.Exists(tempFolderPath))
                        Directory.Delete(tempFolderPath, true);
                    // With DeleteInFile off the input file stays in the input folder after
                    // printing.
                    if (DeleteInFile)
                    {
                        File.Delete(FilePath);
                        AddRecordToLog(2, "EVENT", Resources.eventDeleted, FilePath, JobName, Profile, "Ok", "", "");
                    }
                    Status = JobStatus.finished;
                    CountAttempts = 0;
                }
                catch (Exception e)
                {
                    Error = e.Message;
                }
            }
        }

        /// <summary>
        /// Copies the input file into the errors folder, deletes the original, then writes an .err
        /// file with the error next to the copy; a blank errors path does nothing, and a folder
        /// that cannot be created ends the call silently.
        /// </summary>
        private void MoveToErrorFolder(string errorDescription)
        {
            if (!string.IsNullOrWhiteSpace(PathToErrorsFolder))
            {
                if (!Directory.Exists(PathToErrorsFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(PathToErrorsFolder);
                    }
                    catch
                    {
                        return;
                    }
                }
                bool overWrite = false;
                if (FilePath != null)
                {
                    string destPath = Path.Combine(PathToErrorsFolder, Path.GetFileName(FilePath));
                    // An existing file of that name is cleared of read-only and deleted, and the
                    // overwrite is logged as an extra event.
                    if (File.Exists(destPath))
                    {
                        overWrite = true;
                        File.SetAttributes(destPath, FileAttributes.Normal);
                        File.Delete(destPath);
                    }
                    else if (Directory.Exists(destPath))
                        overWrite = true;
                    // A copy followed by a delete; the source's attributes are reset before the
                    // delete so a read-only input can be removed.
                    File.Copy(FilePath, destPath, true);
                    File.SetAttributes(FilePath, FileAttributes.Normal);
                    File.Delete(FilePath);
                    AddRecordToLog(1, "ERROR", "", FilePath, JobName, Profile, errorDescription, Resources.MovedToErrorFolder, PathToErrorsFolder);
                    if (overWrite)
                        AddRecordToLog(2, "EVENT", Resources.FileIsOverwritten, FilePath, JobName, Profile, "Ok", "", PathToErrorsFolder);
                    // Example: an input x.pdf copied to errors\x.pdf gets errors\x.err holding
                    // this one line.
                    string[] errors = {
                                           FullErrorRecord(1, "ERROR", "", FilePath, JobName, Profile, errorDescription, Resources.MovedToErrorFolder, PathToErrorsFolder)
                                      };
                    CreateErrFile(destPath, errors);
                }
            }
        }

        /// <summary>
        /// Derives the .err path from the name without its extension, so x.pdf and x.txt in one
        /// folder share x.err; an existing one is replaced, and each error becomes one line.
        /// </summary>
        private static void CreateErrFile(string parentFile, string[] errors)
        {
            string path;
            string directoryName = Path.GetDirectoryName(parentFile);
            path = Path.Combine(directoryName, Path.GetFileNameWithoutExtension(parentFile) + ".err");

            if (File.Exists(path))
                File.Delete(path);
            // Creates the empty file and releases its handle at once, so the appends below can
            // open it.
            File.Create(path).Dispose();
            foreach (string err in errors)
            {
                File.AppendAllText(path, err + Environment.NewLine);
            }
        }

        /// <summary>
        /// Asks the server for the state of the upload identified by JobGuId; any exception,
        /// including the one a null client raises at the lock, returns 0.
        /// </summary>
        private int GetStatus()
        {
            try
            {
                // One call at a time on the shared client, as in UploadJobAsync.
                lock (client)
                {
                    return client.GetStatus(JobGuId);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Bundles the upload arguments in the order UploadJobEx8 takes them.
        /// </summary>
        private class UploadJobData
        {
            public string Ext { get; set; }
            public string SettingsName { get; set; }
            public int MaxPages { get; set; }
            /// <summary>
            /// Only the constructor sets it, so it is always sent as an empty string.
            /// </summary>
            public string AdditionalOutput { get; private set; }
            public string Label { get; set; }
            public string FilePath { get; set; }
            public int Priority { get; set; }
            public string GfiName { get; set; }

            /// <summary>
            /// The defaults keep the string arguments non-null; Ext has to stay non-null because
            /// the upload calls ToUpper on it.
            /// </summary>
            public UploadJobData()
            {
                Ext = "";
                SettingsName = "";
                AdditionalOutput = "";
                Priority = 5;
                GfiName = "";
            }
        }

        /// <summary>
        /// Runs synchronously despite its name. An exception reaches the caller, which records it as
        /// the attempt's error and tries the upload again, instead of asking for the status of an
        /// upload that did not happen.
        /// </summary>
        private void UploadJobAsync(UploadJobData data)
        {
            // Counts the upload in the shared counter before it starts; the outer finally undoes
            // it even when the upload throws.
            IncrementUploadCounter();
            try
            {
                // The temp copy itself is sent, read fully into memory as a single byte array.
                string transportFileName = data.FilePath;
                bool deleteTransportFile = false;
                try
                {
                    ServiceReference1.UploadJobResult jobResult;
                    // The worker threads share one client, and Mono's client fills an operation's
                    // serializer cache without a lock, so its calls are made one at a time.
                    lock (client)
                    {
                        jobResult = client.UploadJobEx8(data.Ext.ToUpper(), data.SettingsName, data.GfiName,
                            data.MaxPages, data.AdditionalOutput, data.Label, data.Priority, File.ReadAllBytes(transportFileName));
                    }
                    // The id is stored whenever the server returns one, so the status of an
                    // upload without pages is asked for too and reported as failed.
                    if (!string.IsNullOrEmpty(jobResult.JobGuid))
                    {
                        JobGuId = jobResult.JobGuid;
                    }
                }
                finally
                {
                    if (deleteTransportFile) File.Delete(transportFileName);
                }
            }
            finally
            {
                DecrementUploadCounter();
            }
        }

        /// <summary>
        /// Static, so it counts uploads in progress across all jobs; it is changed only through
        /// Interlocked, so concurrent threads do not lose updates.
        /// </summary>
        private static int _uploadCounter;

        private static void IncrementUploadCounter()
        {
            System.Threading.Interlocked.Increment(ref _uploadCounter);
        }

        private static void DecrementUploadCounter()
        {
            System.Threading.Interlocked.Decrement(ref _uploadCounter);
        }

        /// <summary>
        /// Deletes each file, after clearing attributes such as read-only, and each subfolder with
        /// its contents; every failure is ignored, so a locked item stays while the rest are still
        /// removed.
        /// </summary>
        private static void ClearFolder(string path)
        {
            DirectoryInfo directory = new DirectoryInfo(path);
            foreach (System.IO.FileInfo file in directory.GetFiles())
            {
                try
                {
                    File.SetAttributes(file.FullName, FileAttributes.Normal);
                    file.Delete();
                }
                catch
                {
                }
            }
            foreach (System.IO.DirectoryInfo subDirectory in directory.GetDirectories())
            {
                try
                {
                    subDirectory.Delete(true);
                }
                catch
                {
                }
            }
        }
    }
}
