/*
 * Runs as a Windows service that watches the input folders listed in an XML settings file and
 * hands the files it finds to a job dispatcher, which is given the web service address and
 * credentials. OnStart reads the settings and the folder table, builds one shared web service
 * client, then starts threads for a connection check, the dispatcher, timetable scanning, event or
 * block monitoring, and folder cleanup. Folders with monitoring method 0 are scanned on a schedule
 * by MonitoringFolderTime, which writes the previous and next scan times into the table and the
 * XML file. Every other active folder gets its own watcher thread, which claims its row through
 * GetMonitoringFolder. The polling loops watch the ShouldStop flag; OnStop sets it, waits for the
 * scanning threads, then writes counters and scan columns back to the file.
 */
using GarbageCollection.Folder;
using Microsoft.Win32;
using ProcessingFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;

namespace PDFPrintCSFM
{
    public class PDFPrintCSFMService : ServiceBase
    {
        private IContainer components = null;
        /// <summary>
        /// Receives whole rows or single files from both scanning paths through CreateJobs and runs
        /// them on its own thread. OnStop writes its per-job Counters back into the XML file.
        /// </summary>
        private JobsDispatcher Jobs = new JobsDispatcher();
        /// <summary>
        /// Folder table with one row per configured job. Its columns come from AddColumnToDataTable
        /// and its rows from the XML file in OnStart. The timetable loop writes the scan columns
        /// under a lock on this table.
        /// </summary>
        private DataTable dtFolders = new DataTable();
        /// <summary>
        /// Copy of the folder table with an extra InWorking column. Each event watcher thread uses
        /// that column to claim a different row.
        /// </summary>
        private DataTable dtFoldersTemp = new DataTable();
        /// <summary>
        /// Folder cleanup worker. Both scanning paths queue input folders on it when
        /// DeleteFolderStructure is set.
        /// </summary>
        GCFolder GCF = new GCFolder();
        private Thread CollectFoldersThread;
        private Thread CollectFoldersThreadEventFunc;
        private Thread JobThread;
        private Thread ThreadGC;
        private Thread ThreadTestingConnection;
        /// <summary>
        /// Set by OnStop, and by OnStart when no folder rows were loaded; the polling loops end
        /// their threads when they see it.
        /// </summary>
        private bool ShouldStop = false;
        /// <summary>
        /// Static client shared by the whole process. InitTestClient builds it only while it is
        /// still null, so later calls do not replace it.
        /// </summary>
        internal static ServiceReference1.WSTService2Client client;
        /// <summary>
        /// The first system default proxy that SetupProxy sees; it is put back whenever the
        /// registry says no proxy is enabled.
        /// </summary>
        static IWebProxy _defaultWebProxy;
        public string PathXml { get; set; }
        private Dictionary<string, string> DictionarySetting = new Dictionary<string, string>();
        /// <summary>
        /// Worker count for the dispatcher. A missing, unparsable or below-one value gives 1: for
        /// example "0" gives 1, and "abc" fails TryParse, which leaves 0 and is then raised to 1.
        /// </summary>
        public int MaxThreads
        {
            get
            {   int maxThreads = 1;
                if (DictionarySetting.ContainsKey("MaxThreads"))
                {
                    Int32.TryParse(DictionarySetting["MaxThreads"], out maxThreads);
                }
                return maxThreads>=1?maxThreads:1;
            }
            set
            {
                DictionarySetting["MaxThreads"] = value.ToString();
            }
        }
        /// <summary>
        /// Without a ServiceUrl entry a local HTTPS address is used. An entry that is present is
        /// returned as is, even if empty.
        /// </summary>
        public string ServiceUrl
        {
            get
            {
                string serviceUrl = @"https://localhost:8007/PDFPrintServiceCSSOAP";
                if (DictionarySetting.ContainsKey("ServiceUrl"))
                {
                    serviceUrl = DictionarySetting["ServiceUrl"];
                }
                return serviceUrl;
            }
        }
        public string UserName
        {
            get
            {
                string userName = "admin";
                if (DictionarySetting.ContainsKey("UserName"))
                {
                    userName = DictionarySetting["UserName"];
                }
                return userName;
            }
        }
        /// <summary>
        /// The stored value is encrypted and is decrypted with StringCipher on every read. Without
        /// an entry, a built-in default is returned.
        /// </summary>
        public string Password
        {
            get
            {
                string password = "pdfprint";
                if (DictionarySetting.ContainsKey("Password"))
                {
                    password = StringCipher.Decrypt(DictionarySetting["Password"], "PLACEHOLDER_PASSPHRASE");
                }
                return password;
            }
        }
        /// <summary>
        /// An unparsable value falls back to 120 rather than 0. A parsed zero or negative number is
        /// returned unchanged.
        /// </summary>
        public int ProcessingTimeout
        {
            get
            {   int processingTimeout = 120;
                if (DictionarySetting.ContainsKey("ProcessingTimeout"))
                {
                    if (!Int32.TryParse(DictionarySetting["ProcessingTimeout"], out processingTimeout)) processingTimeout = 120;
                }
                return processingTimeout;
            }
            set
            {
                DictionarySetting["ProcessingTimeout"] = value.ToString();
            }
        }
        /// <summary>
        /// The columns must exist before OnStart, which hands a copy of this still-empty table to
        /// ClassXml so that the XML reader fills rows of this shape.
        /// </summary>
        public PDFPrintCSFMService()
        {
            InitializeComponent();
            AddColumnToDataTable();
        }

