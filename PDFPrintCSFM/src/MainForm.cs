using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.Windows.Forms;
using PDFPrintCSFM.Properties;
using PDFPrintCSFM.ServiceReference1;

namespace PDFPrintCSFM
{
    /// <summary>
    /// The main window: the job list and the settings that the service reads, both kept in the
    /// shared XML file.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// The pass phrase that PDFPrintCSFMService.Password decrypts the stored password with.
        /// </summary>
        private const string PassPhrase = "PLACEHOLDER_PASSPHRASE";

        /// <summary>
        /// The print server's profile names; empty when it does not answer.
        /// </summary>
        public static List<string> Profiles { get; } = new List<string>();

        public static WSTService2Client Client { get; private set; }

        /// <summary>
        /// The settings element as read; keys without a field here are written back unchanged.
        /// </summary>
        private static Dictionary<string, string> Settings = new Dictionary<string, string>();

        private readonly DataTable jobs = new DataTable();

        public MainForm()
        {
            InitializeComponent();
            AddColumns();
            var cxml = new ClassXml { DtJobs = jobs };
            cxml.ReadXml();
            Settings = cxml.DictionarySettings;
            ShowSettings();
            gridJobs.DataSource = jobs;
        }

        private static string Setting(string key)
        {
            return Settings.ContainsKey(key) ? Settings[key] : "";
        }

        private static int MaxThreads
        {
            get
            {
                int maxThreads;
                return int.TryParse(Setting("MaxThreads"), out maxThreads) && maxThreads >= 1 ? maxThreads : 1;
            }
        }

        /// <summary>
        /// Asks the print server for its profiles, with the binding the service's InitTestClient
        /// chooses: the plain one without user name and password, else SSL with credentials.
        /// </summary>
        public static void RefreshProfiles()
        {
            Profiles.Clear();
            try
            {
                string userName = Setting("UserName");
                string password = StringCipher.Decrypt(Setting("Password"), PassPhrase);
                bool plain = string.IsNullOrEmpty(userName) && string.IsNullOrEmpty(password);
                Client = new WSTService2Client(plain ? "basicHttpBinding_IWSTService2" : "basicHttpBindingSSL_IWSTService2");
                Client.Endpoint.Address = new EndpointAddress(Setting("ServiceUrl"));
                if (!plain)
                {
                    Client.ClientCredentials.UserName.UserName = userName;
                    Client.ClientCredentials.UserName.Password = password;
                }
                // The call runs on a pool thread: on the window's thread, Mono's HttpWebRequest can
                // post the reply to that same thread while it waits, and the call hangs until its timeout.
                Profiles.AddRange(System.Threading.Tasks.Task.Run(() => Client.GetSettingsNames()).Result);
            }
            catch
            {
                Profiles.Clear();
            }
        }

        /// <summary>
        /// The columns of the service's AddColumnToDataTable: WriteXml writes one attribute per
        /// column, and the service updates Counter, NextScan and PreviousScan on every job.
        /// </summary>
        private void AddColumns()
        {
            jobs.Columns.Add("ID", typeof(int));
            foreach (string column in ("CheckForScan:Boolean JobName Information PathToInputFolder DeleteInFile:Boolean DeleteInPFLsFile:Boolean " +
                "KeepSubfolderStructure:Boolean DeleteFolderStructure:Boolean PathToOutputFolder PathToErrorsFolder ParseSubfolders:Boolean " +
                "UseFilter:Boolean Filter KindOfSort:Int32 Ascending:Boolean UseTemplateForTheFileName:Boolean TemplateForTheFileName Counter:Int32 " +
                "UseArchiveFolder:Boolean PathToArchiveFolder KeepSubfolderStructureForArchive:Boolean Profile MonitoringMethod:Int32 UseTrigger:Boolean " +
                "DelaySeconds:Int32 BlockSize:Int32 ScanInterval:Boolean TimeInterval:Int32 ScanDate IsDaily:Boolean IsWeekly:Boolean " +
                "CreatedFrom:DateTime SelectCreatedFrom:Boolean CreatedTo:DateTime SelectCreatedTo:Boolean ModifiedFrom:DateTime " +
                "SelectModifiedFrom:Boolean ModifiedTo:DateTime SelectModifiedTo:Boolean MaxAttempts:Int32 WaitingTime:Int32 NextScan PreviousScan:DateTime").Split(' '))
            {
                string[] nameAndType = column.Split(':');
                jobs.Columns.Add(nameAndType[0], nameAndType.Length > 1 ? Type.GetType("System." + nameAndType[1]) : typeof(string));
            }
        }

