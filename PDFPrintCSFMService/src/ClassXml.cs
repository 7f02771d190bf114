/*
 * Loads a job list and service settings from an XML file into the shared static DtJobs table and
 * DictionarySettings, and writes job changes back to that file. Each read and write works with a
 * sibling "_back" copy, used when the main file is missing or will not parse. The attribute
 * setters also save to a "_tmp" file, test-parse it, and swap it in with File.Replace, so the
 * previous main file becomes the new backup. ReadXml and UpdateXml resolve or create the location
 * through PathToXml first, while the attribute setters use the path they are given. Caught
 * failures are reported through ResultCode and error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;

namespace PDFPrintCSFM
{
    /// <summary>
    /// Each instance has its own error, ResultCode and DictionarySettings, but DtJobs is static, so
    /// every instance reads and updates the same table.
    /// </summary>
    class ClassXml
    {
        #region Fields (2)

        /// <summary>
        /// Holds the message of a failure; the class sets it only on failure and never resets it,
        /// so read it only together with ResultCode.
        /// </summary>
        internal string error = "";

        /// <summary>
        /// Filled by ReadSettingsFromXml with attribute text exactly as read, "" for a missing
        /// attribute; nothing in this class clears it.
        /// </summary>
        public Dictionary<string, string> DictionarySettings = new Dictionary<string, string>();//for settings

        /// <summary>
        /// Starts as Success, because the first enum member has the value 0.
        /// </summary>
        enumResultCode _ResultCode;
        /// <summary>
        /// Static backing field, so one table is shared by all instances.
        /// </summary>
        static DataTable _dtJobs;
        #endregion Fields

        #region Constructor (1)

        public ClassXml()
        {

        }

        #endregion Constructor

        #region Enums (1)

        internal enum enumResultCode
        {
            Success
            ,
            Error

        }

        #endregion Enums

        #region Properties (2)

        internal enumResultCode ResultCode
        {
            get
            {
                return _ResultCode;
            }
            set
            {
                // A cast such as (enumResultCode)5 would otherwise be stored; any value outside
                // the two members is turned into Error.
                if (!Enum.IsDefined(typeof(enumResultCode), value))
                {
                    _ResultCode = enumResultCode.Error;
                    return;
                }
                _ResultCode = value;
            }
        }


        /// <summary>
        /// Path to xml file
        /// </summary>
        string PathToXml(string path)
        {

            // Reset at the start so a caller checking ResultCode right after this call sees only
            // this call's outcome, not an earlier failure.
            ResultCode = enumResultCode.Success;

            // A given path that does not exist yet is kept and its folder created; with no path
            // the file falls back to CommonApplicationData\BasicComponent\AppName.
            if (!File.Exists(path))
            {
                string dir = "";
                if (!String.IsNullOrEmpty(path))
                {
                    // A relative path is resolved against the process's current directory before
                    // its folder is taken.
                    dir = Path.GetDirectoryName(Path.GetFullPath(path));
                }
                else
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PDFPrintCSFM.Properties.Resources.BasicComponent, PDFPrintCSFM.Properties.Resources.AppName);
                }

                if (!Directory.Exists(dir))
                {
                    try
                    {
                        // CreateDirectory also creates any missing intermediate folders.
                        Directory.CreateDirectory(dir);
                    }
                    catch
                    {
                        // Any exception from folder creation is reported with this message; the
                        // empty return must not be used, so ReadXml and UpdateXml check ResultCode
                        // before touching the path.
                        error = "Denied access to " + dir;
                        ResultCode = enumResultCode.Error;
                        return "";
                    }

                }
                // Only an empty path is completed with a file name, giving
                // <CommonApplicationData>\<BasicComponent>\<AppName>\<AppName>.xml; a given path
                // that does not exist is returned unchanged so callers can fall back to its
                // backup.
                if (String.IsNullOrEmpty(path))
                    path = dir + String.Format("\\{0}.xml", Properties.Resources.AppName);
            }

            // A path whose file already exists is returned as is, with no folder checks.
            return path;
        }

        /// <summary>
        /// Must be set to a table whose columns match the names used in ReadFromXml and UpdateXml
        /// before ReadXml loads a file, because ReadFromXml clears and fills its rows directly.
        /// </summary>
        public static DataTable DtJobs
        {
            get { return _dtJobs; }
            set { _dtJobs = value; }
        }
        #endregion Properties

        #region Methods (18)
        // Public Methods (3) 



        /// <summary>
        /// Public method for setting atribute values
        /// </summary>
        /// <param name="nameAttribute"></param>
        /// <param name="value"></param>
        internal void SetAttributeGroup(string nameAttribute, string value, string pathToXML)
        {
            // Sets nameAttribute to value on every job element and saves through the
            // temp-and-replace sequence below; pathToXML is used as given, with no PathToXml
            // resolution.
            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities named in the file.
            doc.XmlResolver = null;
            // For "jobs.xml" this gives "jobs_back.xml" in the same folder; the temp file below is
            // "jobs_tmp.xml".
            string pathToXMLback = Path.Combine(Path.GetDirectoryName(pathToXML), Path.GetFileNameWithoutExtension(pathToXML) + "_back" + Path.GetExtension(pathToXML));
            if (File.Exists(pathToXML))
            {
                try
                {
                    doc.Load(pathToXML);
                }
                catch
                {
                    if (File.Exists(pathToXMLback))
                    {
                        doc.Load(pathToXMLback);
                    }
                }
            }
            else
            {
                if (File.Exists(pathToXMLback))
                {
                    // With the main file missing, the backup is first copied into its place, so
                    // the later File.Replace has a destination.
                    File.Copy(pathToXMLback, pathToXML, true);
                    try
                    {
                        doc.Load(pathToXML);
                    }
                    catch
                    {
                    }

                }
            }
            // Neither the file nor its backup could be read: there is nothing to set.
            if (doc.DocumentElement == null) return;

            // The JOBS element is looked up among the document node's own children, so it is found
            // only when the document element itself is named JOBS.
            XmlElement root = doc.DocumentElement.ParentNode["JOBS"];
            doc.AppendChild(root);

            // GetElementsByTagName matches job elements at any depth and by exact, case-sensitive
            // name.
            foreach (XmlNode node in doc.GetElementsByTagName("job"))
            {
                node.Attributes[nameAttribute].Value = value;
            }

            string temp = Path.Combine(Path.GetDirectoryName(pathToXML), Path.GetFileNameWithoutExtension(pathToXML) + "_tmp" + Path.GetExtension(pathToXML));

            try
            {
                // The document goes to the temp file first; only a temp file that TestLoad can
                // parse back replaces the main file, and on a failed check the main file and
                // backup stay as they were.
                doc.Save(temp);

                if (TestLoad(temp))
                {
                    // File.Replace needs an existing destination, so a missing main file is first
                    // created from the temp copy.
                    if (!File.Exists(pathToXML))
                    {
                        File.Copy(temp, pathToXML, true);
                    }
                    // Moves the temp file onto the main file and keeps the previous main file as
                    // "_back"; the last argument makes it ignore errors merging file attributes
                    // and access lists.
                    File.Replace(temp, pathToXML, pathToXMLback, true);
                }
            }
            catch (Exception e)
            {
                // This method never sets Success, so on a successful run ResultCode keeps whatever
                // value it had before.
                error = e.Message;
                ResultCode = enumResultCode.Error;
            }
        }

        static bool TestLoad(string filePath)
        {
            // Returns true only when the file exists and parses as XML; a missing file and a parse
            // failure both give false.
            if (File.Exists(filePath))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    doc.Load(filePath);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        }
        #region Methods for fill log
        /// <summary>
        /// Get string atribut value or empty string
        /// </summary>
        /// <returns></returns>
        internal static string GetAttributeValue(XmlElement el, string name, string def = "")
        {
            string res = def;
            // def is returned only when the attribute is absent; a present but empty attribute
            // returns "".
            if (el.HasAttribute(name))
            {
                res = el.Attributes[name].Value;
            }

            return res;
        }
        #endregion


        /// <summary>
        /// Public method for setting atribute values
        /// </summary>
        internal void UpdateAttributeValue(string findName, string findValue, string name, string setValue, string pathToXML)
        {

            // Updates only the first job whose findName attribute equals findValue exactly
            // (case-sensitive). For example, findName "ID", findValue "3", name "Counter",
            // setValue "10" gives the first job with ID="3" the value Counter="10", and later jobs
            // with the same ID are unchanged. With no match, the file is still rewritten through
            // the temp file, and the old main file becomes the backup.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            string pathToXMLback = Path.Combine(Path.GetDirectoryName(pathToXML), Path.GetFileNameWithoutExtension(pathToXML) + "_back" + Path.GetExtension(pathToXML));
            if (File.Exists(pathToXML))
            {
                try
                {
                    doc.Load(pathToXML);
                }
                catch
                {
                    if (File.Exists(pathToXMLback))
                        doc.Load(pathToXMLback);
                }
            }
            else
            {
                if (File.Exists(pathToXMLback))
                {
                    try
                    {
                        // Here the copy sits inside the try, so a failed restore is ignored and
                        // the method returns at the DocumentElement check.
                        File.Copy(pathToXMLback, pathToXML, true);
                        doc.Load(pathToXML);
                    }
                    catch
                    {
                    }
                }
            }
            // Neither the file nor its backup could be read: there is nothing to set.
            if (doc.DocumentElement == null) return;

            XmlElement root = doc.DocumentElement.ParentNode["JOBS"];
            doc.AppendChild(root);

            foreach (XmlNode node in doc.GetElementsByTagName("job"))
            {
                if (node.Attributes[findName].Value == findValue)
                {
                    node.Attributes[name].Value = setValue;
                    // Stops at the first match.
                    break;
                }
            }

            string temp = Path.Combine(Path.GetDirectoryName(pathToXML), Path.GetFileNameWithoutExtension(pathToXML) + "_tmp" + Path.GetExtension(pathToXML));

            try
            {
                doc.Save(temp);

                if (TestLoad(temp))
                {
                    if (!File.Exists(pathToXML))
                    {
                        File.Copy(temp, pathToXML, true);
                    }
                    File.Replace(temp, pathToXML, pathToXMLback, true);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                ResultCode = enumResultCode.Error;
            }
        }        
        /// <summary>
        /// Save results to Xml file
        /// </summary>
        /// <param name="path"></param>
        internal void UpdateXml(string path)
        {
            path = PathToXml(path);
            // On a folder error there is no file to update.
            if (ResultCode == enumResultCode.Error) return;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            string pathToXMLback = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_back" + Path.GetExtension(path));
            if (File.Exists(path))
            {
                try
                {
                    doc.Load(path);
                }
                catch
                {
                    if (File.Exists(pathToXMLback))
                    {
                        try
                        {
                            doc.Load(pathToXMLback);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            else
            {
                if (File.Exists(pathToXMLback))
                {
                    File.Copy(pathToXMLback, path, true);
                    try
                    {
                        doc.Load(path);
                    }
                    catch
                    {
                    }

                }
            }
            // Neither the file nor its backup could be read: there is nothing to update.
            if (doc.DocumentElement == null) return;
            XmlElement root = doc.DocumentElement.ParentNode["JOBS"];
            doc.AppendChild(root);

            // With a null or empty table, the loaded document is saved back unchanged.
            if (DtJobs != null && DtJobs.Rows.Count > 0)
            {

                foreach (DataRow drow in DtJobs.Rows)
                {
                    foreach (XmlNode node in doc.GetElementsByTagName("job"))
                    {
                        // IDs are compared as text, so a row ID of 7 matches only ID="7", not
                        // "07". Every row scans all job elements and updates each one that
                        // matches. Only Counter, NextScan and PreviousScan are written back.
                        if (node.Attributes["ID"].Value == drow["ID"].ToString())
                        {
                            // A DBNull cell is written as "", because DBNull.ToString returns an
                            // empty string.
                            node.Attributes["Counter"].Value = drow["Counter"].ToString();
                            node.Attributes["NextScan"].Value = drow["NextScan"].ToString();
                            node.Attributes["PreviousScan"].Value = drow["PreviousScan"].ToString();
                        }
                    }
                }
            }
            // This makes up to 5 attempts one second apart, in case the file is locked. After the
            // fifth failure the changes are dropped and error and ResultCode tell so. This save
            // writes the main file directly, without the temp file or backup.
            for (int i = 1; i <= 5; i++)
            {
                try
                {
                    doc.Save(path);
                    // A successful retry replaces the Error set by an earlier failed attempt.
                    ResultCode = enumResultCode.Success;
                    break;
                }
                catch (Exception e)
                {
                    error = e.Message;
                    ResultCode = enumResultCode.Error;
                    // The sleep follows every failure, including the fifth, so a file that stays
                    // locked blocks the caller for about five seconds.
                    System.Threading.Thread.Sleep(1000);
                    continue;
                }

            }


        }


        #region Read from Xml

        /// <summary>
        /// Read from xml
        /// </summary>
        /// <param name="path"></param>
        internal void ReadXml(string path = "")
        {

            path = PathToXml(path);
            // On a folder error there is no file to read, and DtJobs is left as it was.
            if (ResultCode == enumResultCode.Error) return;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            string pathToXMLback = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_back" + Path.GetExtension(path));
            if (File.Exists(path))
            {
                try
                {
                    doc.Load(path);
                }
                catch
                {
                    if (File.Exists(pathToXMLback))
                    {
                        try
                        {
                            doc.Load(pathToXMLback);
                        }
                        catch
                        {
                        }
                    }
                }
                // Runs even when both loads failed; the empty document then leaves DtJobs with no
                // rows.
                ReadFromXml(doc);
            }
            else
            {
                if (File.Exists(pathToXMLback))
                {
                    // A missing main file is restored from the backup before it is read. If
                    // neither file exists, DtJobs is left untouched.
                    File.Copy(pathToXMLback, path, true);
                    try
                    {
                        doc.Load(path);
                    }
                    catch
                    {
                    }
                    ReadFromXml(doc);
                }
            }
        }
        /// <summary>
        /// Method for reading from xml
        /// </summary>
        /// <param name="xmlDoc"></param>
        private void ReadFromXml(XmlDocument xmlDoc)
        {
            // Cleared before parsing, so a file with no job elements leaves the table empty.
            DtJobs.Rows.Clear();

            if (xmlDoc.DocumentElement != null)
            {
                // Only direct children of the document element are read; the settings child is
                // handled by ReadSettingsFromXml.
                foreach (XmlElement el in xmlDoc.DocumentElement)//jobs
                {

                    if (el.Name == ("job"))
                    {
                        int iD = 0;
                        // TryParse writes 0 on failure, so a missing or non-numeric ID becomes 0.
                        int.TryParse(GetAttributeValue(el, "ID", ""), out iD);
                        // Compared case-insensitively with "TRUE": "true" and "True" give true,
                        // while "1", "yes" or a missing attribute give false; the other flags
                        // below follow the same rule.
                        bool  checkForScan = GetAttributeValue(el, "CheckForScan", "").ToUpper() == "TRUE" ? true : false;
                        string jobName = GetAttributeValue(el, "JobName", "");
                        string pathToInputFolder = GetAttributeValue(el, "PathToInputFolder", "");
                        bool deleteInFile = GetAttributeValue(el, "DeleteInFile", "").ToUpper() == "TRUE" ? true : false;
                        bool deleteInPFLsFile = GetAttributeValue(el, "DeleteInPFLsFile", "").ToUpper() == "TRUE" ? true : false;
                        bool keepSubfolderStructure = GetAttributeValue(el, "KeepSubfolderStructure", "").ToUpper() == "TRUE" ? true : false;
                        bool deleteFolderStructure = GetAttributeValue(el, "DeleteFolderStructure", "").ToUpper() == "TRUE" ? true : false;
                        string pathToOutputFolder = GetAttributeValue(el, "PathToOutputFolder", "");
                        string pathToErrorsFolder = GetAttributeValue(el, "PathToErrorsFolder", "");
                        bool parseSubfolders = GetAttributeValue(el, "ParseSubfolders", "").ToUpper() == "TRUE" ? true : false;
                        bool useFilter = GetAttributeValue(el, "UseFilter", "").ToUpper() == "TRUE" ? true : false;
                        string filter = GetAttributeValue(el, "Filter", "");


                        // A missing or invalid attribute keeps the default: 2 here, Counter 1 and
                        // BlockSize 1000 below.
                        int kindOfSort = 2;
                        // TryParse sets kindOfSort to 0 on failure, so without this reassignment
                        // the default would be lost; "abc" gives 0, which is then put back to 2.
                        if (!int.TryParse(GetAttributeValue(el, "KindOfSort", ""), out kindOfSort)) kindOfSort = 2;

                        bool ascending = GetAttributeValue(el, "Ascending", "").ToUpper() == "TRUE" ? true : false;
                        bool useTemplateForTheFileName = GetAttributeValue(el, "UseTemplateForTheFileName", "").ToUpper() == "TRUE" ? true : false;
                        string templateForTheFileName = GetAttributeValue(el, "TemplateForTheFileName", "");

                        int counter = 1;
                        if (!int.TryParse(GetAttributeValue(el, "Counter", ""), out counter)) counter = 1;


                        bool useArchiveFolder = GetAttributeValue(el, "UseArchiveFolder", "").ToUpper() == "TRUE" ? true : false;
                        string pathToArchiveFolder = GetAttributeValue(el, "PathToArchiveFolder", "");
                        bool keepSubfolderStructureForArchive = GetAttributeValue(el, "KeepSubfolderStructureForArchive", "").ToUpper() == "TRUE" ? true : false;
                        string profile = GetAttributeValue(el, "Profile", "");

                        int monitoringMethod = 0;
                        // Here and for DelaySeconds, TimeInterval, MaxAttempts and WaitingTime, a
                        // missing or invalid value stays at the 0 that TryParse writes.
                        int.TryParse(GetAttributeValue(el, "MonitoringMethod", ""), out monitoringMethod);

                        bool useTrigger = GetAttributeValue(el, "UseTrigger", "").ToUpper() == "TRUE" ? true : false;

                        int delaySeconds = 0;
                        int.TryParse(GetAttributeValue(el, "DelaySeconds", ""), out delaySeconds);

                        int blockSize = 1000;
                        if (!int.TryParse(GetAttributeValue(el, "BlockSize", ""), out blockSize)) blockSize = 1000;

                        bool scanInterval = GetAttributeValue(el, "ScanInterval", "").ToUpper() == "TRUE" ? true : false;
                        int timeInterval = 0;
                        int.TryParse(GetAttributeValue(el, "TimeInterval", ""), out timeInterval);
                        string scanDate = GetAttributeValue(el, "ScanDate", "");
                        string nextScan = GetAttributeValue(el, "NextScan", "");
                        bool isDaily = GetAttributeValue(el, "IsDaily", "").ToUpper() == "TRUE" ? true : false;
                        bool isWeekly = GetAttributeValue(el, "IsWeekly", "").ToUpper() == "TRUE" ? true : false;
                        // A missing or unparsable date becomes the current time at the moment of
                        // reading, so repeated reads can give different values.
                        DateTime createdFrom = ToDateTime(GetAttributeValue(el, "CreatedFrom", ""), DateTime.Now);
                        bool selectCreatedFrom = GetAttributeValue(el, "SelectCreatedFrom", "").ToUpper() == "TRUE" ? true : false;
                        DateTime createdTo = ToDateTime(GetAttributeValue(el, "CreatedTo", ""), DateTime.Now);
                        bool selectCreatedTo = GetAttributeValue(el, "SelectCreatedTo", "").ToUpper() == "TRUE" ? true : false;
                        DateTime modifiedFrom = ToDateTime(GetAttributeValue(el, "ModifiedFrom", ""), DateTime.Now);
                        bool selectModifiedFrom = GetAttributeValue(el, "SelectModifiedFrom", "").ToUpper() == "TRUE" ? true : false;
                        DateTime modifiedTo = ToDateTime(GetAttributeValue(el, "ModifiedTo", ""), DateTime.Now);
                        bool selectModifiedTo = GetAttributeValue(el, "SelectModifiedTo", "").ToUpper() == "TRUE" ? true : false;
                        int maxAttempts = 0;
                        int.TryParse(GetAttributeValue(el, "MaxAttempts", ""), out maxAttempts);

                        int waitingTime = 0;
                        int.TryParse(GetAttributeValue(el, "WaitingTime", ""), out waitingTime);



                        #region add to DataTable
                        // Each value is assigned by column name, so the table must have a column
                        // of a compatible type for every name below.
                        DataRow dr = DtJobs.NewRow();

                        dr["ID"] = iD;
                        dr["CheckForScan"] = checkForScan;
                        dr["JobName"] = jobName;
                        dr["PathToInputFolder"] = pathToInputFolder;
                        dr["DeleteInFile"] = deleteInFile;
                        dr["DeleteInPFLsFile"] = deleteInPFLsFile;
                        dr["KeepSubfolderStructure"] = keepSubfolderStructure;
                        dr["DeleteFolderStructure"] = deleteFolderStructure;
                        dr["PathToOutputFolder"] = pathToOutputFolder;
                        dr["PathToErrorsFolder"] = pathToErrorsFolder;
                        dr["ParseSubfolders"] = parseSubfolders;
                        dr["UseFilter"] = useFilter;
                        dr["Filter"] = filter;
                        dr["KindOfSort"] = kindOfSort;
                        dr["Ascending"] = ascending;
                        dr["UseTemplateForTheFileName"] = useTemplateForTheFileName;
                        dr["TemplateForTheFileName"] = templateForTheFileName;
                        dr["Counter"] = counter;
                        dr["UseArchiveFolder"] = useArchiveFolder;
                        dr["PathToArchiveFolder"] = pathToArchiveFolder;
                        dr["KeepSubfolderStructureForArchive"] = keepSubfolderStructureForArchive;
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
                        dr["CreatedFrom"] = createdFrom;
                        dr["SelectCreatedFrom"] = selectCreatedFrom;
                        dr["CreatedTo"] = createdTo;
                        dr["SelectCreatedTo"] = selectCreatedTo;
                        dr["ModifiedFrom"] = modifiedFrom;
                        dr["SelectModifiedFrom"] = selectModifiedFrom;
                        dr["ModifiedTo"] = modifiedTo;
                        dr["SelectModifiedTo"] = selectModifiedTo;
                        dr["MaxAttempts"] = maxAttempts;
                        dr["WaitingTime"] = waitingTime;

                        DtJobs.Rows.Add(dr);
                        #endregion

                    }
                }
                // Settings are read only when the document has a document element, after all job
                // rows have been added.
                ReadSettingsFromXml(xmlDoc.DocumentElement);
            }
        }
        /// <summary>
        /// Method for reading settings from xml
        /// </summary>
        /// <param name="parent"></param>
        internal void ReadSettingsFromXml(XmlElement parent)
        {

            // The indexer returns the first direct child element named "settings"; when there is
            // none, DictionarySettings is left unchanged.
            XmlElement settings = parent["settings"];

            // Dictionary.Add throws for a key already present. A second call on the same instance
            // therefore throws unless DictionarySettings is cleared first, and through ReadFromXml
            // a repeated ReadXml stops here after DtJobs has already been refilled.
            if (settings != null)
            {
                //result
                DictionarySettings.Add("MaxThreads", GetAttributeValue(settings, "MaxThreads", ""));


                DictionarySettings.Add("EndPosition", GetAttributeValue(settings, "EndPosition", ""));

                DictionarySettings.Add("Lang", GetAttributeValue(settings, "Lang", ""));
                DictionarySettings.Add("IsUsingLog", GetAttributeValue(settings, "IsUsingLog", ""));
                DictionarySettings.Add("LogType", GetAttributeValue(settings, "LogType", ""));
                DictionarySettings.Add("LogFolder", GetAttributeValue(settings, "LogFolder", ""));
                DictionarySettings.Add("LogName", GetAttributeValue(settings, "LogName", ""));
                DictionarySettings.Add("InvalidLicBehav", GetAttributeValue(settings, "InvalidLicBehav", ""));

                // Values are stored as read, with no conversion; a missing attribute gives "".
                DictionarySettings.Add("ServiceUrl", GetAttributeValue(settings, "ServiceUrl", "")); 
                DictionarySettings.Add("UserName", GetAttributeValue(settings, "UserName", ""));
                DictionarySettings.Add("Password", GetAttributeValue(settings, "Password", ""));

            }
        }
        /// <summary>
        /// Converts a string to a date or returns the given default value
        /// </summary>
        /// <param name="str"></param>
        /// <param name="iValue"></param>
        /// <returns></returns>
        static DateTime ToDateTime(string str, DateTime iValue)
        {

            // Null, empty or whitespace-only text returns iValue without trying to parse it.
            if (!String.IsNullOrWhiteSpace(str))
            {

                try
                {
                    // Parsing uses the current culture; text such as "abc" throws, the exception
                    // is caught, and iValue is returned.
                    iValue = Convert.ToDateTime(str);
                }
                catch
                {

                }

            }
            return iValue;
        }
        #endregion Read from Xml


        #endregion Methods
    }
}
