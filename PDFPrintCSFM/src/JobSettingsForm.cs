using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace PDFPrintCSFM
{
    public partial class JobSettingsForm : Form
    {
        public int NewId { get; set; }
        #region ActionValues
        public string JobName { get; set; }
        public string PathToInputFolder { get; set; }
        public bool DeleteInFile { get; set; }
        public bool DeleteInPFLsFile { get; set; }
        public bool DeleteFolderStructure { get; set; }
        public string PathToErrorsFolder { get; set; }
        public bool ParseSubfolders { get; set; }
        public bool UseFilter { get; set; }
        public string Filter { get; set; }
        public int KindOfSort { get; set; }
        public bool Ascending { get; set; }
        public bool UseArchiveFolder { get; set; }
        public string PathToArchiveFolder { get; set; }
        public bool KeepSubfolderStructureForArchive { get; set; }
        public string Profile { get; set; }
        public int MonitoringMethod { get; set; }
        public bool UseTrigger { get; set; }
        public int DelaySeconds { get; set; }
        public int BlockSize { get; set; }
        public bool ScanInterval { get; set; }
        public int TimeInterval { get; set; }
        public string ScanDate { get; set; }
        public bool IsDaily { get; set; }
        public bool IsWeekly { get; set; }
        public bool IsCertainTimeUsed { get; set; }
        public DateTime CreatedFrom { get; set; }
        public bool IsCreatedFromSelect { get; set; }
        public DateTime CreatedTo { get; set; }
        public bool IsCreatedToSelect { get; set; }
        public DateTime ModifiedFrom { get; set; }
        public bool IsModifiedFromSelect { get; set; }
        public DateTime ModifiedTo { get; set; }
        public bool IsModifiedToSelect { get; set; }
        public int MaxAttempts { get; set; }
        public int WaitingTime { get; set; }
        public int MaxThreads { get; set; }      
        #endregion ActionValues
        public bool IsOkPressed;
        private readonly string AppName = Properties.Resources.AppName;
        private List<string> Profiles { get; set; }

        /// <summary>
        /// Job names already in the table, used to block a duplicate name. The key and the value
        /// are the same string.
        /// </summary>
        private Dictionary<string, string> names = new Dictionary<string, string>();
        /// <summary>
        /// All arguments are optional. A null row leaves the designer defaults with the sort and
        /// method at index 2. A null table means no names are blocked.
        /// </summary>
        public JobSettingsForm(DataRow dr = null, string text = "", DataTable dt = null)
        {
            InitializeComponent();
            MainForm.RefreshProfiles();
            Profiles = MainForm.Profiles;
            Text = text;
            if (dt != null)
                for (var i=0;i<dt.Rows.Count; i++)
                {
                    // Duplicate names in the table make Add throw. The exception is swallowed, so
                    // each name is kept once.
                    var name = dt.Rows[i]["JobName"].ToString();
                    try
                    {
                        names.Add(name, name);
                    }
                    catch { }
                    
                }

            var template = new Template();
            TemplateMenuArchiveFolder = template.NewContextMenuStrip(template.variablesForFolder);
            TemplateMenuArchiveFolder.ItemClicked += TemplateMenuArchiveFolder_ItemClicked;
            // The profile list must be filled before "default" is assigned. The list is drop-down
            // only, so text that is not among the items does not stay selected.
            SetArrayToComboBox(GetProfiles(), ref cmbProfiles);
            cmbProfiles.Text = "default";
            cmbKindOfSort.SelectedIndex = 2;
            cmbMonitoringMethod.SelectedIndex = 2;
            if (dr != null)
                SetDefaultValue(dr);
        }
        #region SetValues
        private void SetDefaultValue(DataRow dr)
        {
            //Name of Job
            JobName = dr["JobName"].ToString();
            txtJobName.Text = dr["JobName"].ToString();
            //Path to Input Folder.
            txtInputFolder.Text = dr["PathToInputFolder"].ToString();
            //Delete folders structure if it's empty
            chkDeleteFolderStructure.Checked = ToBool(dr["DeleteFolderStructure"].ToString());
            //path to Errors Folder
            txtErrorsFolder.Text = dr["PathToErrorsFolder"].ToString();
            //Search of subfolders.
            chkParseSubfolders.Checked = ToBool(dr["ParseSubfolders"].ToString());
            //Use filter
            chkUseFilter.Checked = ToBool(dr["UseFilter"].ToString());
            //Filter for input files.
            txtFilter.Text = dr["Filter"].ToString();
            //type of sorting.
            cmbKindOfSort.SelectedIndex = ToInt(dr["KindOfSort"].ToString(), 2);//SortType.None
            //direction of sorting.
            var sort_dir = ToBool(dr["Ascending"].ToString());//SortDirection
            // Both radio buttons are set explicitly, because they sit in the same panel and only
            // one may be checked.
            radioButton_Ascending.Checked = sort_dir;
            radioButton_Descending.Checked = !sort_dir;
            //Use folder for the Archive folder.
            chkCopyToArchive.Checked = ToBool(dr["UseArchiveFolder"].ToString());
            //Path to folder for the Archive folder.
            txtArchiveFolder.Text = dr["PathToArchiveFolder"].ToString();
            //Storing folders structure for the Archive folder.
            chkKeepSubStructureForArchive.Checked = ToBool(dr["KeepSubfolderStructureForArchive"].ToString());
            //Name of profile for converting.
            cmbProfiles.Text = dr["Profile"].ToString();
            //Monitoring method.
            cmbMonitoringMethod.Text = 
                cmbMonitoringMethod.Items[ToInt(dr["MonitoringMethod"].ToString())].ToString();
            //UseTrigger.
            chbUseTrigger.Checked = dr["UseTrigger"].ToString().ToLower() == "true";
            //Delete files after processing.
            chkDeleteInFile.Checked = ToBool(dr["DeleteInFile"].ToString());
            chkDeleteInPFLsFile.Checked = ToBool(dr["DeleteInPFLsFile"].ToString());
            //Wait before processing.
            updDelaySeconds.Value = ToInt(dr["DelaySeconds"].ToString());
            //Block size to scan.
            updBlockSize.Value = ToInt(dr["BlockSize"].ToString(), 1000);
            //Scan interval, 
            var scanInterval = ToBool(dr["ScanInterval"].ToString());
            radioButton_ScanInterval.Checked = scanInterval;
            radioButton_ScanDateTime.Checked = !scanInterval;
            //Time interval.
            updMin.Value = ToInt(dr["TimeInterval"].ToString(), 1);
            //Date and time for start scan.
            // Read in the invariant culture that btnOK_Click writes it in.
            DateTimePickerSetValue(dateTimePicker_DateTimeForStart, dr["ScanDate"].ToString(), CultureInfo.InvariantCulture);
            //Daily.
            chkDaily.Checked = ToBool(dr["IsDaily"].ToString());
            //Weekly.
            chkWeekly.Checked = ToBool(dr["IsWeekly"].ToString());
            //Created From.
            DateTimePickerSetValue(dateTimePicker_CreatedFrom, dr["CreatedFrom"].ToString());
            // The picker's check box is what turns this bound on. The date alone does nothing.
            dateTimePicker_CreatedFrom.Checked = ToBool(dr["SelectCreatedFrom"].ToString());//if time for arriving is used
            //Created to.
            DateTimePickerSetValue(dateTimePicker_CreatedTo, dr["CreatedTo"].ToString());
            dateTimePicker_CreatedTo.Checked = ToBool(dr["SelectCreatedTo"].ToString());//if time for arriving is used
            //Modified from.
            DateTimePickerSetValue(dateTimePicker_ModifiedFrom, dr["ModifiedFrom"].ToString());
            dateTimePicker_ModifiedFrom.Checked = ToBool(dr["SelectModifiedFrom"].ToString());//if time for arriving is used
            //Modified to.
            dateTimePicker_ModifiedTo.Value = ToDateTime(dr["ModifiedTo"].ToString(), DateTime.Now);
            DateTimePickerSetValue(dateTimePicker_ModifiedTo, dr["ModifiedTo"].ToString());
            dateTimePicker_ModifiedTo.Checked = ToBool(dr["SelectModifiedTo"].ToString());//if time for arriving is used
            //Max count of attempts.
            updMaxAttempts.Value = ToInt(dr["MaxAttempts"].ToString());
            //Waiting time after unsuccessful attempt.
            updWaitingTime.Value = ToInt(dr["WaitingTime"].ToString());
        }
        /// <summary>
        /// Sets the picker only when the text parses to a date inside the picker's allowed range,
        /// in the given culture or else the current one. Any exception from setting the value is
        /// swallowed, and the picker keeps what it had.
        /// </summary>
        private static void DateTimePickerSetValue(DateTimePicker dtp, string value, IFormatProvider culture = null)
        {
            var date = DateTime.Now;
            // When parsing fails, TryParse sets date to DateTime.MinValue. That is below the
            // picker's MinDate, so the picker keeps its current value instead of taking the
            // fallback.
            DateTime.TryParse(value, culture, DateTimeStyles.None, out date);
            if (date >= dtp.MinDate && date <= dtp.MaxDate)
                try
                {
                    dtp.Value = date;
                }
                catch { }
        }
        private void numericUpDown_MaxAttempts_ValueChanged(object sender, EventArgs e)
        {

        }// end private void numericUpDown_MaxAttempts_ValueChanged(object sender, EventArgs e)
        #endregion SetValues
        #region Events
        private void JobSettingsForm_Load(object sender, EventArgs e)
        {
            // A name set on JobName after construction replaces the text loaded from the row.
            if (!string.IsNullOrWhiteSpace(JobName))
                txtJobName.Text = JobName;
            chkDeleteFolderStructure.Enabled = chkDeleteInFile.Checked;

            // The sort choice is forced to index 2 (SortType.None) and locked whenever more than
            // one thread is used or the monitoring method is not 0. Sorting is only offered for
            // single-threaded runs with method 0.
            if (MaxThreads > 1 || cmbMonitoringMethod.SelectedIndex != 0)
            {
                cmbKindOfSort.SelectedIndex = 2;
                cmbKindOfSort.Enabled = false;
            }
            else cmbKindOfSort.Enabled = true;
        }// end private void JobSettingsForm_Load(object sender, EventArgs e)
        #region ArchiveFolder

        private void TemplateMenuArchiveFolder_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

            // The caret position is read before the text changes, so the variable is inserted
            // where the user left the cursor.
            int idx = txtArchiveFolder.SelectionStart;

            // If the box is blank or only whitespace, the variable is appended. Otherwise it is
            // inserted at the caret, and the caret is then moved to the end.
            if (string.IsNullOrWhiteSpace(txtArchiveFolder.Text.Trim()))
                txtArchiveFolder.Text += e.ClickedItem.Text;
            else txtArchiveFolder.Text = txtArchiveFolder.Text.Insert(idx, e.ClickedItem.Text);

            txtArchiveFolder.SelectionStart = txtArchiveFolder.Text.Length;
        }// end private void TemplateMenuArchiveFolder_ItemClicked(object sender, ToolStripItemClickedEventArgs e)

        private void button_SetArchiveFolder_Click(object sender, EventArgs e)
        {
            SetFolder(ref txtArchiveFolder, txtArchiveFolder.Text,
                new[] { txtInputFolder.Text, txtErrorsFolder.Text });
        }// end private void button_SetArchiveFolder_Click(object sender, EventArgs e)
        private void button_AddParameterForArchiveFolder_Click(object sender, EventArgs e)
        {
            TemplateMenuArchiveFolder
                .Show(MousePosition, ToolStripDropDownDirection.Right);
        }// end private void button_AddParameterForArchiveFolder_Click(object sender, EventArgs e)

        #endregion ArchiveFolder
        /// <summary>
        /// enable/disable the archive folder controls
        /// </summary>
        private void UseArchive()
        {
            if (chkCopyToArchive.Checked)
            {
                chkKeepSubStructureForArchive.Enabled = true;
                txtArchiveFolder.Enabled = true;
                button_SetArchiveFolder.Enabled = true;
            }
            else
            {
                chkKeepSubStructureForArchive.Enabled = false;
                txtArchiveFolder.Enabled = false;
                button_SetArchiveFolder.Enabled = false;
            }

        }// end private void UseArchive()
        /// <summary>
        /// enable/disable the controls for the scan date and time
        /// </summary>
        private void radioButton_ScanDateTime_CheckedChanged(object sender, EventArgs e)
        {
            // The interval count and the fixed start time are alternatives. Only the controls for
            // the chosen one are enabled.
            var enab = radioButton_ScanDateTime.Checked;
            dateTimePicker_DateTimeForStart.Enabled = enab;
            chkDaily.Enabled = enab;
            chkWeekly.Enabled = enab;
            updMin.Enabled = !enab;
        }
        /// <summary>
        /// enable/disable TextBox for filter
        /// </summary>
        private void checkBox_UseFilter_CheckedChanged(object sender, EventArgs e)
        {
            txtFilter.Enabled = chkUseFilter.Checked;
        }
        #region Check errors in settings and close form.
        /// <summary>
        /// Expands %DATE%, %JOB_NAME% and %PROFILE% in a folder template, then replaces every
        /// invalid path character with "_". For example, "D:\Arch\%JOB_NAME%" with the job name
        /// "Scan" gives "D:\Arch\Scan". %DATE% becomes the current day in the yyyy.MM.dd form.
        /// </summary>
        private string NewName(string template = "")
        {
            var vars = new[] { "%DATE%", "%JOB_NAME%", "%PROFILE%" };
            var str = template;
            foreach (var v in vars)
            {
                switch (v)
                {
                    case "%DATE%":
                        str = str.Replace(v, DateTime.Now.ToString("yyyy.MM.dd"));
                        break;
                    case "%JOB_NAME%":
                        str = str.Replace(v, txtJobName.Text);
                        break;
                    case "%PROFILE%":
                        str = str.Replace(v, cmbProfiles.Text);
                        break;
                }
            }//foreach (var v in vars)
            foreach (var invalidChar in Path.GetInvalidPathChars())
            {
                str = str.Replace(invalidChar.ToString(), "_");
            }
            return str;
        }// end private string NewName(string template = "")

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The expanded archive folder is created before validation runs, which checks that
            // expanded name.
            CreateDirectory(NewName(txtArchiveFolder.Text));
            if (!IsErrorsFound())
            {
                JobName = txtJobName.Text;
                //Path to input folder.
                PathToInputFolder = txtInputFolder.Text.Trim();
                //delete files after process
                DeleteInFile = chkDeleteInFile.Checked;
                DeleteInPFLsFile = chkDeleteInPFLsFile.Checked;
                //Delete folders structure if it's empty
                DeleteFolderStructure = chkDeleteFolderStructure.Checked;
                //path to Errors Folder
                PathToErrorsFolder = txtErrorsFolder.Text.Trim();
                //Search of subfolders.
                ParseSubfolders = chkParseSubfolders.Checked;
                //Use filter
                UseFilter = chkUseFilter.Checked;
                //Name or part of name for a input file.
                Filter = chkUseFilter.Checked ? txtFilter.Text : "*";
                //type of sorting.
                KindOfSort = Convert.ToInt32(cmbKindOfSort
                    .Invoke(new Func<int>(() => cmbKindOfSort.SelectedIndex)));
                //direction of sorting.
                Ascending = radioButton_Ascending.Checked;
                //Use folder for the Archive folder.
                UseArchiveFolder = chkCopyToArchive.Checked;
                //Path to folder for the Archive folder.
                PathToArchiveFolder = txtArchiveFolder.Text.Trim();
                //Storing folders structure for the Archive folder.
                KeepSubfolderStructureForArchive = chkKeepSubStructureForArchive.Checked;
                //Name of profile for converting.
                Profile = cmbProfiles.Text;
                //Monitoring method.
                MonitoringMethod = cmbMonitoringMethod.SelectedIndex;
                //UseTrigger.
                UseTrigger = chbUseTrigger.Checked;
                //Wait before processing
                DelaySeconds = Convert.ToInt32(updDelaySeconds.Value);
                //Block size to scan.
                BlockSize = Convert.ToInt32(updBlockSize.Value);
                //Scan interval, true- radioButton_ScanInterval.
                ScanInterval = radioButton_ScanInterval.Checked;
                //Time interval.
                TimeInterval = Convert.ToInt32(updMin.Value);
                // The scan date is written with the invariant culture so the stored text has the
                // same shape on every machine. The format is month/day/year with a 12-hour clock
                // and AM/PM, and the seconds are always written as 00. The caller's culture is put
                // back right after.
                var culture = CultureInfo.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                ScanDate = dateTimePicker_DateTimeForStart.Value.ToString("M/d/yyyy hh:mm:00 tt");
                Thread.CurrentThread.CurrentCulture = culture;
                //Date and time for start scan
                //Daily.
                IsDaily = chkDaily.Checked;
                //Weekly.
                IsWeekly = chkWeekly.Checked;

                //Use of Date and time from for arriving. 
                var isCertain =  cmbMonitoringMethod.SelectedIndex == 0;
                IsCertainTimeUsed = isCertain;
                //Created From.
                CreatedFrom = dateTimePicker_CreatedFrom.Value;
                IsCreatedFromSelect = isCertain ? dateTimePicker_CreatedFrom.Checked : false;
                //Created to.
                CreatedTo = dateTimePicker_CreatedTo.Value;
                IsCreatedToSelect = isCertain ? dateTimePicker_CreatedTo.Checked : false;
                //Modified from.
                ModifiedFrom = dateTimePicker_ModifiedFrom.Value;
                IsModifiedFromSelect = isCertain ? dateTimePicker_ModifiedFrom.Checked : false;
                //Modified to.
                ModifiedTo = dateTimePicker_ModifiedTo.Value;
                IsModifiedToSelect = isCertain ? dateTimePicker_ModifiedTo.Checked : false;
                //Max count of attempts.
                MaxAttempts = Convert.ToInt32(updMaxAttempts.Value);
                //Waiting time after unsuccessful attempt.
                WaitingTime = Convert.ToInt32(updWaitingTime.Value);
                // Callers read the properties only when this flag is true. Cancel sets it to
                // false.
                IsOkPressed = true;
                Close();
            }//if (!IsErrorsFound())
        }// end private void btnOK_Click(object sender, EventArgs e)
        #endregion Check errors in settings and close form.
        /// <summary>
        /// Daily and weekly exclude each other. Ticking one clears the other, and clearing a box
        /// changes nothing.
        /// </summary>
        private void checkBox_Daily_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDaily.Checked)
                chkWeekly.Checked = false;
        }//end private void checkBox_Daily_CheckedChanged(object sender, EventArgs e)
        private void checkBox_Weekly_CheckedChanged(object sender, EventArgs e)
        {
            if (chkWeekly.Checked)
                chkDaily.Checked = false;
        }//end private void checkBox_Weekly_CheckedChanged(object sender, EventArgs e)
        private void button2_Click(object sender, EventArgs e)
        {
            IsOkPressed = false;
            Close();
        }// end private void button2_Click(object sender, EventArgs e)
        private void cmbKindOfSort_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbKindOfSort.SelectedIndex == 2)//SortType.None
                panel_Sorting.Enabled = false;
            else panel_Sorting.Enabled = true;
        }// end private void cmbKindOfSort_SelectedIndexChanged(object sender, EventArgs e)
        /// <summary>
        /// Method 0 enables the certain-time and date-range panel, turns off the delay panel, and
        /// clears "delete input file" while leaving it editable. Every other method forces the
        /// delete option on, locks it, and locks sorting at None. The block-size panel is only
        /// enabled for method 2.
        /// </summary>
        private void cmbMonitoringMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            if (cmbMonitoringMethod.SelectedIndex == 0)
            {
                panel_CertainTime.Enabled = true;
                panelDelayProc.Enabled = false;
                chkDeleteInFile.Enabled = true;
                chkDeleteInFile.Checked = false;
                // Sorting is unlocked only for a single thread. With more threads it stays at
                // None.
                if (MaxThreads == 1) cmbKindOfSort.Enabled = true;
            }
            else
            {
                panel_CertainTime.Enabled = false;
                panelDelayProc.Enabled = true;
                chkDeleteInFile.Enabled = false;
                chkDeleteInFile.Checked = true;
                cmbKindOfSort.SelectedIndex = 2;
                cmbKindOfSort.Enabled = false;
            }
            if (cmbMonitoringMethod.SelectedIndex == 2)
                panel_CountFiles.Enabled = true;
            else panel_CountFiles.Enabled = false;
        }//end private void cmbMonitoringMethod_SelectedIndexChanged(object sender, EventArgs e)
        private void btnSetInputFolder_Click(object sender, EventArgs e)
        {
            SetFolder(ref txtInputFolder, txtInputFolder.Text.Trim(),
                new[] { txtErrorsFolder.Text.Trim(), txtArchiveFolder.Text.Trim() });
        }// end private void btnSetInputFolder_Click(object sender, EventArgs e)
        private void btnSetErrorsFolder_Click(object sender, EventArgs e)
        {
            SetFolder(ref txtErrorsFolder, txtErrorsFolder.Text,
                new[] { txtInputFolder.Text, txtArchiveFolder.Text });
        }//end private void btnSetErrorsFolder_Click(object sender, EventArgs e)
        private void btnOpenLog_Click(object sender, EventArgs e)
        {
            var pathToFolder = txtErrorsFolder.Text;
            // A missing or empty errors folder shows the same warning. A failure to open the
            // folder is ignored.
            if (!string.IsNullOrEmpty(pathToFolder))
                if (Directory.Exists(pathToFolder))
                    try
                    {
                        Process.Start(pathToFolder);
                    }
                    catch { }
                else MessageBoxEx.Show(this, Properties.Resources.FolderNotExist, AppName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            else MessageBoxEx.Show(this, Properties.Resources.FolderNotExist, AppName,
                MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

        }// end private void btnOpenLog_Click(object sender, EventArgs e)
        private void txtJobName_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = NameIsCorrect(txtJobName.Text);
        }
        /// <summary>
        /// The job's own current name is always accepted. Any other name is tried against a copy of
        /// the names of the other jobs. The default comparer is case-sensitive, so "Job" and "job"
        /// count as different names.
        /// </summary>
        private bool NameIsCorrect(string name)
        {
            if (name == this.JobName) return true;
            // A copy is used so that trying a name never adds it to the stored list.
            var dict = names.ToDictionary(k => k.Key, k => k.Value);
            try
            {
                dict.Add(name, name);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #region (Helpers)
        /// <summary>
        /// Only the first failing check is reported, in this order: profile, folder overlap, input
        /// folder, errors folder, filter, archive folder. The archive text takes part in the
        /// overlap check only while archiving is on.
        /// </summary>
        private bool IsErrorsFound()
        {
            var errors = false;
            if (string.IsNullOrWhiteSpace(cmbProfiles.Invoke(new Func<string>(() => cmbProfiles.Text)).ToString()))
            {
                MessageBoxEx.Show(this, Properties.Resources.mesSetProfile,
                    AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                errors = true;
            }//if (string.IsNullOrWhiteSpace(cmbProfiles.Text))
            else if (!UniquePaths(new[] { txtInputFolder.Text, txtErrorsFolder.Text, chkCopyToArchive.Checked ? txtArchiveFolder.Text : "" }))
            {
                MessageBoxEx.Show(this, Properties.Resources.mesSeparateFolders, AppName, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                errors = true;
            }//else if (!UniquePaths(new[] { txtInputFolder.Text, txtErrorsFolder.Text, chkCopyToArchive.Checked ? txtArchiveFolder.Text : "" }))
            else if (string.IsNullOrWhiteSpace(txtInputFolder.Text)
                     || !Directory.Exists(txtInputFolder.Text))
            {
                MessageBoxEx.Show(this, Properties.Resources.mesSelectInputFolder, AppName, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                errors = true;
                txtInputFolder.Select();
            }//else if (!Directory.Exists(txtInputFolder.Text))
            else if (!string.IsNullOrWhiteSpace(txtErrorsFolder.Text)
                     && !Directory.Exists(txtErrorsFolder.Text))
            {
                MessageBoxEx.Show(this, Properties.Resources.mesCheckErrorsFolder, AppName, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                errors = true;
                txtErrorsFolder.Select();
            }//else if (!string.IsNullOrWhiteSpace(txtErrorsFolder.Text) && !Directory.Exists(txtErrorsFolder.Text))
            else if (chkUseFilter.Checked
                     && string.IsNullOrWhiteSpace(txtFilter.Text))
            {
                MessageBoxEx.Show(this, Properties.Resources.mesSetFilter, AppName, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                errors = true;
                txtFilter.Select();
            }//else if (chkUseFilter.Checked && string.IsNullOrWhiteSpace(txtFilter.Text))
            else if (chkCopyToArchive.Checked)
            {
                if (string.IsNullOrWhiteSpace(txtArchiveFolder.Text)
                    || !Directory.Exists(NewName(txtArchiveFolder.Text)))
                {
                    MessageBoxEx.Show(this, Properties.Resources.mesSelectArchiveFolder, AppName, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    errors = true;
                    txtArchiveFolder.Select();
                }//if (string.IsNullOrWhiteSpace(txtArchiveFolder.Text) || !Directory.Exists(txtArchiveFolder.Text))
            }//if (chkCopyToArchive.Checked)
            return errors;
        }// end private bool IsErrorsFound()
        /// <summary>
        /// check input and output folders for duplicate
        /// </summary>
        /// <param name="selectedPath"></param>
        /// <param name="paths"></param>
        /// <returns></returns>
        private static bool UniquePaths(string selectedPath, string[] paths)
            => paths == null || paths.All(path => string.IsNullOrWhiteSpace(path)
                    || (!(selectedPath + "\\").ToUpper().Contains((path + "\\").ToUpper()))
                        && (!(path + "\\").ToUpper().Contains((selectedPath + "\\").ToUpper())));
        private static bool UniquePaths(IList<string> paths)
        {
            if (paths != null)
                for (var i = 0; i < paths.Count; i++)
                    for (var j = i + 1; j < paths.Count; j++)
                        if (!string.IsNullOrWhiteSpace(paths[i])
                            && !string.IsNullOrWhiteSpace(paths[j])
                            && ((paths[i] + "\\")
                                .ToUpper().Contains((paths[j] + "\\").ToUpper())
                                || (paths[j] + "\\")
                                    .ToUpper().Contains((paths[i] + "\\").ToUpper())))
                            return false;
            return true;
        }// end private static bool UniquePaths(IList<string> paths)
        /// <summary>
        /// Returns the default for blank text or text Convert.ToBoolean rejects. Only "True" or
        /// "False", in any case, parse.
        /// </summary>
        private static bool ToBool(string str, bool defaultValue = false)
        {
            var value = defaultValue;
            if (!string.IsNullOrWhiteSpace(str))
                try
                {
                    value = Convert.ToBoolean(str);
                }
                catch { }
            return value;
        }
        /// <summary>
        /// Returns the given fallback for blank or non-numeric text.
        /// </summary>
        private static int ToInt(string str, int iValue = 0)
        {
            if (!string.IsNullOrWhiteSpace(str))
                try
                {
                    iValue = Convert.ToInt32(str);
                }
                catch { }
            return iValue;
        }// end private static int ToInt(string str, int iValue = 0)
        /// <summary>
        /// Returns the given fallback for blank text or text that cannot be parsed as a date.
        /// </summary>
        private static DateTime ToDateTime(string str, DateTime iValue)
        {
            if (!string.IsNullOrWhiteSpace(str))
                try
                {
                    iValue = Convert.ToDateTime(str);
                }
                catch { }
            return iValue;
        }// end private static DateTime ToDateTime(string str, DateTime iValue)
        private IEnumerable<string> GetProfiles()
        {
            return Profiles.ToArray<string>();
        }//end private IEnumerable<string> GetProfiles()
        /// <summary>
        /// Loading data in a combobox
        /// </summary>
        /// <param name="array">data, which are loaded</param>
        /// <param name="cb">combobox</param>
        /// <param name="saveValue">save the selected text after setting</param>
        /// <param name="oldValue">save the selected text</param>
        private static void SetArrayToComboBox(IEnumerable<string> array, ref ComboBox cb, bool saveValue = true, string oldValue = "")
        {
            // Existing items are replaced, not merged. oldValue is restored only when it is among
            // the new items.
            cb.Items.Clear();
            foreach (var i in array)
                cb.Items.Add(i);

            if (saveValue && cb.Items.Contains(oldValue))
                cb.Text = oldValue;
        }//end private static void SetArrayToComboBox(IEnumerable<string> array, ref ComboBox cb, bool saveValue = true, string oldValue = "")
        /// <summary>
        /// Select a folder and set it to the TextBox
        /// </summary>
        /// <param name="tb">TextBox for the selected folder</param>
        /// <param name="defaultPath">folder to start with</param>
        /// <param name="paths">other folders, which must not overlap the selected folder</param>
        private void SetFolder(ref TextBox tb, string defaultPath = "", string[] paths = null)
        {
            if (!string.IsNullOrWhiteSpace(defaultPath)
                && !Directory.Exists(defaultPath))
                try
                {
                    Directory.CreateDirectory(defaultPath);
                }
                catch { }
            var od = new OpenDialog();
            var path = od.OpenFolderDialog(defaultPath);
            if (path != null)
                if (paths != null)
                    if (UniquePaths(path, paths)) tb.Text = path;
                    else
                    {
                        MessageBoxEx.Show(this, Properties.Resources.mesSeparateFolders, AppName, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        tb.Text = "";
                    }
                else tb.Text = path;
        }//end private void SetFolder(ref TextBox tb)
        /// <summary>
        /// Reloads the profile list. The previous choice is kept when it still exists. Otherwise
        /// the first profile is selected. The list is only replaced when a client exists and at
        /// least one profile came back.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            MainForm.RefreshProfiles();
                // The old choice is read before the items are cleared, because clearing the items
                // loses the text.
                var oldVal = cmbProfiles.Items.Count > 0 ? cmbProfiles.Text : string.Empty;
            if (MainForm.Client != null && MainForm.Profiles.Any())
            {
   
                SetArrayToComboBox(MainForm.Profiles.ToArray(), ref cmbProfiles);
                if (!string.IsNullOrWhiteSpace(oldVal))
                {
                    var val = MainForm.Profiles.Find(item => item == oldVal);
                    if (!string.IsNullOrWhiteSpace(val))
                        cmbProfiles.Text = val;
                    else
                    {
                        if (cmbProfiles.Items.Count >= 0)
                            cmbProfiles.SelectedIndex = 0;
                    }
                }// if (!string.IsNullOrWhiteSpace(oldVal))
            }// if (MainForm.Client != null && MainForm.Profiles.Any())
        }// end private void btnConfig_Click(object sender, EventArgs e)
        #endregion (Helpers)

        private void chkDeleteInFile_CheckedChanged(object sender, EventArgs e)
        {
            chkDeleteFolderStructure.Enabled = chkDeleteInFile.Checked;
        }// end private void chkDeleteInFile_CheckedChanged(object sender, EventArgs e)

        private void chkCopyToArchive_CheckedChanged(object sender, EventArgs e)
        {
            chkKeepSubStructureForArchive.Enabled = txtArchiveFolder.Enabled = button_SetArchiveFolder.Enabled = button_AddParameterForArchiveFolder.Enabled = chkCopyToArchive.Checked;
        }// end private void chkCopyToArchive_CheckedChanged(object sender, EventArgs e)

        private void txtInputFolder_Leave(object sender, EventArgs e)
        {
            CreateDirectory(txtInputFolder.Text);
        }// end private void txtInputFolder_Leave(object sender, EventArgs e)

        private void txtErrorsFolder_Leave(object sender, EventArgs e)
        {
            CreateDirectory(txtErrorsFolder.Text);
        }// end private void txtErrorsFolder_Leave(object sender, EventArgs e)

        private void txtArchiveFolder_Leave(object sender, EventArgs e)
        {
        }// end private void txtArchiveFolder_Leave(object sender, EventArgs e)
        /// <summary>
        /// The path is trimmed before it is checked and created. Creation failures, such as an
        /// empty or invalid path, are ignored, and the validation on OK reports them instead.
        /// </summary>
        private static void CreateDirectory(string path)
        {
            if (!Directory.Exists(path.Trim()))
                try
                {
                    Directory.CreateDirectory(path.Trim());
                }
                catch { }
        }

        #endregion Events
    }//end public partial class JobSettingsForm : Form
}//end namespace PDFPrintCSFM