        private void ShowSettings()
        {
            txtServiceUrl.Text = Setting("ServiceUrl");
            txtUserName.Text = Setting("UserName");
            txtPassword.Text = StringCipher.Decrypt(Setting("Password"), PassPhrase) ?? "";
            updMaxThreads.Value = Math.Min(MaxThreads, (int)updMaxThreads.Maximum);
            chkIsUsingLog.Checked = Setting("IsUsingLog").ToLower() == "true";
            txtLogType.Text = Setting("LogType");
            txtLogFolder.Text = Setting("LogFolder");
            txtLogName.Text = Setting("LogName");
            txtLang.Text = Setting("Lang");
        }

        private void Save()
        {
            new ClassXml { DtJobs = jobs, DictionarySettings = Settings }.WriteXml();
        }

        private void btnSaveSettings_Click(object sender, EventArgs e)
        {
            Settings["ServiceUrl"] = txtServiceUrl.Text.Trim();
            Settings["UserName"] = txtUserName.Text.Trim();
            Settings["Password"] = StringCipher.Encrypt(txtPassword.Text, PassPhrase);
            Settings["MaxThreads"] = updMaxThreads.Value.ToString();
            Settings["IsUsingLog"] = chkIsUsingLog.Checked.ToString().ToLower();
            Settings["LogType"] = txtLogType.Text.Trim();
            Settings["LogFolder"] = txtLogFolder.Text.Trim();
            Settings["LogName"] = txtLogName.Text.Trim();
            Settings["Lang"] = txtLang.Text.Trim();
            Save();
        }

        private DataRow SelectedJob
        {
            get { return gridJobs.CurrentRow == null ? null : ((DataRowView)gridJobs.CurrentRow.DataBoundItem).Row; }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            EditJob(null, Resources.TitleAddJob);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (SelectedJob != null)
                EditJob(SelectedJob, Resources.TitleEditJob);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (SelectedJob == null) return;
            SelectedJob.Delete();
            jobs.AcceptChanges();
            Save();
        }

        /// <summary>
        /// Opens the job dialog; on OK a new job gets an ID of its own and scanning on, and the
        /// dialog's values go into the row.
        /// </summary>
        private void EditJob(DataRow row, string title)
        {
            using (var form = new JobSettingsForm(row, title, jobs) { MaxThreads = MaxThreads })
            {
                form.ShowDialog(this);
                if (!form.IsOkPressed) return;
                if (row == null)
                {
                    row = jobs.NewRow();
                    row["ID"] = jobs.Rows.Count == 0 ? 1 : Convert.ToInt32(jobs.Compute("MAX(ID)", "")) + 1;
                    row["CheckForScan"] = true;
                    jobs.Rows.Add(row);
                }
                row["JobName"] = form.JobName;
                row["PathToInputFolder"] = form.PathToInputFolder;
                row["DeleteInFile"] = form.DeleteInFile;
                row["DeleteInPFLsFile"] = form.DeleteInPFLsFile;
                row["DeleteFolderStructure"] = form.DeleteFolderStructure;
                row["PathToErrorsFolder"] = form.PathToErrorsFolder;
                row["ParseSubfolders"] = form.ParseSubfolders;
                row["UseFilter"] = form.UseFilter;
                row["Filter"] = form.Filter;
                row["KindOfSort"] = form.KindOfSort;
                row["Ascending"] = form.Ascending;
                row["UseArchiveFolder"] = form.UseArchiveFolder;
                row["PathToArchiveFolder"] = form.PathToArchiveFolder;
                row["KeepSubfolderStructureForArchive"] = form.KeepSubfolderStructureForArchive;
                row["Profile"] = form.Profile;
                row["MonitoringMethod"] = form.MonitoringMethod;
                row["UseTrigger"] = form.UseTrigger;
                row["DelaySeconds"] = form.DelaySeconds;
                row["BlockSize"] = form.BlockSize;
                row["ScanInterval"] = form.ScanInterval;
                row["TimeInterval"] = form.TimeInterval;
                row["ScanDate"] = form.ScanDate;
                row["IsDaily"] = form.IsDaily;
                row["IsWeekly"] = form.IsWeekly;
                row["CreatedFrom"] = form.CreatedFrom;
                row["SelectCreatedFrom"] = form.IsCreatedFromSelect;
                row["CreatedTo"] = form.CreatedTo;
                row["SelectCreatedTo"] = form.IsCreatedToSelect;
                row["ModifiedFrom"] = form.ModifiedFrom;
                row["SelectModifiedFrom"] = form.IsModifiedFromSelect;
                row["ModifiedTo"] = form.ModifiedTo;
                row["SelectModifiedTo"] = form.IsModifiedToSelect;
                row["MaxAttempts"] = form.MaxAttempts;
                row["WaitingTime"] = form.WaitingTime;
                Save();
            }
        }

        private void gridJobs_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A click on the scan box is committed at once rather than when the cell is left.
            if (gridJobs.IsCurrentCellDirty)
                gridJobs.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void gridJobs_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && gridJobs.Columns[e.ColumnIndex] == colScan)
                Save();
        }
    }
}
