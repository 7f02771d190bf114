/*
 * Keeps a queue of jobs for PDF files, keyed by file path, and runs them on a pool of worker
 * threads that share one WCF service client. CreateJobs fills the queue in one of two ways. It can
 * rescan every folder row of a DataTable, with optional .rd trigger files, date filters and
 * sorting, or it can take a single detected file; in both cases each .pfl print list becomes one
 * job per listed PDF or per PDF in a listed folder. Start clears a temp folder, reads LastJobID
 * from the registry into ProcessId.ID, opens the client and starts a collector thread that
 * launches NumThreads ProcessJobs loops. Each loop takes a free job from GetNextJob, calls
 * ProcessOneStep, and either schedules a retry after WaitingTime seconds or removes the job and
 * deletes its trigger file and print list once no other job refers to them. The jobs dictionary
 * doubles as the main lock, and Stop sets ShouldStop, waits for the collector to end and then
 * clears the queue.
 */
using Microsoft.Win32;
using PDFPrintCSFM.Properties;
using PDFPrintCSFM.ServiceReference1;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Threading;

namespace PDFPrintCSFM
{
    /// <summary>
    /// One instance owns the queue, but Client and the saved default proxy are static and so are
    /// shared by every instance in the process.
    /// </summary>
    public class JobsDispatcher
    {
        /// <summary>
        /// Pending and retrying jobs keyed by full file path, so a path can be queued only once. It
        /// is also the lock object within this class for the queue, Templates, Counters and the
        /// check-then-delete of trigger files and print lists.
        /// </summary>
        private Dictionary<string, Job> jobs = new Dictionary<string, Job>();
        /// <summary>
        /// Next counter value per job name, used for templated file names. SetTemplate seeds it
        /// once from a row's Counter column and GetNextJob advances it; it is public so the current
        /// values can be read back.
        /// </summary>
        public Dictionary<string, int> Counters = new Dictionary<string, int>();
        // Job name -> file-name template, empty where the row does not use one.
        private Dictionary<string, string> Templates = new Dictionary<string, string>();

        /// <summary>
        /// Raw value behind NumThreads; zero or a negative value means one worker.
        /// </summary>
        private int _numThreads;
        /// <summary>
        /// Single client built by InitClient and given to every job in GetNextJob. It stays null
        /// until InitClient succeeds and goes back to null when building it fails.
        /// </summary>
        internal static ServiceReference1.WSTService2Client Client = null;

        /// <summary>
        /// Full descriptions of logged records, added under its own lock by AddError and by
        /// ProcessJobs on shutdown, and copied out by GetErrors.
        /// </summary>
        private List<string> errors = new List<string>();

        /// <summary>
        /// Print lists already expanded, keyed by path; an entry blocks rereading that list until
        /// DeletePfl deletes the file and removes the entry.
        /// </summary>
        private Dictionary<string, Pfl> PFLs = new Dictionary<string, Pfl>();
        private Thread _collectFilesThread;
        /// <summary>
        /// Registered .rd trigger files keyed by path. CreateJobs(DataRow, string) uses it to skip
        /// a trigger it has already handled, and DeleteTriggerFile removes the entry after deleting
        /// the file.
        /// </summary>
        private Dictionary<string, TriggerFile> _triggerFiles = new Dictionary<string, TriggerFile>();

        /// <summary>
        /// The system default proxy as it was before SetupProxy first ran, kept so that turning the
        /// proxy setting off restores it.
        /// </summary>
        private static IWebProxy _defaultWebProxy;

        public bool IsUsingLog { get; set; }

        public string LogPath { get; set; }

        /// <summary>
        /// 0 logs records of every type; any other value logs only records whose TypeMessage equals
        /// it, e.g. 1 keeps only the ERROR records that AddError builds.
        /// </summary>
        public int LogType { get; set; }

        /// <summary>
        /// Worker count used by CollectFiles; values below 1, including the default 0, give one
        /// worker.
        /// </summary>
        public int NumThreads
        {
            get
            {
                if (_numThreads > 0)
                    return _numThreads;
                return 1;
            }
            set { _numThreads = value; }
        }

        /// <summary>
        /// Passed to each Job when it is constructed and set on it again when GetNextJob first
        /// hands it out.
        /// </summary>
        public int ProcessingTimeout { get; set; }

        /// <summary>
        /// Address that InitClient puts on the client, replacing the address of the named endpoint
        /// configuration.
        /// </summary>
        public string ServiceUrl { get; set; }

