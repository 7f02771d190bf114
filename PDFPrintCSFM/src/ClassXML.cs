/*
 * Saves a job table and a settings dictionary to one XML file and loads them back. WriteXml finds
 * the path through PathToXml and builds a JOBS root holding one job element per DataTable row plus
 * a settings element. It saves to a _tmp sibling, checks that the file parses, then swaps it into
 * place with File.Replace, which keeps the previous file as a _back sibling. ReadXml finds the
 * same path, loads the main file or falls back to the _back copy, and ReadFromXml rebuilds DtJobs
 * rows under a lock and refills DictionarySettings. Folder and save failures are reported through
 * Error and ResultCode rather than thrown, so callers check ResultCode after each call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using PDFPrintCSFM.Properties;

namespace PDFPrintCSFM
{
    class ClassXml
    {
        /// <summary>
        /// Message of the latest failure. No method here resets it, so it is meaningful only while
        /// ResultCode is Error.
        /// </summary>
        internal string Error = "";

        /// <summary>
        /// Table written by WriteXml and refilled by ReadFromXml. ReadFromXml locks on it and
        /// assigns columns by name from ID to WaitingTime, so it must be set, with those columns,
        /// before ReadXml runs.
        /// </summary>
        internal DataTable DtJobs { get; set; }

        /// <summary>
        /// Each pair becomes one attribute of the settings element on write. ReadSettingsFromXml
        /// replaces its contents with exactly eleven keys.
        /// </summary>
        internal Dictionary<string, string> DictionarySettings = new Dictionary<string, string>();

        /// <summary>
        /// Outcome of the latest PathToXml, WriteXml or ReadXml path check.
        /// </summary>
        internal enum EnumResultCode
        {
            Success,
            Error
        }


        private EnumResultCode _resultCode;

        internal EnumResultCode ResultCode
        {
            get { return _resultCode; }
            set
            {
                // Any undefined numeric value, for example (EnumResultCode)5, is stored as Error,
                // so the field only ever holds Success or Error.
                _resultCode = Enum.IsDefined(typeof (EnumResultCode), value)
                                  ? value
                                  : EnumResultCode.Error;
            }
        }

        /// <summary>
        /// Returns path unchanged when it is given, creating its folder when missing; with no path
        /// it returns the default file under CommonApplicationData. If the folder cannot be
        /// created it returns an empty string with ResultCode set to Error.
        /// </summary>
        private string PathToXml(string path)
        {
            // Reset on each call so that an earlier failure does not block later reads and writes.
            ResultCode = EnumResultCode.Success;
            // An existing file is returned as given, with no folder checks.
            if (!File.Exists(path))
            {
                var dir = "";
                if (!String.IsNullOrEmpty(path))
                {
                    // GetFullPath resolves a relative path against the current directory before
                    // its folder is taken. GetDirectoryName can return null for a root path, which
                    // is why dir is null-checked below.
                    dir = Path.GetDirectoryName(Path.GetFullPath(path));
                }
                else
                {
                    // The default folder is CommonApplicationData\BasicComponent\AppName, with
                    // both names taken from resources.
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                       Resources.BasicComponent, Resources.AppName);
                }

                if (!Directory.Exists(dir))
                {
                    try
                    {
                        // Skips creation when GetDirectoryName gave null; the path is then
                        // returned with no folder made.
                        if (dir != null)
                            Directory.CreateDirectory(dir);
                    }
                    catch
                    {
                        // Any exception from CreateDirectory gives this message, not only a
                        // refused access.
                        Error = "Denied access to " + dir;
                        ResultCode = EnumResultCode.Error;
                        return "";
                    }
                }

                // A caller-supplied path to a file that does not yet exist is kept, so the file is
                // created there.
                if (String.IsNullOrEmpty(path))
                    path = dir +
                           string.Format("\\{0}.xml", Resources.AppName);
            }
            // With an empty path this is dir + "\AppName.xml"; otherwise it is the caller's path
            // unchanged.
            return path;
        }

        

        internal void WriteXml(string path = "")
        {
            // PathToXml returns "" and sets Error when the folder cannot be made, and nothing is
            // written.
            path = PathToXml(path);
            if (ResultCode != EnumResultCode.Error)
            {
                var xmlDoc = new XmlDocument();
                var jobsXml = xmlDoc.CreateElement("JOBS");
                xmlDoc.AppendChild(jobsXml);

                // A null or empty table still produces a file, holding only the settings element.
                if (DtJobs != null)
                {
                    if (DtJobs.Rows.Count > 0)
                    {
                        foreach (DataRow dr in DtJobs.Rows)
                        {
                            SaveJobToXml(jobsXml, dr);
                        }
                    }
                }

                // Settings always follow the jobs; a null dictionary leaves an empty settings
                // element.
                SaveSettings(jobsXml);

                // For C:\data\jobs.xml this gives C:\data\jobs_tmp.xml here and
                // C:\data\jobs_back.xml below.
                var xmlTmp = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_tmp" + Path.GetExtension(path));
                var xmlBack = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_back" + Path.GetExtension(path));

                try
                {
                    // Writing to the temp file first leaves the current file untouched if the save
                    // fails.
                    xmlDoc.Save(xmlTmp);
                    // If the temp file does not parse, nothing is replaced, the temp file stays,
                    // and ResultCode stays Success.
                    if (TestLoad(xmlTmp))
                    {
                        // File.Replace needs an existing destination, so on the first write the
                        // temp file is copied in first. The backup then holds the same content as
                        // the new file.
                        if (!File.Exists(path))
                            File.Copy(xmlTmp, path, true);
                        // Moves the temp file over path and keeps the previous content as the
                        // _back file. The final true tells File.Replace to ignore metadata merge
                        // errors.
                        File.Replace(xmlTmp, path, xmlBack, true);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from saving, copying or replacing end here instead of reaching
                    // the caller.
                    Error = e.Message;
                    ResultCode = EnumResultCode.Error;
                }
            }
        }

        /// <summary>
        /// True only when the file exists and XmlDocument.Load parses it; any exception counts as
        /// false.
        /// </summary>
        private static bool TestLoad(string filePath)
        {
            if (!File.Exists(filePath)) return false;
            var xmlDoc = new XmlDocument();
            bool success =false; 
            try
            {
                xmlDoc.Load(filePath);
                success = true;
            }
            catch 
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Attribute names are column captions and values are ToString results. DBNull becomes ""
        /// and bools become "True" or "False", which ReadFromXml's uppercase "TRUE" test accepts.
        /// Dates use the current culture's format.
        /// </summary>
        internal void SaveJobToXml(XmlElement parent, DataRow dr)
        {
            var job = parent.OwnerDocument.CreateElement("job");
            parent.AppendChild(job);
            foreach (DataColumn item in dr.Table.Columns)
            {
                AddAttribute(job, item.Caption, dr[item].ToString());
            }
        }

        internal void SaveSettings(XmlElement parent)
        {
            var settings = parent.OwnerDocument.CreateElement("settings");
            parent.AppendChild(settings);

            // Returns after appending, so a null dictionary still leaves an empty settings
            // element.
            if (DictionarySettings == null) return;
            foreach(var item in DictionarySettings)
            {
                AddAttribute(settings, item.Key, item.Value);
            }
        }

        /// <summary>
        /// Reuses an attribute that already exists, so a repeated name, such as two columns with
        /// the same caption, keeps only the last value.
        /// </summary>
        internal void AddAttribute(XmlElement el, String name, String value)
        {
            XmlAttribute attr;
            if (el.HasAttribute(name))
            {
                attr = el.Attributes[name];
            }
            else
            {
                attr = el.OwnerDocument.CreateAttribute(name);
                el.Attributes.Append(attr);
            }

            attr.Value = value;
        }

        internal void ReadXml(string path = "")
        {
            // Uses the same path rules as WriteXml, so both calls without an argument address the
            // same default file.
            path = PathToXml(path);
            // On a folder error there is no file to read, and the job table stays as it was.
            if (ResultCode == EnumResultCode.Error) return;
            XmlDocument xmlDoc = new XmlDocument();

            // Same _back name that WriteXml's File.Replace creates.
            var xmlBack = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_back" + Path.GetExtension(path));

            if (File.Exists(path))
            {
                try
                {
                    // If the main file does not parse, the backup is tried. When neither loads,
                    // ReadFromXml still runs and clears DtJobs first.
                    xmlDoc.Load(path);
                }
                catch
                {
                    if (File.Exists(xmlBack))
                    {
                        try
                        {
                            xmlDoc.Load(xmlBack);
                        }
                        catch
                        {
                            
                        }
                    }
                }
                ReadFromXml(xmlDoc);
            }
            else
            {
                // The main file is missing. The backup, if present, is copied back to path and
                // read. If neither file exists, DtJobs is left as it was. Exceptions from
                // File.Copy reach the caller.
                if (File.Exists(xmlBack))
                {
                    File.Copy(xmlBack, path, true);
                    try
                    {
                        xmlDoc.Load(path);
                    }
                    catch
                    {
                       
                    }
                    ReadFromXml(xmlDoc);
                }
            }
        }

        private void ReadFromXml(XmlDocument xmlDoc)
        {
            // Other code that locks the same table never sees it half-filled. lock throws if
            // DtJobs is null.
            lock (DtJobs)
            {
                // Cleared before the root is checked, so a document with no root leaves an empty
                // table.
                DtJobs.Rows.Clear();
                if (xmlDoc.DocumentElement != null)
                {
                    foreach (XmlElement jobs in xmlDoc.DocumentElement)
                    {
                        // Only children named job become rows; the settings element is read
                        // separately below.
                        if (jobs.Name != "job") continue;

                        var id = 0;
                        // TryParse writes 0 on failure, so a missing or bad ID becomes 0.
                        int.TryParse(GetAttributeValue(jobs, "ID"), out id);

                        // A flag is true only when the text equals "true" in any letter case. A
                        // missing attribute yields "" and so false.
                        var ckIsSelected = GetAttributeValue(jobs, "CheckForScan").ToUpper() == "TRUE";

                        var jobName = GetAttributeValue(jobs, "JobName");
                        var inputFolder = GetAttributeValue(jobs, "PathToInputFolder");
                        var deleteInFile = GetAttributeValue(jobs, "DeleteInFile").ToUpper() == "TRUE";
                        var deleteInPFLsFile = GetAttributeValue(jobs, "DeleteInPFLsFile").ToUpper() == "TRUE";

                        var keepStructure = GetAttributeValue(jobs, "KeepSubfolderStructure").ToUpper() == "TRUE";
                        var deleteStructure = GetAttributeValue(jobs, "DeleteFolderStructure").ToUpper() == "TRUE";

                        var outputFolder = GetAttributeValue(jobs, "PathToOutputFolder");
                        var errorFolder = GetAttributeValue(jobs, "PathToErrorsFolder");

                        var ckParseSubfolders = GetAttributeValue(jobs, "ParseSubfolders").ToUpper() == "TRUE";

                        var ckUseFilter = GetAttributeValue(jobs, "UseFilter").ToUpper() == "TRUE";
                        var filter = GetAttributeValue(jobs, "Filter");

                        // A missing or bad value keeps the default: 2 here, Counter 1 and
                        // BlockSize 1000 below.
                        var opKindOfSortings = 2;
                        // TryParse overwrites the initializer with 0 on failure, which is why the
                        // default is assigned again.
                        if (!int.TryParse(GetAttributeValue(jobs, "KindOfSort"), out opKindOfSortings)) opKindOfSortings = 2;

                        var ckAscending = GetAttributeValue(jobs, "Ascending").ToUpper() == "TRUE";

                        var ckUseTemplate = GetAttributeValue(jobs, "UseTemplateForTheFileName").ToUpper() == "TRUE";
                        var template = GetAttributeValue(jobs, "TemplateForTheFileName");
                        var counter = 1;
                        if (!int.TryParse(GetAttributeValue(jobs, "Counter"), out counter)) counter = 1;

                        var ckUseArchive = GetAttributeValue(jobs, "UseArchiveFolder").ToUpper() == "TRUE";
                        var archiveFolder = GetAttributeValue(jobs, "PathToArchiveFolder");
                        var ckKeepStsForArchive = GetAttributeValue(jobs, "KeepSubfolderStructureForArchive").ToUpper() == "TRUE";

                        var profile = GetAttributeValue(jobs, "Profile");

                        var monitoringMethod = 0;
                        // MonitoringMethod, DelaySeconds, TimeInterval, MaxAttempts and
                        // WaitingTime fall back to 0, since TryParse yields 0 on failure.
                        int.TryParse(GetAttributeValue(jobs, "MonitoringMethod"), out monitoringMethod);

                        var useTrigger = GetAttributeValue(jobs, "UseTrigger").ToUpper() == "TRUE";
                        var delaySeconds = 0;
                        int.TryParse(GetAttributeValue(jobs, "DelaySeconds"), out delaySeconds);

                        var blockSize = 1000;
                        if (!int.TryParse(GetAttributeValue(jobs, "BlockSize"), out blockSize)) blockSize = 1000;

                        var scanInterval = GetAttributeValue(jobs, "ScanInterval").ToUpper() == "TRUE";
                        var timeInterval = 0;
                        int.TryParse(GetAttributeValue(jobs, "TimeInterval"), out timeInterval);
                        // ScanDate and NextScan stay raw strings, unlike the Created and Modified
                        // dates below.
                        var scanDate = GetAttributeValue(jobs, "ScanDate");
                        var nextScan = GetAttributeValue(jobs, "NextScan");
                        var isDaily = GetAttributeValue(jobs, "IsDaily").ToUpper() == "TRUE";
                        var isWeekly = GetAttributeValue(jobs, "IsWeekly").ToUpper() == "TRUE";


                        // Parsed with the current culture. A missing or unparsable value becomes
                        // the time of this read.
                        var ckCreatedFrom = ToDateTime(GetAttributeValue(jobs, "CreatedFrom"), DateTime.Now);
                        var ckSelectCreatedFrom = GetAttributeValue(jobs, "SelectCreatedFrom").ToUpper() == "TRUE";
                        var ckCreatedTo = ToDateTime(GetAttributeValue(jobs, "CreatedTo"), DateTime.Now);
                        var ckSelectCreatedTo = GetAttributeValue(jobs, "SelectCreatedTo").ToUpper() == "TRUE";
                        var ckModifiedFrom = ToDateTime(GetAttributeValue(jobs, "ModifiedFrom"), DateTime.Now);
                        var ckSelectModifiedFrom = GetAttributeValue(jobs, "SelectModifiedFrom").ToUpper() == "TRUE";
                        var ckModifiedTo = ToDateTime(GetAttributeValue(jobs, "ModifiedTo"), DateTime.Now);
                        var ckSelectModifiedTo = GetAttributeValue(jobs, "SelectModifiedTo").ToUpper() == "TRUE";

                        var maxAttempts = 0;
                        int.TryParse(GetAttributeValue(jobs, "MaxAttempts"), out maxAttempts);
                        var waitingTime = 0;
                        int.TryParse(GetAttributeValue(jobs, "WaitingTime"), out waitingTime);

                        // Assigning to a column name the table lacks throws ArgumentException,
                        // which stops the load part way.
                        var dr = DtJobs.NewRow();

                        dr["ID"] = id;
                        dr["CheckForScan"] = ckIsSelected;
                        dr["JobName"] = jobName;
                        dr["PathToInputFolder"] = inputFolder;
                        dr["DeleteInFile"] = deleteInFile;
                        dr["DeleteInPFLsFile"] = deleteInPFLsFile;
                        dr["KeepSubfolderStructure"] = keepStructure;
                        dr["DeleteFolderStructure"] = deleteStructure;
                        dr["PathToOutputFolder"] = outputFolder;
                        dr["PathToErrorsFolder"] = errorFolder;
                        dr["ParseSubfolders"] = ckParseSubfolders;
                        dr["UseFilter"] = ckUseFilter;
                        dr["Filter"] = filter;
                        dr["KindOfSort"] = opKindOfSortings;
                        dr["Ascending"] = ckAscending;
                        dr["UseTemplateForTheFileName"] = ckUseTemplate;
                        dr["TemplateForTheFileName"] = template;
                        dr["Counter"] = counter;
                        dr["UseArchiveFolder"] = ckUseArchive;
                        dr["PathToArchiveFolder"] = archiveFolder;
                        dr["KeepSubfolderStructureForArchive"] = ckKeepStsForArchive;
                        dr["Profile"] = profile;
                        dr["MonitoringMethod"] = monitoringMethod;
                        dr["UseTrigger"] = useTrigger;
                        dr["DelaySeconds"] = delaySeconds;
                        dr["BlockSize"] = blockSize;
                        dr["ScanInterval"] = scanInterval;
                        dr["TimeInterval"] = timeInterval;
                        dr["ScanDate"] = scanDate;
                        dr["NextScan"] = nextScan;
                        dr["IsDaily"] = isDaily;
                        dr["IsWeekly"] = isWeekly;
                        dr["CreatedFrom"] = ckCreatedFrom;
                        dr["SelectCreatedFrom"] = ckSelectCreatedFrom;
                        dr["CreatedTo"] = ckCreatedTo;
                        dr["SelectCreatedTo"] = ckSelectCreatedTo;
                        dr["ModifiedFrom"] = ckModifiedFrom;
                        dr["SelectModifiedFrom"] = ckSelectModifiedFrom;
                        dr["ModifiedTo"] = ckModifiedTo;
                        dr["SelectModifiedTo"] = ckSelectModifiedTo;
                        dr["MaxAttempts"] = maxAttempts;
                        dr["WaitingTime"] = waitingTime;

                        DtJobs.Rows.Add(dr);
                    }
                    // Settings are read only when a root element exists, after all job rows.
                    ReadSettingsFromXml(xmlDoc.DocumentElement);
                }
            }
        }

        private void ReadSettingsFromXml(XmlElement parent)
        {
            // Search the settings
            var settings = parent["settings"];
            // Without a settings element, the dictionary keeps its previous contents.
            if (settings == null) return;

            // After Clear, exactly these eleven keys exist. Keys absent from the file get "", and
            // other attributes in the file are ignored.
            DictionarySettings.Clear();

            DictionarySettings.Add("MaxThreads", GetAttributeValue(settings,"MaxThreads"));
            DictionarySettings.Add("EndPosition", GetAttributeValue(settings, "EndPosition"));
            DictionarySettings.Add("Lang", GetAttributeValue(settings, "Lang"));
            DictionarySettings.Add("IsUsingLog", GetAttributeValue(settings, "IsUsingLog"));
            DictionarySettings.Add("LogType", GetAttributeValue(settings, "LogType"));
            DictionarySettings.Add("LogFolder", GetAttributeValue(settings, "LogFolder"));
            DictionarySettings.Add("LogName", GetAttributeValue(settings, "LogName"));
            DictionarySettings.Add("InvalidLicBehav", GetAttributeValue(settings, "InvalidLicBehav"));
            DictionarySettings.Add("ServiceUrl", GetAttributeValue(settings, "ServiceUrl"));
            DictionarySettings.Add("UserName", GetAttributeValue(settings, "UserName"));
            DictionarySettings.Add("Password", GetAttributeValue(settings, "Password"));
        }

        /// <summary>
        /// Returns def only when the attribute is absent; a present but empty attribute returns "".
        /// </summary>
        internal static string GetAttributeValue(XmlElement el, string name, string def = "")
        {
            var value = def;
            if (el.HasAttribute(name))
                value = el.Attributes[name].Value;
            return value;
        }

        /// <summary>
        /// Returns the fallback for null, whitespace or unparsable text; any conversion exception
        /// is swallowed.
        /// </summary>
        private static DateTime ToDateTime(string str, DateTime iValue)
        {
            if (!String.IsNullOrWhiteSpace(str))
            {
                try
                {
                    iValue = Convert.ToDateTime(str);
                }
                catch
                {

                }
            }
            return iValue;
        }


    }
}
