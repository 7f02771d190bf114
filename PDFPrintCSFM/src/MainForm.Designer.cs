namespace PDFPrintCSFM
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView gridJobs;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colScan;
        private System.Windows.Forms.DataGridViewTextBoxColumn colJobName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInputFolder;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProfile;
        private System.Windows.Forms.Label lblServiceUrl;
        private System.Windows.Forms.TextBox txtServiceUrl;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblMaxThreads;
        private System.Windows.Forms.NumericUpDown updMaxThreads;
        private System.Windows.Forms.CheckBox chkIsUsingLog;
        private System.Windows.Forms.Label lblLogType;
        private System.Windows.Forms.TextBox txtLogType;
        private System.Windows.Forms.Label lblLang;
        private System.Windows.Forms.TextBox txtLang;
        private System.Windows.Forms.Label lblLogFolder;
        private System.Windows.Forms.TextBox txtLogFolder;
        private System.Windows.Forms.Label lblLogName;
        private System.Windows.Forms.TextBox txtLogName;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnSaveSettings;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.gridJobs = new System.Windows.Forms.DataGridView();
            this.colScan = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colJobName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInputFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProfile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblServiceUrl = new System.Windows.Forms.Label();
            this.txtServiceUrl = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblMaxThreads = new System.Windows.Forms.Label();
            this.updMaxThreads = new System.Windows.Forms.NumericUpDown();
            this.chkIsUsingLog = new System.Windows.Forms.CheckBox();
            this.lblLogType = new System.Windows.Forms.Label();
            this.txtLogType = new System.Windows.Forms.TextBox();
            this.lblLang = new System.Windows.Forms.Label();
            this.txtLang = new System.Windows.Forms.TextBox();
            this.lblLogFolder = new System.Windows.Forms.Label();
            this.txtLogFolder = new System.Windows.Forms.TextBox();
            this.lblLogName = new System.Windows.Forms.Label();
            this.txtLogName = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSaveSettings = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridJobs)).BeginInit();
            this.SuspendLayout();
            // 
            // gridJobs
            // 
            this.gridJobs.AllowUserToAddRows = false;
            this.gridJobs.AllowUserToDeleteRows = false;
            this.gridJobs.AutoGenerateColumns = false;
            this.gridJobs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colScan, this.colJobName, this.colInputFolder, this.colProfile });
            this.gridJobs.Location = new System.Drawing.Point(12, 12);
            this.gridJobs.MultiSelect = false;
            this.gridJobs.Name = "gridJobs";
            this.gridJobs.RowHeadersVisible = false;
            this.gridJobs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridJobs.Size = new System.Drawing.Size(776, 250);
            this.gridJobs.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridJobs_CurrentCellDirtyStateChanged);
            this.gridJobs.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridJobs_CellValueChanged);
            this.colScan.DataPropertyName = "CheckForScan";
            this.colScan.HeaderText = Properties.Resources.Scan;
            this.colScan.Width = 50;
            this.colJobName.DataPropertyName = "JobName";
            this.colJobName.HeaderText = Properties.Resources.JobName;
            this.colJobName.ReadOnly = true;
            this.colJobName.Width = 180;
            this.colInputFolder.DataPropertyName = "PathToInputFolder";
            this.colInputFolder.HeaderText = Properties.Resources.InputFolder;
            this.colInputFolder.ReadOnly = true;
            this.colInputFolder.Width = 390;
            this.colProfile.DataPropertyName = "Profile";
            this.colProfile.HeaderText = Properties.Resources.Profile;
            this.colProfile.ReadOnly = true;
            this.colProfile.Width = 150;
            this.Controls.Add(this.gridJobs);
            this.lblServiceUrl.Name = "lblServiceUrl";
            this.lblServiceUrl.Location = new System.Drawing.Point(12, 313);
            this.lblServiceUrl.Size = new System.Drawing.Size(130, 20);
            this.lblServiceUrl.Text = Properties.Resources.ServiceUrl;
            this.Controls.Add(this.lblServiceUrl);
            this.txtServiceUrl.Name = "txtServiceUrl";
            this.txtServiceUrl.Location = new System.Drawing.Point(150, 310);
            this.txtServiceUrl.Size = new System.Drawing.Size(300, 23);
            this.Controls.Add(this.txtServiceUrl);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Location = new System.Drawing.Point(470, 313);
            this.lblUserName.Size = new System.Drawing.Size(100, 20);
            this.lblUserName.Text = Properties.Resources.UserName;
            this.Controls.Add(this.lblUserName);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Location = new System.Drawing.Point(580, 310);
            this.txtUserName.Size = new System.Drawing.Size(208, 23);
            this.Controls.Add(this.txtUserName);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Location = new System.Drawing.Point(12, 343);
            this.lblPassword.Size = new System.Drawing.Size(130, 20);
            this.lblPassword.Text = Properties.Resources.Password;
            this.Controls.Add(this.lblPassword);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Location = new System.Drawing.Point(150, 340);
            this.txtPassword.Size = new System.Drawing.Size(300, 23);
            this.Controls.Add(this.txtPassword);
            this.lblMaxThreads.Name = "lblMaxThreads";
            this.lblMaxThreads.Location = new System.Drawing.Point(470, 343);
            this.lblMaxThreads.Size = new System.Drawing.Size(100, 20);
            this.lblMaxThreads.Text = Properties.Resources.MaxThreads;
            this.Controls.Add(this.lblMaxThreads);
            this.updMaxThreads.Name = "updMaxThreads";
            this.updMaxThreads.Location = new System.Drawing.Point(580, 340);
            this.updMaxThreads.Size = new System.Drawing.Size(70, 23);
            this.Controls.Add(this.updMaxThreads);
            this.chkIsUsingLog.Name = "chkIsUsingLog";
            this.chkIsUsingLog.Location = new System.Drawing.Point(12, 370);
            this.chkIsUsingLog.Size = new System.Drawing.Size(130, 22);
            this.chkIsUsingLog.Text = Properties.Resources.IsUsingLog;
            this.Controls.Add(this.chkIsUsingLog);
            this.lblLogType.Name = "lblLogType";
            this.lblLogType.Location = new System.Drawing.Point(150, 373);
            this.lblLogType.Size = new System.Drawing.Size(260, 20);
            this.lblLogType.Text = Properties.Resources.LogType;
            this.Controls.Add(this.lblLogType);
            this.txtLogType.Name = "txtLogType";
            this.txtLogType.Location = new System.Drawing.Point(420, 370);
            this.txtLogType.Size = new System.Drawing.Size(40, 23);
            this.Controls.Add(this.txtLogType);
            this.lblLang.Name = "lblLang";
            this.lblLang.Location = new System.Drawing.Point(470, 373);
            this.lblLang.Size = new System.Drawing.Size(100, 20);
            this.lblLang.Text = Properties.Resources.Lang;
            this.Controls.Add(this.lblLang);
            this.txtLang.Name = "txtLang";
            this.txtLang.Location = new System.Drawing.Point(580, 370);
            this.txtLang.Size = new System.Drawing.Size(100, 23);
            this.Controls.Add(this.txtLang);
            this.lblLogFolder.Name = "lblLogFolder";
            this.lblLogFolder.Location = new System.Drawing.Point(12, 403);
            this.lblLogFolder.Size = new System.Drawing.Size(130, 20);
            this.lblLogFolder.Text = Properties.Resources.LogFolder;
            this.Controls.Add(this.lblLogFolder);
            this.txtLogFolder.Name = "txtLogFolder";
            this.txtLogFolder.Location = new System.Drawing.Point(150, 400);
            this.txtLogFolder.Size = new System.Drawing.Size(300, 23);
            this.Controls.Add(this.txtLogFolder);
            this.lblLogName.Name = "lblLogName";
            this.lblLogName.Location = new System.Drawing.Point(470, 403);
            this.lblLogName.Size = new System.Drawing.Size(100, 20);
            this.lblLogName.Text = Properties.Resources.LogName;
            this.Controls.Add(this.lblLogName);
            this.txtLogName.Name = "txtLogName";
            this.txtLogName.Location = new System.Drawing.Point(580, 400);
            this.txtLogName.Size = new System.Drawing.Size(208, 23);
            this.Controls.Add(this.txtLogName);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Location = new System.Drawing.Point(12, 270);
            this.btnAdd.Size = new System.Drawing.Size(90, 27);
            this.btnAdd.Text = Properties.Resources.Add;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.Controls.Add(this.btnAdd);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Location = new System.Drawing.Point(108, 270);
            this.btnEdit.Size = new System.Drawing.Size(90, 27);
            this.btnEdit.Text = Properties.Resources.Edit;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            this.Controls.Add(this.btnEdit);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Location = new System.Drawing.Point(204, 270);
            this.btnDelete.Size = new System.Drawing.Size(90, 27);
            this.btnDelete.Text = Properties.Resources.Delete;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.Controls.Add(this.btnDelete);
            this.btnSaveSettings.Name = "btnSaveSettings";
            this.btnSaveSettings.Location = new System.Drawing.Point(648, 440);
            this.btnSaveSettings.Size = new System.Drawing.Size(140, 27);
            this.btnSaveSettings.Text = Properties.Resources.SaveSettings;
            this.btnSaveSettings.Click += new System.EventHandler(this.btnSaveSettings_Click);
            this.Controls.Add(this.btnSaveSettings);
            this.txtPassword.UseSystemPasswordChar = true;
            this.updMaxThreads.Minimum = 1;
            this.updMaxThreads.Maximum = 64;
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = Properties.Resources.AppName;
            ((System.ComponentModel.ISupportInitialize)(this.gridJobs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