        /// <summary>
        /// If both UserName and Password are empty, InitClient uses the plain binding without
        /// credentials; otherwise it uses the SSL binding with these as user-name credentials.
        /// </summary>
        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Records a trigger file with its last write time. A path already registered makes Add
        /// throw and the exception is swallowed, so the first registration stands; file-system
        /// errors are swallowed too.
        /// </summary>
        void RegisterTriggerFile(string path)
        {
            try
            {
                TriggerFile triggerFile = new TriggerFile(path, File.GetLastWriteTime(path));
                lock (_triggerFiles)
                {
                    _triggerFiles.Add(path, triggerFile);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes a trigger file once no queued job refers to it. A blank or missing path does
        /// nothing, and a failed delete leaves both the file and its registration in place.
        /// </summary>
        void DeleteTriggerFile(string path)
        {
            if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
            {
                lock (jobs)
                {
                    // A trigger file is kept while any queued job still points at it. It is
                    // deleted only after the last job from its folder has been removed, which is
                    // why ProcessJobs calls RemoveJob before DeleteTriggerFile.
                    if (jobs.Any(x => x.Value?.PathTriggerFile == path))
                        return;
                    try
                    {
                        // Attributes are reset to Normal first so that a read-only trigger file
                        // can still be deleted.
                        File.SetAttributes(path, FileAttributes.Normal);
                        File.Delete(path);

                        // _triggerFiles has its own lock because RegisterTriggerFile also takes
                        // it, sometimes without holding the jobs lock.
                        lock (_triggerFiles)
                        {
                            _triggerFiles.Remove(path);
                        }
                    }
                    catch
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Marks a print list as seen, with its last write time. As with trigger files, a duplicate
        /// path or a file-system error is swallowed and the existing entry is kept.
        /// </summary>
        void RegisterPfl(string path)
        {
            try
            {
                Pfl pfl = new Pfl(path, File.GetLastWriteTime(path));
                PFLs.Add(path, pfl);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a copy of the collected error descriptions; the list itself keeps growing and is
        /// not cleared here.
        /// </summary>
        public string[] GetErrors()
        {
            return errors.ToArray();
        }
        /// <summary>
        /// Set only by Stop; each ProcessJobs loop checks it once per pass and then ends.
        /// </summary>
        public bool ShouldStop { get; private set; }

        /// <summary>
        /// Hands the first eligible job, in the dictionary's enumeration order, to a worker and
        /// marks it Working so that no other worker takes it; returns null when none qualifies. A
        /// job is eligible when it is not Working, not stopped, has fewer attempts than
        /// MaxAttempts, and has either never been tried or reached its AllowedStartTime.
        /// </summary>
        internal Job GetNextJob()
        {
            lock (jobs)
            {
                foreach (Job curJob in jobs.Values)
                {
                    // Example with MaxAttempts 3: a job at CountAttempts 2 whose AllowedStartTime
                    // is still ahead is skipped, and once that time passes it is returned. At
                    // CountAttempts 3 it is never returned again unless a table rescan resets it.
                    if (!curJob.Working
                        && ((curJob.CountAttempts > 0 && curJob.AllowedStartTime <= DateTime.Now) || curJob.CountAttempts == 0)
                        && (curJob.CountAttempts < curJob.MaxAttempts 
                        && curJob.Status != Job.JobStatus.stopped))
                    {
                        // Runs only while Id is 0; it then sets Id from ProcessId.ID and copies
                        // the dispatcher's current ProcessingTimeout.
                        if (curJob.Id == 0)
                        {
                            curJob.Id = ProcessId.ID;
                            curJob.ProcessingTimeout = ProcessingTimeout;
                            // The file-name template and its count are taken once as well; the
                            // count moves on only for a file that gets a templated name.
                            curJob.Template = Templates[curJob.JobName];
                            if (!string.IsNullOrWhiteSpace(curJob.Template))
                                curJob.Counter = Counters[curJob.JobName]++;
                        }
                        curJob.Working = true;
                        // The client is attached at hand-out, so a job uses whichever client
                        // exists at that moment.
                        curJob.client = Client;
                        return curJob;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the job by FilePath under the jobs lock; a path that is no longer queued is
        /// simply not found by Dictionary.Remove.
        /// </summary>
        internal void RemoveJob(Job job)
        {
            lock (jobs)
            {
                jobs.Remove(job.FilePath);
            }
        }

        /// <summary>
        /// Order matters here. The job number is read before any worker can hand out jobs, and the
        /// certificate check and client are set up before workers call the service; only then is
        /// the collector started. InitClient throws on failure, and in that case no thread is
        /// started.
        /// </summary>
        public void Start()
        {
            //удаляем всё из временной папки
            string tempPath = Path.Combine(Path.GetTempPath(), @"GalviVel", Resources.AppName);
            // A failure to delete the temp folder is ignored, and startup goes on with whatever
            // remains in it.
            try
            {
                if (Directory.Exists(tempPath))
                    Directory.Delete(tempPath, true);
            }
            catch
            {
            }

            // CreateSubKey opens the key or creates it; when no LastJobID value exists, the
            // default 1 is used.
            using (var registryKey = Registry.CurrentUser.CreateSubKey(Resources.RegistryKey + Resources.AppName))
                ProcessId.ID = Convert.ToInt32(registryKey.GetValue("LastJobID", 1));

            // The callback is process-wide, so every HTTPS connection in the process accepts a
            // server certificate only when there are no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(RemoteCertValidation);

            InitClient();

            // The collector thread copies this thread's cultures, so date and number formatting on
            // it match the caller's.
            _collectFilesThread = new Thread(CollectFiles) { CurrentCulture = Thread.CurrentThread.CurrentCulture, CurrentUICulture = Thread.CurrentThread.CurrentUICulture };
            _collectFilesThread.Start();
        }

        /// <summary>
        /// Builds, configures and opens the shared client once; later calls do nothing while Client
        /// is set.
        /// </summary>
        public void InitClient()
        {
            try
            {
                if (Client == null)
                {
                    string endpointConfigurationName = "basicHttpBindingSSL_IWSTService2";
                    bool useAuthentication = true;
                    // Example: UserName "u" with an empty Password still selects the SSL binding
                    // with credentials; only both empty selects the plain binding.
                    if (string.IsNullOrEmpty(UserName) && string.IsNullOrEmpty(Password))
                    {
                        endpointConfigurationName = "basicHttpBinding_IWSTService2";
                        useAuthentication = false;
                    }
                    bool enabled = false;
                    string address;
                    bool bypass;
                    // SetupProxy also replaces WebRequest.DefaultWebProxy for the whole process
                    // before the client is built.
                    SetupProxy(out enabled, out address, out bypass);
                    Client = new WSTService2Client(endpointConfigurationName);
                    Client.Endpoint.Address = new EndpointAddress(ServiceUrl);
                    // When a proxy is enabled it is also set on the binding itself. If the binding
                    // is not a BasicHttpBinding the cast throws, the exception is swallowed, and
                    // the binding keeps its own proxy settings.
                    if (enabled)
                    {
                        try
                        {
                            ((System.ServiceModel.BasicHttpBinding)Client.Endpoint.Binding).UseDefaultWebProxy = false;
                            ((System.ServiceModel.BasicHttpBinding)Client.Endpoint.Binding).ProxyAddress = new Uri(address);
                            ((System.ServiceModel.BasicHttpBinding)Client.Endpoint.Binding).BypassProxyOnLocal = bypass;
                        }
                        catch
                        {
                        }
                    }
                    if (useAuthentication)
                    {
                        if (Client.ClientCredentials != null)
                        {
                            Client.ClientCredentials.UserName.UserName = UserName;
                            Client.ClientCredentials.UserName.Password = Password;
                        }
                    }
                    // The client is shared by all worker threads, so it is opened here, before
                    // they start, rather than implicitly by several first calls at once.
                    Client.Open();
                }
            }
            catch (Exception ex)
            {
                // Client is reset so that a later InitClient call starts over. The error is
                // logged, then rethrown as ArgumentException carrying the original message and
                // stack trace.
                Client = null;
                new Log().AddRecord(LogPath, $"[{DateTime.Now.ToString(CultureInfo.CurrentCulture)}]; Initclient:{ex.Message}. {ex.StackTrace}");
                throw new ArgumentException($"Initclient:{ex.Message}. {ex.StackTrace}");
            }
        }

        /// <summary>
        /// Applies the stored proxy settings to WebRequest.DefaultWebProxy and returns the enabled
        /// flag, address and bypass flag so that InitClient can copy them onto the binding.
        /// </summary>
        private static void SetupProxy(out bool enabled, out string address, out bool bypass)
        {
            // Only the first call saves the system default, so a proxy this method installed is
            // never mistaken for it later.
            if (_defaultWebProxy == null)
                _defaultWebProxy = WebRequest.DefaultWebProxy;

            bool defaultAuth;
            string user;
            string pass;
            address = "";
            enabled = false;
            bypass = false;
            user = "";
            pass = "";
            GetProxySettings(out enabled, out address, out defaultAuth, out user, out pass, out bypass);
            if (enabled)
            {
                var proxy = new WebProxy(address);
                proxy.BypassProxyOnLocal = bypass;
                proxy.UseDefaultCredentials = defaultAuth;
                // With default authentication, the process's own credentials go to the proxy;
                // otherwise the stored user and password go, and either may be empty.
                if (!defaultAuth)
                {
                    proxy.Credentials = new NetworkCredential(user, pass);
                }
                WebRequest.DefaultWebProxy = proxy;
            }
            else
                WebRequest.DefaultWebProxy = _defaultWebProxy;
        }

        /// <summary>
        /// Reads the proxy settings from the application's key under HKEY_CURRENT_USER\Software. A
        /// flag is true only when the value read is the string "true" in any letter case, so a
        /// non-string value counts as false. Text values that are missing or empty come back as
        /// empty strings.
        /// </summary>
        internal static void GetProxySettings(out bool enable, out string address, out bool useDefAuth, out string user,
            out string pass, out bool bypass)
        {
            enable = false;
            useDefAuth = true;
            user = pass = "";
            address = "";
            bypass = false;

            string sValue;
            sValue = Registry.GetValue($"HKEY_CURRENT_USER\\Software\\GalviVel\\{Resources.AppName}", "ProxyEnabled",
                "false") as string;
            // Example: a stored "TRUE" or "True" enables the proxy, while "1" or "yes" do not.
            enable = !string.IsNullOrEmpty(sValue) && sValue.ToLower() == true.ToString().ToLower();
            sValue = Registry.GetValue($"HKEY_CURRENT_USER\\Software\\GalviVel\\{Resources.AppName}", "ProxyDefAuth",
                "true") as string;
            useDefAuth = !string.IsNullOrEmpty(sValue) && sValue.ToLower() == true.ToString().ToLower();
            sValue = Registry.GetValue($"HKEY_CURRENT_USER\\Software\\GalviVel\\{Resources.AppName}", "ProxyAddress",
                "") as string;
            address = !string.IsNullOrEmpty(sValue) ? sValue : "";
            sValue = Registry.GetValue($"HKEY_CURRENT_USER\\Software\\GalviVel\\{Resources.AppName}", "ProxyUser",
                "") as string;
            user = !string.IsNullOrEmpty(sValue) ? sValue : "";
            sValue = Registry.GetValue($"HKEY_CURRENT_USER\\Software\\GalviVel\\{Resources.AppName}", "ProxyPassword",
                "") as string;
            pass = !string.IsNullOrEmpty(sValue) ? sValue : "";
            sValue = Registry.GetValue($"HKEY_CURRENT_USER\\Software\\GalviVel\\{Resources.AppName}", "ProxyByPass",
                "false") as string;
            bypass = !string.IsNullOrEmpty(sValue) && sValue.ToLower() == true.ToString().ToLower();
        }

        /// <summary>
        /// Accepts a server certificate only when the chain and name checks reported no SSL policy
        /// errors at all.
        /// </summary>
        private static bool RemoteCertValidation(object sender, X509Certificate certificate, X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Blocks until the collector thread ends, which happens only after every worker has seen
        /// ShouldStop and CollectFiles has saved LastJobID. Only then is the queue cleared, so no
        /// worker is still running when it empties.
        /// </summary>
        public void Stop()
        {
            ShouldStop = true;
            if (_collectFilesThread != null)
            {
                // Polls every 100 ms, so a worker busy in a long ProcessOneStep delays Stop by
                // that long.
                while (_collectFilesThread.IsAlive)
                    Thread.Sleep(100);
            }
            lock (jobs)
            {
                jobs.Clear();
            }
        }

        /// <summary>
        /// Runs on the collector thread. It starts NumThreads workers, waits until none is alive,
        /// then saves ProcessId._ID as LastJobID so that the next Start reads it back.
        /// </summary>
        private void CollectFiles()
        {
            Thread[] threads = new Thread[NumThreads];
            for (int i = 0; i < NumThreads; i++)
            {
                threads[i] = new Thread(ProcessJobs) { CurrentCulture = Thread.CurrentThread.CurrentCulture, CurrentUICulture = Thread.CurrentThread.CurrentCulture };
                threads[i].Start();
            }
            // Checked every 500 ms; the loop ends only when all workers have returned, and they
            // return only after ShouldStop is set.
            while (true)
            {
                bool threadsFinished = true;
                for (int i = 0; i < NumThreads; i++)
                {
                    if (threads[i].IsAlive)
                    {
                        threadsFinished = false;
                        break;
                    }
                }
                if (threadsFinished)
                    break;
                Thread.Sleep(500);
            }

            using (var registryKey = Registry.CurrentUser.CreateSubKey(Resources.RegistryKey + Resources.AppName))
                registryKey.SetValue("LastJobID", ProcessId._ID);
        }

        /// <summary>
        /// Rescans every configured folder row and merges what it finds into the queue. The whole
        /// rescan runs under the jobs lock, so workers block in GetNextJob and RemoveJob until it
        /// ends. A null table does nothing; a missing column or a value that a Convert call cannot
        /// parse throws out of the method, and no new jobs are merged.
        /// </summary>
        public void CreateJobs(DataTable folders)
        {
            if (folders == null)
                return;
            lock (jobs)
            {
                Dictionary<string, Job> newJobs = new Dictionary<string, Job>();
                for (int i = 0; i < folders.Rows.Count; i++)
                {
                    SetTemplate(folders.Rows[i]);
                    string pathToInputFolder = folders.Rows[i]["PathToInputFolder"].ToString();
                    // Convert.ToBoolean needs "True" or "False" in any case and throws on other
                    // text. The columns compared with true.ToString() simply treat other text as
                    // false.
                    bool deleteInFile = Convert.ToBoolean(folders.Rows[i]["DeleteInFile"].ToString());
                    bool deleteInPFLsFile = folders.Rows[i]["DeleteInPFLsFile"].ToString().ToLower() == true.ToString().ToLower();
                    bool processSubfolders = Convert.ToBoolean(folders.Rows[i]["ParseSubfolders"].ToString());
                    // Filter is a name pattern without extension: Filter "*" gives the patterns
                    // "*.pdf" and "*.pfl" after the split below.
                    string filter = $"{folders.Rows[i]["Filter"]}.pdf,*.pfl";
                    string jobName = folders.Rows[i]["JobName"].ToString();
                    int kindOfSort = Convert.ToInt32(folders.Rows[i]["KindOfSort"].ToString());
                    bool ascending = folders.Rows[i]["Ascending"].ToString().ToLower() == true.ToString().ToLower();
                    bool useArchiveFolder = Convert.ToBoolean(folders.Rows[i]["UseArchiveFolder"].ToString());
                    string pathArcFolder = folders.Rows[i]["PathToArchiveFolder"].ToString();
                    bool keepSubfolderStructureForArchive = Convert.ToBoolean(folders.Rows[i]["KeepSubfolderStructureForArchive"].ToString());
                    string pathErrorFolder = folders.Rows[i]["PathToErrorsFolder"].ToString();
                    int maxAttempts = Convert.ToInt32(folders.Rows[i]["MaxAttempts"].ToString());
                    int waitingTime = Convert.ToInt32(folders.Rows[i]["WaitingTime"].ToString());
                    string profile = folders.Rows[i]["Profile"].ToString();

                    // The date bounds are parsed even when their checkbox is off, so each of these
                    // columns must still hold a convertible date.
                    bool selectCreatedFrom = (folders.Rows[i]["SelectCreatedFrom"].ToString()).ToUpper() == "TRUE" ? true : false;
                    DateTime createdFrom = Convert.ToDateTime(folders.Rows[i]["CreatedFrom"].ToString());
                    bool selectCreatedTo = (folders.Rows[i]["SelectCreatedTo"].ToString()).ToUpper() == "TRUE" ? true : false;
                    DateTime createdTo = Convert.ToDateTime(folders.Rows[i]["CreatedTo"].ToString());
                    bool selectModifiedFrom = (folders.Rows[i]["SelectModifiedFrom"].ToString()).ToUpper() == "TRUE" ? true : false;
                    DateTime modifiedFrom = Convert.ToDateTime(folders.Rows[i]["ModifiedFrom"].ToString());
                    bool selectModifiedTo = (folders.Rows[i]["SelectModifiedTo"].ToString()).ToUpper() == "TRUE" ? true : false;
                    DateTime modifiedTo = Convert.ToDateTime(folders.Rows[i]["ModifiedTo"].ToString());

                    string[] filters = filter.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    List<Job> listFilesForDic = new List<Job>();

                    // In trigger mode, only folders that hold an .rd file are scanned, each on its
                    // own. Every job found there is tied to that trigger file so the trigger can
                    // be deleted once its jobs are gone.
                    if (folders.Rows[i]["UseTrigger"].ToString().ToLower() == true.ToString().ToLower())
                    {
                        // Установка триггера
                        string[] triggerFiles = Directory.GetFiles(pathToInputFolder, "*.rd", processSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                        foreach (var triggerFile in triggerFiles)
                        {
                            RegisterTriggerFile(triggerFile);
                            foreach (string f in filters)
                            {
                                AddFilesToList(jobName, ref listFilesForDic, Path.GetDirectoryName(triggerFile), deleteInFile, deleteInPFLsFile, f, processSubfolders, useArchiveFolder, pathArcFolder,
                                    keepSubfolderStructureForArchive, pathErrorFolder, maxAttempts, waitingTime, profile, triggerFile);
                            }
                            // The test is on the row's list so far, so a trigger is deleted at
                            // once only while nothing has been collected for this row.
                            // DeleteTriggerFile still keeps it if a queued job points at it.
                            if (!listFilesForDic.Any())
                            {
                                DeleteTriggerFile(triggerFile);
                            }
                        }
                    }
                    else
                    {
                        foreach (string f in filters)
                        {
                            AddFilesToList(jobName, ref listFilesForDic, pathToInputFolder, deleteInFile, deleteInPFLsFile, f, processSubfolders, useArchiveFolder, pathArcFolder,
                                keepSubfolderStructureForArchive, pathErrorFolder, maxAttempts, waitingTime, profile, "");
                        }
                    }
                    // Date filters and sorting apply only to files collected by this rescan, not
                    // to jobs added one at a time by the other overload.
                    FilterFiles(ref listFilesForDic, selectCreatedFrom, createdFrom, selectCreatedTo, createdTo, selectModifiedFrom, modifiedFrom, selectModifiedTo, modifiedTo);
                    SortList(ref listFilesForDic, kindOfSort, ascending);
                    foreach (Job job in listFilesForDic)
                    {
                        // A path already queued is not duplicated. Its error, attempt count and
                        // status are reset instead, so a job that had used up its attempts or was
                        // stopped becomes eligible again.
                        if (jobs.ContainsKey(job.FilePath))
                        {
                            jobs[job.FilePath].Error = "";
                            jobs[job.FilePath].CountAttempts = 0;
                            jobs[job.FilePath].Status = Job.JobStatus.collected;
                        }
                        else
                        {
                            try
                            {
                                // A path found twice in the same rescan, for instance directly and
                                // through a print list, makes Add throw; the exception is
                                // swallowed and the first job is kept.
                                newJobs.Add(job.FilePath, job);
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                try
                {
                    // Adds newly found jobs to the same dictionary, which is also the lock that
                    // every other thread takes. Duplicates are avoided earlier because only paths
                    // not already in jobs go into newJobs, and a repeated path inside newJobs is
                    // dropped by its own try/catch.
                    foreach (var newJob in newJobs)
                        jobs.Add(newJob.Key, newJob.Value);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Keeps the row's file-name template for its jobs and seeds the job name's count from
        /// the row the first time, so OnStop saves where the numbering stands.
        /// </summary>
        private void SetTemplate(DataRow row)
        {
            string jobName = row["JobName"].ToString();
            lock (jobs)
            {
                Templates[jobName] = Convert.ToBoolean(row["UseTemplateForTheFileName"].ToString()) ? row["TemplateForTheFileName"].ToString() : "";
                if (!Counters.ContainsKey(jobName))
                    Counters[jobName] = Convert.ToInt32(row["Counter"].ToString());
            }
        }

        /// <summary>
        /// Queues work for one detected file of the given row, chosen by extension. A .pfl is
        /// expanded, a .pdf becomes a single job, and an .rd not yet registered triggers a scan of
        /// its folder. Any other extension, or an .rd already registered, adds nothing, and jobs
        /// added here skip the date filter and the sort.
        /// </summary>
        public void CreateJobs(DataRow dr, string detectedFile)
        {
            SetTemplate(dr);
            string pathToInputFolder = dr["PathToInputFolder"].ToString();
            bool deleteInFile = Convert.ToBoolean(dr["DeleteInFile"].ToString());
            bool deleteInPFLsFile = dr["DeleteInPFLsFile"].ToString().ToLower() == true.ToString().ToLower();
            bool processSubfolders = Convert.ToBoolean(dr["ParseSubfolders"].ToString());
            // Unlike the table rescan, this pattern covers only PDFs; print lists in a trigger
            // folder are found by the separate *.pfl search below.
            string filter = $"{dr["Filter"]}.pdf";
            string jobName = dr["JobName"].ToString();

            bool useArchiveFolder = Convert.ToBoolean(dr["UseArchiveFolder"].ToString());
            string pathArcFolder = dr["PathToArchiveFolder"].ToString();
            bool keepSubfolderStructureForArchive = Convert.ToBoolean(dr["KeepSubfolderStructureForArchive"].ToString());
            string pathErrorFolder = dr["PathToErrorsFolder"].ToString();
            int maxAttempts = Convert.ToInt32(dr["MaxAttempts"].ToString());
            int waitingTime = Convert.ToInt32(dr["WaitingTime"].ToString());
            string profile = dr["Profile"].ToString();

            if (Path.GetExtension(detectedFile).ToLower() == ".pfl")
            {
                AddJobFromPFL(detectedFile, dr, "");
            }
            else if (Path.GetExtension(detectedFile).ToLower() == ".pdf")
            {
                // The detected PDF is queued without being checked against the row's Filter
                // pattern.
                Job job = new Job(jobName, pathToInputFolder, deleteInFile, detectedFile, useArchiveFolder, pathArcFolder,
                    keepSubfolderStructureForArchive, pathErrorFolder, maxAttempts, waitingTime, profile, ProcessingTimeout, "", "");
                AddJob(job);
            }
            else if (Path.GetExtension(detectedFile).ToLower() == ".rd" && !_triggerFiles.ContainsKey(detectedFile))
            {
                RegisterTriggerFile(detectedFile);

                //получить ПДФ из папки источника триггера
                string[] files = null;
                // If either directory search throws, files stays null and the trigger is offered
                // for deletion below. An empty folder gives an empty array instead, and the
                // trigger stays registered and on disk.
                try
                {
                    string[] pdfFiles = Directory.GetFiles(Path.GetDirectoryName(detectedFile), filter, processSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                    string[] pflFiles = Directory.GetFiles(Path.GetDirectoryName(detectedFile), "*.pfl", processSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                    files = pdfFiles.Concat(pflFiles).ToArray();
                }
                catch
                {
                }
                if (files != null)
                {
                    foreach (var file in files)
                    {
                        if (string.IsNullOrWhiteSpace(file))
                        {
                            continue;
                        }
                        if (Path.GetExtension(file).ToLower() == ".pfl")
                        {
                            AddJobFromPFL(file, dr, detectedFile);
                        }
                        else if (Path.GetExtension(file).ToLower() == ".pdf")
                        {
                            Job job = new Job(jobName, pathToInputFolder, deleteInFile, file, useArchiveFolder, pathArcFolder,
                                        keepSubfolderStructureForArchive, pathErrorFolder, maxAttempts, waitingTime, profile, ProcessingTimeout, "", detectedFile);
                            AddJob(job);
                        }
                    }
                }
                else
                {
                    DeleteTriggerFile(detectedFile);
                }
            }
        }

        /// <summary>
        /// Adds a job under the jobs lock only if its file exists. A path already queued makes Add
        /// throw ArgumentException, which leaves the queued job untouched, including its attempt
        /// count, unlike the table rescan, which resets it.
        /// </summary>
        private void AddJob(Job job)
        {
            lock (jobs)
            {
                try
                {
                    if (File.Exists(job.FilePath))
                    {
                        jobs.Add(job.FilePath, job);
                    }
                }
                catch (ArgumentException)
                {
                    // already added - ok
                }
            }
        }

        /// <summary>
        /// Expands one print list straight into the queue using the row's settings, tagging each
        /// job with the list path and the given trigger path. Each non-blank line names either a
        /// PDF or a folder of PDFs.
        /// </summary>
        private void AddJobFromPFL(string pathPfl, DataRow dr, string triggerFile)
        {
            string pathToInputFolder = dr["PathToInputFolder"].ToString();
            bool deleteInFile = Convert.ToBoolean(dr["DeleteInFile"].ToString());
            bool deleteInPFLsFile = dr["DeleteInPFLsFile"].ToString().ToLower() == true.ToString().ToLower();
            bool processSubfolders = Convert.ToBoolean(dr["ParseSubfolders"].ToString());
            string filter = $"{dr["Filter"]}.pdf";
            string jobName = dr["JobName"].ToString();

            bool useArchiveFolder = Convert.ToBoolean(dr["UseArchiveFolder"].ToString());
            string pathArcFolder = dr["PathToArchiveFolder"].ToString();
            bool keepSubfolderStructureForArchive = Convert.ToBoolean(dr["KeepSubfolderStructureForArchive"].ToString());
            string pathErrorFolder = dr["PathToErrorsFolder"].ToString();
            int maxAttempts = Convert.ToInt32(dr["MaxAttempts"].ToString());
            int waitingTime = Convert.ToInt32(dr["WaitingTime"].ToString());
            string profile = dr["Profile"].ToString();

            // Each print list is read only once per path until DeletePfl removes it, even if it
            // is rewritten meanwhile. RegisterPfl adds it to PFLs before it is read, so a list that
            // cannot be read is not tried again.
            if (!PFLs.ContainsKey(pathPfl))
            {
                RegisterPfl(pathPfl);
                if (File.Exists(pathPfl))
                {
                    IEnumerable<string> lines = null;
                    try
                    {
                        lines = File.ReadLines(pathPfl);
                    }
                    catch
                    {
                    }
                    if (lines != null)
                    {
                        foreach (var line in lines)
                        {
                            if (string.IsNullOrWhiteSpace(line))
                            {
                                continue;
                            }
                            string pathPdf = "";
                            if (line.Contains(";"))
                            {
                                // Only the text before the first semicolon counts as the path:
                                // "C:\In\a.pdf; 2" yields "C:\In\a.pdf". A line without a
                                // semicolon is used as it stands, untrimmed.
                                pathPdf = line.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                            }
                            else
                            {
                                pathPdf = line;
                            }

                            if (Path.GetExtension(pathPdf).ToLower() == ".pdf")
                            {
                                // Jobs from a list use the PDF's own folder as their second
                                // argument and the row's DeleteInPFLsFile flag in place of
                                // DeleteInFile. They carry the list and trigger paths so that both
                                // can be deleted after the last of them.
                                Job job = new Job(jobName, Path.GetDirectoryName(pathPdf), deleteInPFLsFile, pathPdf, useArchiveFolder, pathArcFolder,
                                    keepSubfolderStructureForArchive, pathErrorFolder, maxAttempts, waitingTime, profile, ProcessingTimeout, pathPfl, triggerFile);
                                AddJob(job);
                            }
                            else if (Path.GetExtension(pathPdf).ToLower() == "") // папка
                            {
                                string[] files = null;
                                try
                                {
                                    files = Directory.GetFiles(pathPdf, filter,
                                        processSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                                }
                                catch
                                {
                                }

                                if (files != null)
                                {
                                    foreach (var file in files)
                                    {
                                        if (string.IsNullOrWhiteSpace(file))
                                        {
                                            continue;
                                        }
                                        if (Path.GetExtension(file).ToLower() == ".pdf")
                                        {
                                            Job job = new Job(jobName, pathPdf, deleteInPFLsFile, file, useArchiveFolder, pathArcFolder,
                                                keepSubfolderStructureForArchive, pathErrorFolder, maxAttempts, waitingTime, profile, ProcessingTimeout, pathPfl, triggerFile);
                                            AddJob(job);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches one folder with one pattern plus *.pfl and appends jobs to list instead of the
        /// queue, so the caller can filter and sort them. PDFs become jobs directly, and each print
        /// list not yet in PFLs is registered and expanded line by line as in AddJobFromPFL. A
        /// folder that cannot be searched adds nothing.
        /// </summary>
        private void AddFilesToList(string jobName, ref List<Job> list, string pathToInputFolder, bool deleteInFile, bool deleteInPfLsFile, string filter, bool processSubfolders, bool useArchiveFolder,
            string pathArchiveFolder, bool keepSubfolderStructureForArchive, string pathToErrorsFolder,
            int maxAttempts, int waitingTime, string profile, string triggerFile)
        {
            string[] files = null;
            try
            {
                string[] pdfFiles = Directory.GetFiles(pathToInputFolder, filter,
                processSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                // Because of this extra *.pfl search, the pattern "*.pfl" makes both searches
                // return the same lists; the PFLs check below still expands each list only once.
                string[] pflFiles = Directory.GetFiles(pathToInputFolder, "*.pfl", processSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                files = pdfFiles.Concat(pflFiles).ToArray();
            }
            catch
            {
            }

            if (files != null)
            {
                foreach (var file in files)
                {
                    if (Path.GetExtension(file).ToLower() == ".pdf")
                    {
                        Job job = new Job(jobName, pathToInputFolder, deleteInFile, file, useArchiveFolder, pathArchiveFolder,
                            keepSubfolderStructureForArchive, pathToErrorsFolder, maxAttempts, waitingTime, profile, ProcessingTimeout, "", triggerFile);
                        try
                        {
                            list.Add(job);
                        }
                        catch
                        {
                        }
                    }
                    else if (Path.GetExtension(file).ToLower() == ".pfl")
                    {
                        // A list already expanded, in this rescan or an earlier one, is skipped
                        // until DeletePfl removes its entry.
                        if (PFLs.ContainsKey(file))
                            continue;

                        RegisterPfl(file);
                        IEnumerable<string> lines = null;
                        if (File.Exists(file))
                        {
                            try
                            {
                                lines = File.ReadLines(file);
                            }
                            catch
                            {
                            }
                            if (lines != null)
                            {
                                foreach (var line in lines)
                                {
                                    if (string.IsNullOrWhiteSpace(line))
                                    {
                                        continue;
                                    }
                                    string pathPdf = "";
                                    if (line.Contains(";"))
                                    {
                                        pathPdf = line.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                                    }
                                    else
                                    {
                                        pathPdf = line;
                                    }

                                    if (Path.GetExtension(pathPdf).ToLower() == ".pdf")
                                    {
                                        Job job = new Job(jobName, Path.GetDirectoryName(pathPdf), deleteInPfLsFile, pathPdf, useArchiveFolder, pathArchiveFolder,
                                            keepSubfolderStructureForArchive, pathToErrorsFolder, maxAttempts, waitingTime, profile, ProcessingTimeout, file, triggerFile);
                                        try
                                        {
                                            list.Add(job);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else if (Path.GetExtension(pathPdf).ToLower() == "") // папка
                                    {
                                        string[] folderFiles = null;
                                        try
                                        {
                                            folderFiles = Directory.GetFiles(pathPdf, filter,
                                                        processSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                                        }
                                        catch
                                        {
                                        }
                                        if (folderFiles != null)
                                        {
                                            foreach (var folderFile in folderFiles)
                                            {
                                                if (string.IsNullOrWhiteSpace(folderFile))
                                                {
                                                    continue;
                                                }
                                                if (Path.GetExtension(folderFile).ToLower() == ".pdf")
                                                {
                                                    Job job = new Job(jobName, pathPdf, deleteInPfLsFile, folderFile, useArchiveFolder, pathArchiveFolder,
                                                        keepSubfolderStructureForArchive, pathToErrorsFolder, maxAttempts, waitingTime, profile, ProcessingTimeout, file, triggerFile);
                                                    try
                                                    {
                                                        list.Add(job);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes jobs whose file times fall outside the enabled bounds, compared to the minute,
        /// with both ends inclusive. Only enabled bounds apply, and a creation or write time is
        /// read only when one of its two bounds is on.
        /// </summary>
        private static void FilterFiles(ref List<Job> listJob, bool selectCreatedFrom, DateTime createdFrom, bool selectCreatedTo, DateTime createdTo, bool selectModifiedFrom, DateTime modifiedFrom, bool selectModifiedTo, DateTime modifiedTo)
        {
            createdFrom = DeleteSeconds(createdFrom);
            createdTo = DeleteSeconds(createdTo);
            modifiedFrom = DeleteSeconds(modifiedFrom);
            modifiedTo = DeleteSeconds(modifiedTo);
            for (int i = 0; i < listJob.Count; i++)
            {
                if (selectCreatedFrom || selectCreatedTo)
                {
                    DateTime creationDate = File.GetCreationTime(listJob[i].FilePath);
                    // Example: createdFrom 10:15:40 is cut to 10:15, and a file created at
                    // 10:15:05 is also cut to 10:15, so it passes.
                    creationDate = new DateTime(creationDate.Year, creationDate.Month, creationDate.Day, creationDate.Hour, creationDate.Minute, 0);
                    if (selectCreatedFrom && DateTime.Compare(creationDate, createdFrom) < 0)
                    {
                        // After RemoveAt, the next job slides into index i, so i is stepped back
                        // to examine that job on the next pass.
                        listJob.RemoveAt(i);
                        i--;
                        continue;
                    }
                    if (selectCreatedTo && DateTime.Compare(creationDate, createdTo) > 0)
                    {
                        listJob.RemoveAt(i);
                        i--;
                        continue;
                    }
                }
                if (selectModifiedFrom || selectModifiedTo)
                {
                    DateTime modificationDate = File.GetLastWriteTime(listJob[i].FilePath);
                    modificationDate = new DateTime(modificationDate.Year, modificationDate.Month, modificationDate.Day, modificationDate.Hour, modificationDate.Minute, 0);
                    if (selectModifiedFrom && DateTime.Compare(modificationDate, modifiedFrom) < 0)
                    {
                        listJob.RemoveAt(i);
                        i--;
                        continue;
                    }
                    if (selectModifiedTo && DateTime.Compare(modificationDate, modifiedTo) > 0)
                    {
                        listJob.RemoveAt(i);
                        i--;
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the value from its parts, dropping the seconds and every smaller unit; the
        /// result has DateTimeKind.Unspecified.
        /// </summary>
        private static DateTime DeleteSeconds(DateTime dTime)
        {
            return new DateTime(dTime.Year, dTime.Month, dTime.Day, dTime.Hour, dTime.Minute, 0);
        }

        /// <summary>
        /// Kind 0 sorts by DateAndTime and kind 1 by CurrentFileName using the culture-aware string
        /// comparison; ascending picks the direction by swapping the operands. Any other value
        /// keeps the order in which files were found, and since List.Sort is unstable, equal keys
        /// may change order.
        /// </summary>
        private static void SortList(ref List<Job> list, int kindOfSort, bool ascending)
        {
            switch (kindOfSort)
            {
                case 0: // ByDateCreationwFileComparer
                    if (ascending)
                        list.Sort((x, y) => x.DateAndTime.CompareTo(y.DateAndTime));
                    else
                        list.Sort((x, y) => y.DateAndTime.CompareTo(x.DateAndTime));
                    break;
                case 1: // ByNameFileComparer
                    if (ascending)
                        list.Sort((x, y) => x.CurrentFileName.CompareTo(y.CurrentFileName));
                    else
                        list.Sort((x, y) => y.CurrentFileName.CompareTo(x.CurrentFileName));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Worker loop: it takes a job, runs one step of it, then retires the job, logs its final
        /// failure or schedules its retry. It pauses 500 ms between passes, or 1.5 s when nothing
        /// was available.
        /// </summary>
        private void ProcessJobs()
        {
            // Events of the last job this worker scheduled for a retry. They are logged only if
            // the worker stops before a later job finishes or fails, either of which clears them.
            List<ErrorRecord> events = new List<ErrorRecord>();

            while (true)
            {// выдергивание джоба, для первой попавшейся джобы вызывать ProcessOneStep, если нет, spin
                Job job = GetNextJob();
                if (ShouldStop)
                {
                    // On stop, the buffered retry events are logged through the LogType filter
                    // even when IsUsingLog is off, and then the worker ends.
                    foreach (ErrorRecord record in events)
                    {
                        lock (errors)
                        {
                            if (LogType == 0 || LogType == record.TypeMessage)
                            {
                                errors.Add(record.FullDescription);
                                new Log().AddRecord(LogPath, record.FullDescription);
                            }
                        }
                    }
                    break;
                }
                if (job == null)
                {
                    Thread.Sleep(1000);
                }
                else
                {
                    job.ProcessOneStep();
                    // A finished or stopped job is taken out of the queue before its trigger file
                    // and print list are offered for deletion; each of those stays on disk while
                    // another queued job still refers to it.
                    if (job.Status == Job.JobStatus.stopped || job.Status == Job.JobStatus.finished)
                    {
                        AddError(job, false);
                        events.Clear();
                        string pflPath = job.PathPrintFilesList;
                        RemoveJob(job);
                        DeleteTriggerFile(job.PathTriggerFile);
                        if (!string.IsNullOrWhiteSpace(pflPath))
                        {
                            DeletePfl(pflPath);
                        }
                    }
                    else
                    {
                        // Attempts used up without finishing: the job stays queued, but GetNextJob
                        // will not return it again until a rescan resets it, so its error, if any,
                        // is logged here once.
                        if (job.CountAttempts >= job.MaxAttempts)
                        {
                            if (!string.IsNullOrWhiteSpace(job.Error))
                            {
                                AddError(job, true);
                                events.Clear();
                            }
                        }
                        else if (job.CountAttempts < job.MaxAttempts)
                        {
                            lock (jobs)
                            {
                                // The next attempt may start no earlier than WaitingTime seconds
                                // from now; e.g. WaitingTime 30 at 12:00:00 allows a start from
                                // 12:00:30.
                                jobs[job.FilePath].AllowedStartTime = DateTime.Now.AddSeconds(job.WaitingTime);
                                jobs[job.FilePath].CountAttempts = job.CountAttempts;
                                //если взяли из списка ошибок и обработали, то удаляем
                                events.Clear();
                            }

                            // Only this job's events are kept, replacing those of any earlier
                            // retry handled by this worker.
                            foreach (var record in job.Events)
                            {
                                lock (events)
                                {
                                    events.Add(record);
                                }
                            }
                        }
                    }
                    // Cleared last, after the retry time is stored, so that no other worker takes
                    // the job before its next start time is set.
                    job.Working = false;
                }
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Nothing happens when the file is already gone, and a failed delete keeps both the file
        /// and its PFLs entry.
        /// </summary>
        private void DeletePfl(string path)
        {
            if (File.Exists(path))
            {
                lock (jobs)
                {
                    // Same rule as for trigger files: the print list stays on disk until no
                    // remaining job refers to it. Its only caller removes the finished job before
                    // calling this. Once deleted, a new list under its path is read again.
                    if (jobs.Any(x => x.Value?.PathPrintFilesList == path))
                        return;
                    try
                    {
                        File.SetAttributes(path, FileAttributes.Normal);
                        File.Delete(path);
                        PFLs.Remove(path);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// When IsUsingLog is set, writes a job's events to errors and to the log file through the
        /// LogType filter. With addJobError it first appends an ERROR record, of type 1, built from
        /// the job's Error, so that record is logged together with the job's other events.
        /// </summary>
        private void AddError(Job job, bool addJobError)
        {
            if (IsUsingLog)
            {
                if (addJobError)
                {
                    ErrorRecord eventRecord = new ErrorRecord()
                    {
                        TypeMessage = 1, // ERROR_TYPE
                        DateTime = DateTime.Now.ToString(CultureInfo.CurrentCulture),
                        ErrorKeyword = "ERROR",
                        Id = job.Id.ToString(),
                        InFilePath = job.FilePath,
                        JobName = job.JobName,
                        Profile = job.Profile,
                        ErrorMessage = job.Error,
                        Action = "",
                        EndFolderPath = ""
                    };

                    lock (job.Events)
                    {
                        job.Events.Add(eventRecord);
                    }
                }

                foreach (var record in job.Events)
                {
                    if (LogType == 0 || LogType == record.TypeMessage)
                    {
                        // Holding the errors lock also makes the log-file writes of different
                        // workers happen one at a time.
                        lock (errors)
                        {
                            errors.Add(record.FullDescription);
                            new Log().AddRecord(LogPath, record.FullDescription);
                        }
                    }
                }
            }
        }
    }
}