        protected override void OnStart(string[] arg)
        {
            // The settings file sits under the common application data folder, in subfolders taken
            // from the resource names, and is named after the application.
            PathXml = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                PDFPrintCSFM.Properties.Resources.BasicComponent,
                PDFPrintCSFM.Properties.Resources.AppName,
                PDFPrintCSFM.Properties.Resources.AppName + ".xml");
            if (File.Exists(PathXml))
            {
                ClassXml cxml = new ClassXml();
                // ClassXml reads into its static DtJobs table, so the typed empty table is placed
                // there first and the filled copy is taken back after reading.
                ClassXml.DtJobs = dtFolders.Copy();
                cxml.ReadXml(PathXml);
                DictionarySetting = cxml.DictionarySettings;
                dtFolders = ClassXml.DtJobs.Copy();
            }
            try
            {
                // With no folder rows there is nothing to watch. Setting the flag makes the loops
                // started below leave on their first check.
                if (dtFolders.Rows.Count == 0)
                {
                    ShouldStop = true;
                }
            }
            catch { ShouldStop = true; }
            // Logging is turned on only by the text "true", in any case. The log path is set only
            // when both LogFolder and LogName exist, and a LogType that does not parse becomes 0.
            if (DictionarySetting.ContainsKey("IsUsingLog"))
            {
                if (DictionarySetting["IsUsingLog"].ToLower() == "true")
                {
                    Jobs.IsUsingLog = true;
                    if (DictionarySetting.ContainsKey("LogFolder") &&
                        DictionarySetting.ContainsKey("LogName"))
                    {
                        Jobs.LogPath = Path.Combine(DictionarySetting["LogFolder"], 
                            DictionarySetting["LogName"] + ".txt");
                        if (DictionarySetting.ContainsKey("LogType"))
                        {
                            int logType = 1;
                            Int32.TryParse(DictionarySetting["LogType"], out logType);
                            Jobs.LogType = logType;
                        }
                    }
                }
                else
                {
                    Jobs.IsUsingLog = false;
                }

            }
            // The client must exist before the test thread starts, because TestingConnection calls
            // it straight away. A failure while building it comes out of OnStart as an
            // ArgumentException.
            ConnectToTestClient();
            ThreadTestingConnection = new Thread(new ThreadStart(this.TestingConnection));
            ThreadTestingConnection.Start();
            // The dispatcher settings are copied before its thread starts.
            Jobs.NumThreads = MaxThreads;
            Jobs.ProcessingTimeout = ProcessingTimeout;
            Jobs.ServiceUrl = ServiceUrl;
            Jobs.UserName = UserName;
            Jobs.Password = Password;
            JobThread = new Thread(new ThreadStart(Jobs.Start));
            CollectFoldersThread = new Thread(new ThreadStart(this.MonitoringFolderTime));
            CollectFoldersThreadEventFunc = new Thread(new ThreadStart(this.MonitoringFolderEventsOrBlock));
            string language = CultureInfo.CurrentUICulture.Name;
            if (DictionarySetting.ContainsKey("Lang"))
            {
                string lang = DictionarySetting["Lang"];
                // "de-DE" stays German and "en-US" stays English. Any other value follows the
                // current UI culture: German when its name starts with "de", else English. For
                // example, "fr-FR" on a German system gives de-DE.
                CultureInfo ci = new CultureInfo((lang== "de-DE" ? "de-DE" : (lang != "de-DE" && lang != "en-US" && language.StartsWith("de")) ? "de-DE" : "en-US"));
                // Only this thread, the dispatcher thread and the timetable thread are given the
                // chosen culture here.
                Thread.CurrentThread.CurrentCulture = ci;
                Thread.CurrentThread.CurrentUICulture = ci;
                JobThread.CurrentCulture = ci;
                JobThread.CurrentUICulture = ci;
                CollectFoldersThread.CurrentCulture = ci;
                CollectFoldersThread.CurrentUICulture = ci;
            }
            JobThread.Start();
            CollectFoldersThread.Start();
            CollectFoldersThreadEventFunc.Start();
            // The cleanup thread starts last, after the scanners are running.
            ThreadGC = new Thread(new ThreadStart(this.StartGc));
            ThreadGC.Start();
        }
        /// <summary>
        /// The certificate callback applies to every connection made through ServicePointManager in
        /// the process, and it is installed before the client is built.
        /// </summary>
        protected void ConnectToTestClient()
        {
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(RemoteCertValidation);
            InitTestClient(ServiceUrl,UserName,Password);
        }
        /// <summary>
        /// Polls the server version and hash every 500 ms. The first exception from either call
        /// stops the whole service through Stop, which runs OnStop.
        /// </summary>
        protected void TestingConnection()
        {
            try
            {
                while (true)
                {
                    if (ShouldStop)
                    {
                        break;
                    }
                    client.GetServerVersion();
                    client.GetServerHash();
                    Thread.Sleep(500);
                }
            }
            catch
            {
                this.Stop();
            }
        }
        protected override void OnStop()
        {
            ShouldStop = true;
            // The dispatcher is stopped first, so that no new jobs start while the scanners wind
            // down.
            Jobs.Stop();
            // The timetable and event threads leave within a pass; waiting for them keeps a last
            // pass from writing the scan columns after the reset below.
            foreach (Thread thread in new[] { CollectFoldersThread, CollectFoldersThreadEventFunc })
            {
                if (thread != null && thread.IsAlive)
                {
                    thread.Join();
                }
            }
            // The cleanup worker is stopped only after both scanning threads have ended, because
            // both of them queue work on it.
            GCF.Stop();
            ClassXml cxml = new ClassXml();
            // Each dispatcher counter goes to the Counter attribute of the job whose JobName
            // matches the key.
            foreach(var v in Jobs.Counters)
            {
                cxml.UpdateAttributeValue("JobName", v.Key, "Counter", v.Value.ToString(), PathXml);
            }
            // In the file, NextScan becomes "Missing" and PreviousScan becomes empty for the whole
            // attribute group.
            cxml.SetAttributeGroup("NextScan", "Missing", PathXml);
            cxml.SetAttributeGroup("PreviousScan", "", PathXml);
        }
        /// <summary>
        /// ID auto-increments from 1. It is the key that UpdateRowFromDataTable matches, compared
        /// as text.
        /// </summary>
        private void AddColumnToDataTable()
        {
            var keyColumn = new DataColumn("ID") {AutoIncrement = true, AutoIncrementSeed = 1, AutoIncrementStep = 1};
            dtFolders.Columns.Add(keyColumn);
            dtFolders.Columns.Add("CheckForScan", typeof(Boolean));
            dtFolders.Columns.Add("JobName", typeof(String));
            dtFolders.Columns.Add("Information", typeof(String));
            dtFolders.Columns.Add("PathToInputFolder", typeof(String));
            dtFolders.Columns.Add("DeleteInFile", typeof(Boolean));
            dtFolders.Columns.Add("DeleteInPFLsFile", typeof(Boolean));
            dtFolders.Columns.Add("KeepSubfolderStructure", typeof(Boolean));
            dtFolders.Columns.Add("DeleteFolderStructure", typeof(Boolean));
            dtFolders.Columns.Add("PathToOutputFolder", typeof(String));
            dtFolders.Columns.Add("PathToErrorsFolder", typeof(String));
            dtFolders.Columns.Add("ParseSubfolders", typeof(Boolean));
            dtFolders.Columns.Add("UseFilter", typeof(Boolean));
            dtFolders.Columns.Add("Filter", typeof(String));
            dtFolders.Columns.Add("KindOfSort", Type.GetType("System.Int32"));
            dtFolders.Columns.Add("Ascending", typeof(Boolean));
            dtFolders.Columns.Add("UseTemplateForTheFileName", typeof(Boolean));
            dtFolders.Columns.Add("TemplateForTheFileName", typeof(String));
            dtFolders.Columns.Add("Counter", Type.GetType("System.Int32"));
            dtFolders.Columns.Add("UseArchiveFolder", typeof(Boolean));
            dtFolders.Columns.Add("PathToArchiveFolder", typeof(String));
            dtFolders.Columns.Add("KeepSubfolderStructureForArchive", typeof(Boolean));
            dtFolders.Columns.Add("Profile", typeof(String));
            dtFolders.Columns.Add("MonitoringMethod", Type.GetType("System.Int32"));
            dtFolders.Columns.Add("UseTrigger", typeof(Boolean));
            dtFolders.Columns.Add("DelaySeconds", Type.GetType("System.Int32"));
            dtFolders.Columns.Add("BlockSize", Type.GetType("System.Int32"));
            dtFolders.Columns.Add("ScanInterval", typeof(Boolean));
            dtFolders.Columns.Add("TimeInterval", Type.GetType("System.Int32"));
            dtFolders.Columns.Add("ScanDate", typeof(String));
            dtFolders.Columns.Add("IsDaily", typeof(Boolean));
            dtFolders.Columns.Add("IsWeekly", typeof(Boolean));
            dtFolders.Columns.Add("CreatedFrom", typeof(DateTime));
            dtFolders.Columns.Add("SelectCreatedFrom", typeof(Boolean));
            dtFolders.Columns.Add("CreatedTo", typeof(DateTime));
            dtFolders.Columns.Add("SelectCreatedTo", typeof(Boolean));
            dtFolders.Columns.Add("ModifiedFrom", typeof(DateTime));
            dtFolders.Columns.Add("SelectModifiedFrom", typeof(Boolean));
            dtFolders.Columns.Add("ModifiedTo", typeof(DateTime));
            dtFolders.Columns.Add("SelectModifiedTo", typeof(Boolean));
            dtFolders.Columns.Add("MaxAttempts", Type.GetType("System.Int32"));
            dtFolders.Columns.Add("WaitingTime", Type.GetType("System.Int32"));
            // NextScan is a string: the code stores formatted times in it as well as the words
            // "Never" and "Missing".
            dtFolders.Columns.Add("NextScan", typeof(String));
            dtFolders.Columns.Add("PreviousScan", typeof(DateTime));
        }
        /// <summary>
        /// Runs a pass about every three seconds, or longer after a one-off scan. Each pass selects
        /// active rows with method 0, keeps the ones that are due, hands those to the dispatcher
        /// and saves the table to XML.
        /// </summary>
        private void MonitoringFolderTime()
        {
            while (true)
            {
                int second = 0;
                if (ShouldStop)
                {
                    break;
                }
                Thread.Sleep(2000);
                // A stop during the wait ends the loop before another pass starts.
                if (ShouldStop)
                {
                    break;
                }
                // Active rows with monitoring method 0, which means scheduled scanning. A missing
                // or unreadable method counts as 0.
                var dtPreset = from row in dtFolders.AsEnumerable() where ToBool(row["CheckForScan"].ToString()) && ToInt(row["MonitoringMethod"].ToString())== 0 select row;
                if (dtPreset.Count() > 0)
                {
                    // The pass works on a copy. Rows deleted below only drop out of this pass,
                    // while due rows are stamped in dtFolders by their ID.
                    DataTable dt = dtPreset.CopyToDataTable();
                    DateTime time = DateTime.Now;
                    foreach (DataRow dr in dt.Rows)
                    {
                        DateTime prevTime = time;
                        bool isTimeParsed = DateTime.TryParse(dr["PreviousScan"].ToString(), out prevTime);
                        if (!isTimeParsed)
                        {
                            prevTime = time;
                        }
                        // In interval mode a row is due once TimeInterval minutes have passed
                        // since PreviousScan, or when PreviousScan is empty or unreadable. For
                        // example, with a last scan at 10:00 and an interval of 15, at 10:14:58
                        // the difference is +2 s and the row is not due; at 10:15:00 it is 0 and
                        // the row runs.
                        if (ToBool(dr["ScanInterval"].ToString()))
                        {
                            int min = Convert.ToInt32(dr["TimeInterval"].ToString());
                            if ((prevTime.AddMinutes(min) - time).TotalSeconds <= 0 || !isTimeParsed)
                            {
                                UpdateRowFromDataTable(time, time.AddMinutes(min).ToString("dd.MM.yyyy HH:mm"), dr["ID"].ToString());
                            }
                            else
                            {
                                dr.Delete();
                            }
                        }
                        else if (!ToBool(dr["ScanInterval"].ToString()))
                        {
                            // ScanDate is read as month/day/year with a 12-hour clock and an AM/PM
                            // marker. An empty ScanDate gives MinValue, and the row is then
                            // dropped below.
                            DateTime startTime = string.IsNullOrWhiteSpace(dr["ScanDate"].ToString()) ? DateTime.MinValue : DateTime.ParseExact(dr["ScanDate"].ToString(), "M/d/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
                            if (!string.IsNullOrWhiteSpace(dr["ScanDate"].ToString()))
                            {
                                // A one-off scan is due only in the minute it names, compared as
                                // text. The row is then marked "Never", and the loop sleeps to the
                                // end of that minute so it cannot match again. For example, at
                                // second 20 it sleeps 41 more seconds.
                                if (!ToBool(dr["IsDaily"].ToString()) && !ToBool(dr["IsWeekly"].ToString()))
                                {
                                    if (startTime.ToString("dd.MM.yyyy HH:mm") == time.ToString("dd.MM.yyyy HH:mm"))
                                    {
                                        UpdateRowFromDataTable(time, "Never", dr["ID"].ToString());
                                        second = 60 - time.Second;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // A start more than 30 seconds ahead is shown as the
                                            // next scan. A start that is past or closer than that
                                            // leaves NextScan as it is.
                                            if (startTime > time.AddSeconds(30))
                                            {
                                                UpdateRowFromDataTable(time, startTime.ToString("dd.MM.yyyy HH:mm"), dr["ID"].ToString());
                                            }
                                        }
                                        catch { }
                                        dr.Delete();
                                    }
                                }
                                else if (ToBool(dr["IsDaily"].ToString()) && startTime.Hour == time.Hour && startTime.Minute == time.Minute)
                                {
                                    UpdateRowFromDataTable(time, time.AddDays(1).ToString("dd.MM.yyyy HH:mm"), dr["ID"].ToString());
                                }
                                else if (ToBool(dr["IsWeekly"].ToString()) && startTime.Hour == time.Hour && startTime.Minute == time.Minute && startTime.DayOfWeek == time.DayOfWeek)
                                {
                                    UpdateRowFromDataTable(time, time.AddDays(7).ToString("dd.MM.yyyy HH:mm"), dr["ID"].ToString());
                                }
                                else
                                {
                                    dr.Delete();
                                }
                            }
                            else
                            {
                                dr.Delete();
                            }

                        }
                    }
                    // AcceptChanges removes the rows marked as deleted, leaving only the due ones.
                    dt.AcceptChanges();
                    if (dt.Rows.Count > 0)
                    {
                        Jobs.CreateJobs(dt);
                        // Cleanup of the method-0 input folders is queued on a separate thread.
                        new Thread(GcFolder).Start();
                    }
                }
                // The table is saved on every pass, whether or not any row was due, so the XML
                // mirrors the scan columns.
                ClassXml cxml = new ClassXml();
                ClassXml.DtJobs = dtFolders.Copy();
                cxml.UpdateXml(PathXml);
                // Even when second is 0 the loop sleeps once, so the normal cycle is the 2 s wait
                // plus 1 s. The flag is checked each second.
                for (int i = 0; i <= second; i++)
                {
                    Thread.Sleep(1000);
                    if (ShouldStop)
                    {
                        return;
                    }
                }

            }
        }
        /// <summary>
        /// The row set is copied once, when the thread starts. The method starts one watcher thread
        /// per active row with a non-zero method, then polls every 500 ms until all of them have
        /// ended.
        /// </summary>
        private void MonitoringFolderEventsOrBlock()
        {
            // The copy is taken under the same lock that UpdateRowFromDataTable holds, so it never
            // sees half-written scan columns.
            lock (dtFolders)
            {
                dtFoldersTemp = dtFolders.Copy();
                dtFoldersTemp.Columns.Add("InWorking", typeof(Boolean));
            }
            var monitoredRows = (from row in dtFoldersTemp.AsEnumerable() where ToBool(row["CheckForScan"].ToString()) && ToInt(row["MonitoringMethod"].ToString()) > 0 select row);
            if (monitoredRows.Any())
            {
                // Thread count equals row count. Each thread then claims its own row through
                // GetMonitoringFolder instead of being given one.
                int count = monitoredRows.CopyToDataTable().Rows.Count;
                Thread[] threadEvents = new Thread[count];
                for (int i = 0; i < count; i++)
                {
                    threadEvents[i] = new Thread(ProcessEventFunction);
                    threadEvents[i].Start();
                }
                while (true)
                {
                    bool stop = true;
                    for (int i = 0; i < count; i++)
                    {
                        if (threadEvents[i].IsAlive)
                        {
                            stop = false;
                            break;
                        }
                    }
                    if (stop)
                    {
                        break;
                    }
                    Thread.Sleep(500);
                }
            }
        }
        private void ProcessEventFunction()
        {
            var dr = GetMonitoringFolder();
            if (dr != null)
            {   
                int delaySeconds = 0;
                Int32.TryParse(dr["DelaySeconds"].ToString(), out delaySeconds);
                var monitorType = FolderMonitorType.Filter;
                int blockSize = 1000;
                // Method 2 means block monitoring with BlockSize, which is 1000 when empty or
                // unreadable. Any other non-zero method uses filter monitoring.
                if (dr["MonitoringMethod"].ToString() == "2")
                {
                    monitorType = FolderMonitorType.Block;
                    blockSize = ToInt(dr["BlockSize"].ToString(), 1000);
                }
                List<string> folderToClear = new List<string>() { dr["PathToInputFolder"].ToString() };
                // With UseTrigger only *.rd files are watched. With UseFilter, the Filter text is
                // put in front of ".pdf,*.pfl"; for example, "inv*" gives "inv*.pdf,*.pfl".
                string filter = "*.pdf,*.pfl";
                if (dr["UseTrigger"].ToString().ToLower() == "true")
                {
                    filter = "*.rd";
                }
                else if (ToBool(dr["UseFilter"].ToString()))
                {
                    filter = dr["Filter"].ToString() + ".pdf,*.pfl";
                }
                // With a delay, found files are added to this queue and the loop below takes them
                // off. With zero delay they go to the dispatcher straight from the callback.
                Folder fl = new Folder() { ProcessingDelay = delaySeconds };
                fl.QueueClear();
                ParallelProcessing processing = new ParallelProcessing();
                // Callback concurrency is fixed at 5 here, separate from the MaxThreads setting.
                processing.MaxThreads = 5;
                processing.MonitoredFolders = new FolderMonitor[] {
                    new FolderMonitor(){ 
                        MonitorType=monitorType,
                        BlockSize = blockSize,
                        RootFolder= dr["PathToInputFolder"].ToString(), 
                        Subfolders = ToBool(dr["ParseSubfolders"].ToString()), 
                        Filter = filter
                    } 
                };
                processing.ProcessingFunction = delegate (FolderMonitor monitoredFolder, string file)
                {
                    if (delaySeconds == 0)
                    {
                        Jobs.CreateJobs(dr, file);
                        if (ToBool(dr["DeleteFolderStructure"].ToString()))
                        {
                            GCF.CreateJobs(folderToClear);
                        }
                    }
                    else
                    {
                        fl.QueueAddFile(file);
                    }
                };
                processing.Start();
                // The loop takes at most one queued file per 500 ms pass, so at most two a second.
                // On stop it also raises the cleanup worker's stop flag before ending.
                while (true)
                {
                    if (ShouldStop)
                    {
                        GCF.shouldStop = true;
                        processing.Stop(500);
                        break;
                    }
                    if (fl.QueueHasFile())
                    {
                        Jobs.CreateJobs(dr, fl.QueueGetFile(false).FilePath);
                        if (ToBool(dr["DeleteFolderStructure"].ToString()))
                        {
                            GCF.CreateJobs(folderToClear);
                        }
                    }
                    Thread.Sleep(500);
                }
            }
        }
        /// <summary>
        /// The lock makes claiming atomic: each caller gets the first unclaimed row and marks it
        /// InWorking, so N callers get N different rows. A fresh InWorking value is DBNull, whose
        /// empty text reads as false. Returns null when no rows remain.
        /// </summary>
        private DataRow GetMonitoringFolder()
        {
            lock (dtFoldersTemp)
            {
                foreach (DataRow dr in dtFoldersTemp.Rows)
                {
                    if (ToBool(dr["CheckForScan"].ToString()) && !ToBool(dr["InWorking"].ToString()) && ToInt(dr["MonitoringMethod"].ToString()) != 0)
                    {
                        dr["InWorking"] = true;
                        return dr;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// The stop flag is lowered first, then the worker is cleared and started.
        /// </summary>
        private void StartGc()
        {
            GCF.shouldStop = false;
            // One collector thread for each active folder with DeleteFolderStructure; a missing
            // value counts as false.
            GCF.MaxThreads = dtFolders.AsEnumerable().Count(x => ToBool(x["DeleteFolderStructure"].ToString()) && ToBool(x["CheckForScan"].ToString()));
            GCF.Clear();
            GCF.Start();
        }
        /// <summary>
        /// Collects the input folders of active method-0 rows that have DeleteFolderStructure set,
        /// and queues them all on the cleanup worker in one call.
        /// </summary>
        private void GcFolder()
        {
            List<string> folders = new List<string>();
            if (dtFolders != null)
            {
                for (int i = 0; i < dtFolders.Rows.Count; i++)
                {
                    if (ToBool(dtFolders.Rows[i]["DeleteFolderStructure"].ToString()) && ToBool(dtFolders.Rows[i]["CheckForScan"].ToString()) && dtFolders.Rows[i]["MonitoringMethod"].ToString()=="0" )
                    {
                        try
                        {
                            folders.Add(dtFolders.Rows[i]["PathToInputFolder"].ToString());
                        }
                        catch { }
                    }
                }
                GCF.CreateJobs(folders);
            }
        }
        /// <summary>
        /// Only text that Convert.ToBoolean accepts gives true: "True" or "false" in any case,
        /// spaces allowed. Empty text, DBNull text and anything else give false; for example, "1"
        /// gives false.
        /// </summary>
        private static bool ToBool(string str)
        {
            bool result = false;
            if (!string.IsNullOrWhiteSpace(str))
            {
                try
                {
                    result = Convert.ToBoolean(str);
                }
                catch { }
            }
            return result;
        }
        /// <summary>
        /// Returns iValue when the text is empty, not a number or out of Int32 range. For example,
        /// ToInt("", 1000) gives 1000 and ToInt("2") gives 2.
        /// </summary>
        private static int ToInt(string str, int iValue=0)
        {
            if (!string.IsNullOrWhiteSpace(str))
            {
                try
                {
                    iValue = Convert.ToInt32(str);
                }
                catch { }
            }
            return iValue;
        }
        /// <summary>
        /// Finds the rows by ID compared as text and writes both scan columns between BeginEdit and
        /// EndEdit, while holding the table lock.
        /// </summary>
        private void UpdateRowFromDataTable(DateTime previousTime, string nextTime, string id)
        {
            lock (dtFolders)
            {
                dtFolders.AsEnumerable().Where(p => p["ID"].ToString() == id).ToList().ForEach(cell =>
                {
                    cell.BeginEdit();
                    cell["PreviousScan"] = previousTime;
                    cell["NextScan"] = nextTime;
                    cell.EndEdit();
                });
            }
        }

        /// <summary>
        /// Builds the shared client once. It uses the SSL endpoint configuration with user-name
        /// credentials unless both the user name and the password are empty, in which case it uses
        /// the plain HTTP configuration without credentials. Any error is rethrown as an
        /// ArgumentException carrying the message and the stack trace.
        /// </summary>
        public void InitTestClient(string serviceURL, string userName = "admin", string password = "pdfprint")
        {
            try
            {
                if (client == null)
                {
                    string strBind = "basicHttpBindingSSL_IWSTService2";
                    bool useAuthentication = true;

                    if (string.IsNullOrEmpty(userName) && string.IsNullOrEmpty(password))
                    {
                        strBind = "basicHttpBinding_IWSTService2";
                        useAuthentication = false;
                    }
                    bool enableProxy;
                    string proxyAddress;
                    bool bypass;
                    // SetupProxy changes WebRequest.DefaultWebProxy for the whole process. Its out
                    // values then point the binding at the same proxy.
                    SetupProxy(out enableProxy, out proxyAddress, out bypass);
                    client = new ServiceReference1.WSTService2Client(strBind);
                    client.Endpoint.Address = new EndpointAddress(serviceURL);
                    if (enableProxy)
                    {
                        try
                        {
                            var binding = client.Endpoint.Binding as BasicHttpBinding;
                            if (binding != null)
                            {
                                // Inside this branch enableProxy is true, so the default proxy is
                                // turned off in favour of the explicit address. An address that is
                                // not a valid URI throws after this line has already run, and the
                                // error is ignored.
                                binding.UseDefaultWebProxy = !enableProxy;
                                binding.ProxyAddress = new Uri(proxyAddress);
                                binding.BypassProxyOnLocal = bypass;
                            }
                        }
                        catch
                        {
                        }
                    }
                    if (useAuthentication)
                    {
                        client.ClientCredentials.UserName.UserName = userName;
                        client.ClientCredentials.UserName.Password = password;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Initclient:" + ex.Message + ". " + ex.StackTrace);
            }
        }

        //============================================
        // Proxy settings
        //============================================
        #region Proxy settings
        /// <summary>
        /// Setup the parameters for proxy use 
        /// </summary>
        private static void SetupProxy(out bool enabled, out string address, out bool bypass)
        {
            // The first default proxy is kept so that later calls with the proxy off can put it
            // back.
            if (_defaultWebProxy == null)
            {
                _defaultWebProxy = WebRequest.DefaultWebProxy;
            }
            bool useDefAuth = false;
            address = "";
            enabled = false;
            bypass = false;
            string user = "";
            string pass = "";
            GetProxySettings(out enabled, out address, out useDefAuth, out user, out pass, out bypass);
            // if we don't use the default proxy
            if (enabled)
            {
                WebProxy proxy = new WebProxy(address);
                proxy.BypassProxyOnLocal = bypass;

                // With default authentication the process credentials are used; otherwise the
                // stored user name and password are used.
                proxy.UseDefaultCredentials = useDefAuth;
                if (!useDefAuth)
                {
                    proxy.Credentials = new NetworkCredential(user, pass);
                }

                WebRequest.DefaultWebProxy = proxy;
            }
            else
                WebRequest.DefaultWebProxy = _defaultWebProxy;
        }


        /// <summary>
        /// Retrieves the proxy parameters 
        /// </summary>
        internal static void GetProxySettings(
            out bool enable,
            out string address, out bool useDefAuth,
            out string user, out string pass, out bool bypass)
        {
            // Each value is read from the current user's registry key for the application; for a
            // service, that is the hive of the account it runs under. GetValue returns the given
            // default when the value is missing and null when the key is missing; non-string
            // values count as absent.
            enable = false;
            useDefAuth = true;
            user = pass = "";
            address = "";
            bypass = false;
            object value;
            string stringValue;
            value = Registry.GetValue("HKEY_CURRENT_USER\\Software\\GalviVel\\" + PDFPrintCSFM.Properties.Resources.AppName,
                "ProxyEnabled", "false");
            stringValue = value as string;
            enable = (!String.IsNullOrEmpty(stringValue) && stringValue.ToLower() == "true");

            value = Registry.GetValue("HKEY_CURRENT_USER\\Software\\GalviVel\\" + PDFPrintCSFM.Properties.Resources.AppName,
                "ProxyDefAuth", "true");
            stringValue = value as string;
            // useDefAuth defaults to true when only the value is missing. It becomes false when
            // the key is missing, because null fails the test.
            useDefAuth = (!String.IsNullOrEmpty(stringValue) && stringValue.ToLower() == "true");

            value = Registry.GetValue("HKEY_CURRENT_USER\\Software\\GalviVel\\" + PDFPrintCSFM.Properties.Resources.AppName,
                "ProxyAddress", "");
            stringValue = value as string;
            address = (!String.IsNullOrEmpty(stringValue) ? stringValue : "");

            value = Registry.GetValue("HKEY_CURRENT_USER\\Software\\GalviVel\\" + PDFPrintCSFM.Properties.Resources.AppName,
                "ProxyUser", "");
            stringValue = value as string;
            user = (!String.IsNullOrEmpty(stringValue) ? stringValue : "");

            value = Registry.GetValue("HKEY_CURRENT_USER\\Software\\GalviVel\\" + PDFPrintCSFM.Properties.Resources.AppName,
                "ProxyPassword", "");
            stringValue = value as string;
            pass = (!String.IsNullOrEmpty(stringValue) ? stringValue : "");

            value = Registry.GetValue("HKEY_CURRENT_USER\\Software\\GalviVel\\" + PDFPrintCSFM.Properties.Resources.AppName,
                "ProxyByPass", "false");
            stringValue = value as string;
            bypass = (!String.IsNullOrEmpty(stringValue) && stringValue.ToLower() == "true");
        }

        #endregion Proxy settings

        /// <summary>
        /// Accepts a server certificate only when the platform reports no policy errors.
        /// </summary>
        private static bool RemoteCertValidation(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the name under which ServiceBase runs this service.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "PDFPrint-CS-FM";
        }
    }
}
