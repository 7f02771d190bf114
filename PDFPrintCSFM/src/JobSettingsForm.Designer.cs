namespace PDFPrintCSFM
{
    partial class JobSettingsForm
    {

        private System.Windows.Forms.ContextMenuStrip TemplateMenuArchiveFolder;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel_JobProperties;
        private System.Windows.Forms.Panel panel_CertainTime;
        private System.Windows.Forms.Panel panel_FromTo;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.DateTimePicker dateTimePicker_ModifiedTo;
        private System.Windows.Forms.DateTimePicker dateTimePicker_ModifiedFrom;
        private System.Windows.Forms.DateTimePicker dateTimePicker_CreatedTo;
        private System.Windows.Forms.DateTimePicker dateTimePicker_CreatedFrom;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButton_ScanInterval;
        private System.Windows.Forms.RadioButton radioButton_ScanDateTime;
        private System.Windows.Forms.DateTimePicker dateTimePicker_DateTimeForStart;
        private System.Windows.Forms.CheckBox chkDaily;
        private System.Windows.Forms.NumericUpDown updMin;
        private System.Windows.Forms.CheckBox chkWeekly;
        private System.Windows.Forms.Panel panel_CountFiles;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown updBlockSize;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox cmbMonitoringMethod;
        private System.Windows.Forms.CheckBox chkDeleteFolderStructure;
        private System.Windows.Forms.Button button_AddParameterForArchiveFolder;
        private System.Windows.Forms.CheckBox chkKeepSubStructureForArchive;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cmbProfiles;
        private System.Windows.Forms.NumericUpDown updWaitingTime;
        private System.Windows.Forms.Label label_Interval;
        private System.Windows.Forms.CheckBox chkParseSubfolders;
        private System.Windows.Forms.NumericUpDown updMaxAttempts;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button btnOpenLog;
        private System.Windows.Forms.Panel panel_Sorting;
        private System.Windows.Forms.RadioButton radioButton_Ascending;
        private System.Windows.Forms.RadioButton radioButton_Descending;
        private System.Windows.Forms.Button button_SetArchiveFolder;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtArchiveFolder;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtFilter;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbKindOfSort;
        private System.Windows.Forms.CheckBox chkUseFilter;
        private System.Windows.Forms.Button btnSetErrorsFolder;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtErrorsFolder;
        private System.Windows.Forms.Button btnSetInputFolder;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtInputFolder;
        private System.Windows.Forms.TextBox txtJobName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Panel panelDelayProc;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown updDelaySeconds;
        private System.Windows.Forms.CheckBox chkCopyToArchive;
        private System.Windows.Forms.CheckBox chkDeleteInFile;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.CheckBox chkDeleteInPFLsFile;
        private System.Windows.Forms.CheckBox chbUseTrigger;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobSettingsForm));
            this.panel_JobProperties = new System.Windows.Forms.Panel();
            this.chbUseTrigger = new System.Windows.Forms.CheckBox();
            this.chkDeleteInPFLsFile = new System.Windows.Forms.CheckBox();
            this.chkCopyToArchive = new System.Windows.Forms.CheckBox();
            this.chkDeleteInFile = new System.Windows.Forms.CheckBox();
            this.panelDelayProc = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.updDelaySeconds = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.panel_CertainTime = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButton_ScanInterval = new System.Windows.Forms.RadioButton();
            this.radioButton_ScanDateTime = new System.Windows.Forms.RadioButton();
            this.dateTimePicker_DateTimeForStart = new System.Windows.Forms.DateTimePicker();
            this.chkDaily = new System.Windows.Forms.CheckBox();
            this.updMin = new System.Windows.Forms.NumericUpDown();
            this.chkWeekly = new System.Windows.Forms.CheckBox();
            this.panel_FromTo = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.dateTimePicker_ModifiedTo = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker_ModifiedFrom = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker_CreatedTo = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker_CreatedFrom = new System.Windows.Forms.DateTimePicker();
            this.panel_CountFiles = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.updBlockSize = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.cmbMonitoringMethod = new System.Windows.Forms.ComboBox();
            this.chkDeleteFolderStructure = new System.Windows.Forms.CheckBox();
            this.button_AddParameterForArchiveFolder = new System.Windows.Forms.Button();
            this.chkKeepSubStructureForArchive = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.btnConfig = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.cmbProfiles = new System.Windows.Forms.ComboBox();
            this.updWaitingTime = new System.Windows.Forms.NumericUpDown();
            this.label_Interval = new System.Windows.Forms.Label();
            this.chkParseSubfolders = new System.Windows.Forms.CheckBox();
            this.updMaxAttempts = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.btnOpenLog = new System.Windows.Forms.Button();
            this.panel_Sorting = new System.Windows.Forms.Panel();
            this.radioButton_Ascending = new System.Windows.Forms.RadioButton();
            this.radioButton_Descending = new System.Windows.Forms.RadioButton();
            this.button_SetArchiveFolder = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.txtArchiveFolder = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbKindOfSort = new System.Windows.Forms.ComboBox();
            this.chkUseFilter = new System.Windows.Forms.CheckBox();
            this.btnSetErrorsFolder = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.txtErrorsFolder = new System.Windows.Forms.TextBox();
            this.btnSetInputFolder = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtInputFolder = new System.Windows.Forms.TextBox();
            this.txtJobName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnOK = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.panel_JobProperties.SuspendLayout();
            this.panelDelayProc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updDelaySeconds)).BeginInit();
            this.panel_CertainTime.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updMin)).BeginInit();
            this.panel_FromTo.SuspendLayout();
            this.panel_CountFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updBlockSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updWaitingTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updMaxAttempts)).BeginInit();
            this.panel_Sorting.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_JobProperties
            // 
            resources.ApplyResources(this.panel_JobProperties, "panel_JobProperties");
            this.panel_JobProperties.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_JobProperties.Controls.Add(this.chbUseTrigger);
            this.panel_JobProperties.Controls.Add(this.chkDeleteInPFLsFile);
            this.panel_JobProperties.Controls.Add(this.chkCopyToArchive);
            this.panel_JobProperties.Controls.Add(this.chkDeleteInFile);
            this.panel_JobProperties.Controls.Add(this.panelDelayProc);
            this.panel_JobProperties.Controls.Add(this.label23);
            this.panel_JobProperties.Controls.Add(this.panel_CertainTime);
            this.panel_JobProperties.Controls.Add(this.panel_FromTo);
            this.panel_JobProperties.Controls.Add(this.panel_CountFiles);
            this.panel_JobProperties.Controls.Add(this.label16);
            this.panel_JobProperties.Controls.Add(this.cmbMonitoringMethod);
            this.panel_JobProperties.Controls.Add(this.chkDeleteFolderStructure);
            this.panel_JobProperties.Controls.Add(this.button_AddParameterForArchiveFolder);
            this.panel_JobProperties.Controls.Add(this.chkKeepSubStructureForArchive);
            this.panel_JobProperties.Controls.Add(this.label11);
            this.panel_JobProperties.Controls.Add(this.btnConfig);
            this.panel_JobProperties.Controls.Add(this.label13);
            this.panel_JobProperties.Controls.Add(this.cmbProfiles);
            this.panel_JobProperties.Controls.Add(this.updWaitingTime);
            this.panel_JobProperties.Controls.Add(this.label_Interval);
            this.panel_JobProperties.Controls.Add(this.chkParseSubfolders);
            this.panel_JobProperties.Controls.Add(this.updMaxAttempts);
            this.panel_JobProperties.Controls.Add(this.label14);
            this.panel_JobProperties.Controls.Add(this.btnOpenLog);
            this.panel_JobProperties.Controls.Add(this.panel_Sorting);
            this.panel_JobProperties.Controls.Add(this.button_SetArchiveFolder);
            this.panel_JobProperties.Controls.Add(this.label9);
            this.panel_JobProperties.Controls.Add(this.txtArchiveFolder);
            this.panel_JobProperties.Controls.Add(this.label7);
            this.panel_JobProperties.Controls.Add(this.txtFilter);
            this.panel_JobProperties.Controls.Add(this.label6);
            this.panel_JobProperties.Controls.Add(this.cmbKindOfSort);
            this.panel_JobProperties.Controls.Add(this.chkUseFilter);
            this.panel_JobProperties.Controls.Add(this.btnSetErrorsFolder);
            this.panel_JobProperties.Controls.Add(this.label5);
            this.panel_JobProperties.Controls.Add(this.txtErrorsFolder);
            this.panel_JobProperties.Controls.Add(this.btnSetInputFolder);
            this.panel_JobProperties.Controls.Add(this.label3);
            this.panel_JobProperties.Controls.Add(this.label2);
            this.panel_JobProperties.Controls.Add(this.txtInputFolder);
            this.panel_JobProperties.Controls.Add(this.txtJobName);
            this.panel_JobProperties.Name = "panel_JobProperties";
            this.toolTip1.SetToolTip(this.panel_JobProperties, resources.GetString("panel_JobProperties.ToolTip"));
            // 
            // chbUseTrigger
            // 
            resources.ApplyResources(this.chbUseTrigger, "chbUseTrigger");
            this.chbUseTrigger.Name = "chbUseTrigger";
            this.toolTip1.SetToolTip(this.chbUseTrigger, resources.GetString("chbUseTrigger.ToolTip"));
            this.chbUseTrigger.UseVisualStyleBackColor = true;
            // 
            // chkDeleteInPFLsFile
            // 
            resources.ApplyResources(this.chkDeleteInPFLsFile, "chkDeleteInPFLsFile");
            this.chkDeleteInPFLsFile.Name = "chkDeleteInPFLsFile";
            this.toolTip1.SetToolTip(this.chkDeleteInPFLsFile, resources.GetString("chkDeleteInPFLsFile.ToolTip"));
            this.chkDeleteInPFLsFile.UseVisualStyleBackColor = true;
            // 
            // chkCopyToArchive
            // 
            resources.ApplyResources(this.chkCopyToArchive, "chkCopyToArchive");
            this.chkCopyToArchive.Name = "chkCopyToArchive";
            this.toolTip1.SetToolTip(this.chkCopyToArchive, resources.GetString("chkCopyToArchive.ToolTip"));
            this.chkCopyToArchive.UseVisualStyleBackColor = true;
            this.chkCopyToArchive.CheckedChanged += new System.EventHandler(this.chkCopyToArchive_CheckedChanged);
            // 
            // chkDeleteInFile
            // 
            resources.ApplyResources(this.chkDeleteInFile, "chkDeleteInFile");
            this.chkDeleteInFile.Checked = true;
            this.chkDeleteInFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDeleteInFile.Name = "chkDeleteInFile";
            this.toolTip1.SetToolTip(this.chkDeleteInFile, resources.GetString("chkDeleteInFile.ToolTip"));
            this.chkDeleteInFile.UseVisualStyleBackColor = true;
            this.chkDeleteInFile.CheckedChanged += new System.EventHandler(this.chkDeleteInFile_CheckedChanged);
            // 
            // panelDelayProc
            // 
            resources.ApplyResources(this.panelDelayProc, "panelDelayProc");
            this.panelDelayProc.Controls.Add(this.label8);
            this.panelDelayProc.Controls.Add(this.updDelaySeconds);
            this.panelDelayProc.Name = "panelDelayProc";
            this.toolTip1.SetToolTip(this.panelDelayProc, resources.GetString("panelDelayProc.ToolTip"));
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.label8.Name = "label8";
            this.toolTip1.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // updDelaySeconds
            // 
            resources.ApplyResources(this.updDelaySeconds, "updDelaySeconds");
            this.updDelaySeconds.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.updDelaySeconds.Name = "updDelaySeconds";
            this.toolTip1.SetToolTip(this.updDelaySeconds, resources.GetString("updDelaySeconds.ToolTip"));
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.label23.Name = "label23";
            this.toolTip1.SetToolTip(this.label23, resources.GetString("label23.ToolTip"));
            // 
            // panel_CertainTime
            // 
            resources.ApplyResources(this.panel_CertainTime, "panel_CertainTime");
            this.panel_CertainTime.Controls.Add(this.panel1);
            this.panel_CertainTime.Controls.Add(this.dateTimePicker_DateTimeForStart);
            this.panel_CertainTime.Controls.Add(this.chkDaily);
            this.panel_CertainTime.Controls.Add(this.updMin);
            this.panel_CertainTime.Controls.Add(this.chkWeekly);
            this.panel_CertainTime.Name = "panel_CertainTime";
            this.toolTip1.SetToolTip(this.panel_CertainTime, resources.GetString("panel_CertainTime.ToolTip"));
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.radioButton_ScanInterval);
            this.panel1.Controls.Add(this.radioButton_ScanDateTime);
            this.panel1.Name = "panel1";
            this.toolTip1.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // radioButton_ScanInterval
            // 
            resources.ApplyResources(this.radioButton_ScanInterval, "radioButton_ScanInterval");
            this.radioButton_ScanInterval.Checked = true;
            this.radioButton_ScanInterval.Name = "radioButton_ScanInterval";
            this.radioButton_ScanInterval.TabStop = true;
            this.toolTip1.SetToolTip(this.radioButton_ScanInterval, resources.GetString("radioButton_ScanInterval.ToolTip"));
            this.radioButton_ScanInterval.UseVisualStyleBackColor = true;
            // 
            // radioButton_ScanDateTime
            // 
            resources.ApplyResources(this.radioButton_ScanDateTime, "radioButton_ScanDateTime");
            this.radioButton_ScanDateTime.Name = "radioButton_ScanDateTime";
            this.toolTip1.SetToolTip(this.radioButton_ScanDateTime, resources.GetString("radioButton_ScanDateTime.ToolTip"));
            this.radioButton_ScanDateTime.UseVisualStyleBackColor = true;
            this.radioButton_ScanDateTime.CheckedChanged += new System.EventHandler(this.radioButton_ScanDateTime_CheckedChanged);
            // 
            // dateTimePicker_DateTimeForStart
            // 
            resources.ApplyResources(this.dateTimePicker_DateTimeForStart, "dateTimePicker_DateTimeForStart");
            this.dateTimePicker_DateTimeForStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_DateTimeForStart.Name = "dateTimePicker_DateTimeForStart";
            this.toolTip1.SetToolTip(this.dateTimePicker_DateTimeForStart, resources.GetString("dateTimePicker_DateTimeForStart.ToolTip"));
            // 
            // chkDaily
            // 
            resources.ApplyResources(this.chkDaily, "chkDaily");
            this.chkDaily.Name = "chkDaily";
            this.toolTip1.SetToolTip(this.chkDaily, resources.GetString("chkDaily.ToolTip"));
            this.chkDaily.UseVisualStyleBackColor = true;
            this.chkDaily.CheckedChanged += new System.EventHandler(this.checkBox_Daily_CheckedChanged);
            // 
            // updMin
            // 
            resources.ApplyResources(this.updMin, "updMin");
            this.updMin.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.updMin.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updMin.Name = "updMin";
            this.toolTip1.SetToolTip(this.updMin, resources.GetString("updMin.ToolTip"));
            this.updMin.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkWeekly
            // 
            resources.ApplyResources(this.chkWeekly, "chkWeekly");
            this.chkWeekly.Name = "chkWeekly";
            this.toolTip1.SetToolTip(this.chkWeekly, resources.GetString("chkWeekly.ToolTip"));
            this.chkWeekly.UseVisualStyleBackColor = true;
            this.chkWeekly.CheckedChanged += new System.EventHandler(this.checkBox_Weekly_CheckedChanged);
            // 
            // panel_FromTo
            // 
            resources.ApplyResources(this.panel_FromTo, "panel_FromTo");
            this.panel_FromTo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_FromTo.Controls.Add(this.label17);
            this.panel_FromTo.Controls.Add(this.label21);
            this.panel_FromTo.Controls.Add(this.label18);
            this.panel_FromTo.Controls.Add(this.label20);
            this.panel_FromTo.Controls.Add(this.label19);
            this.panel_FromTo.Controls.Add(this.label22);
            this.panel_FromTo.Controls.Add(this.dateTimePicker_ModifiedTo);
            this.panel_FromTo.Controls.Add(this.dateTimePicker_ModifiedFrom);
            this.panel_FromTo.Controls.Add(this.dateTimePicker_CreatedTo);
            this.panel_FromTo.Controls.Add(this.dateTimePicker_CreatedFrom);
            this.panel_FromTo.Name = "panel_FromTo";
            this.toolTip1.SetToolTip(this.panel_FromTo, resources.GetString("panel_FromTo.ToolTip"));
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.label17.Name = "label17";
            this.toolTip1.SetToolTip(this.label17, resources.GetString("label17.ToolTip"));
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.label21.Name = "label21";
            this.toolTip1.SetToolTip(this.label21, resources.GetString("label21.ToolTip"));
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.label18.Name = "label18";
            this.toolTip1.SetToolTip(this.label18, resources.GetString("label18.ToolTip"));
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.label20.Name = "label20";
            this.toolTip1.SetToolTip(this.label20, resources.GetString("label20.ToolTip"));
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.label19.Name = "label19";
            this.toolTip1.SetToolTip(this.label19, resources.GetString("label19.ToolTip"));
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.label22.Name = "label22";
            this.toolTip1.SetToolTip(this.label22, resources.GetString("label22.ToolTip"));
            // 
            // dateTimePicker_ModifiedTo
            // 
            resources.ApplyResources(this.dateTimePicker_ModifiedTo, "dateTimePicker_ModifiedTo");
            this.dateTimePicker_ModifiedTo.Checked = false;
            this.dateTimePicker_ModifiedTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_ModifiedTo.Name = "dateTimePicker_ModifiedTo";
            this.dateTimePicker_ModifiedTo.ShowCheckBox = true;
            this.toolTip1.SetToolTip(this.dateTimePicker_ModifiedTo, resources.GetString("dateTimePicker_ModifiedTo.ToolTip"));
            // 
            // dateTimePicker_ModifiedFrom
            // 
            resources.ApplyResources(this.dateTimePicker_ModifiedFrom, "dateTimePicker_ModifiedFrom");
            this.dateTimePicker_ModifiedFrom.Checked = false;
            this.dateTimePicker_ModifiedFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_ModifiedFrom.Name = "dateTimePicker_ModifiedFrom";
            this.dateTimePicker_ModifiedFrom.ShowCheckBox = true;
            this.toolTip1.SetToolTip(this.dateTimePicker_ModifiedFrom, resources.GetString("dateTimePicker_ModifiedFrom.ToolTip"));
            // 
            // dateTimePicker_CreatedTo
            // 
            resources.ApplyResources(this.dateTimePicker_CreatedTo, "dateTimePicker_CreatedTo");
            this.dateTimePicker_CreatedTo.Checked = false;
            this.dateTimePicker_CreatedTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_CreatedTo.Name = "dateTimePicker_CreatedTo";
            this.dateTimePicker_CreatedTo.ShowCheckBox = true;
            this.toolTip1.SetToolTip(this.dateTimePicker_CreatedTo, resources.GetString("dateTimePicker_CreatedTo.ToolTip"));
            // 
            // dateTimePicker_CreatedFrom
            // 
            resources.ApplyResources(this.dateTimePicker_CreatedFrom, "dateTimePicker_CreatedFrom");
            this.dateTimePicker_CreatedFrom.Checked = false;
            this.dateTimePicker_CreatedFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_CreatedFrom.Name = "dateTimePicker_CreatedFrom";
            this.dateTimePicker_CreatedFrom.ShowCheckBox = true;
            this.toolTip1.SetToolTip(this.dateTimePicker_CreatedFrom, resources.GetString("dateTimePicker_CreatedFrom.ToolTip"));
            // 
            // panel_CountFiles
            // 
            resources.ApplyResources(this.panel_CountFiles, "panel_CountFiles");
            this.panel_CountFiles.Controls.Add(this.label12);
            this.panel_CountFiles.Controls.Add(this.updBlockSize);
            this.panel_CountFiles.Name = "panel_CountFiles";
            this.toolTip1.SetToolTip(this.panel_CountFiles, resources.GetString("panel_CountFiles.ToolTip"));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.label12.Name = "label12";
            this.toolTip1.SetToolTip(this.label12, resources.GetString("label12.ToolTip"));
            // 
            // updBlockSize
            // 
            resources.ApplyResources(this.updBlockSize, "updBlockSize");
            this.updBlockSize.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.updBlockSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updBlockSize.Name = "updBlockSize";
            this.toolTip1.SetToolTip(this.updBlockSize, resources.GetString("updBlockSize.ToolTip"));
            this.updBlockSize.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.label16.Name = "label16";
            this.toolTip1.SetToolTip(this.label16, resources.GetString("label16.ToolTip"));
            // 
            // cmbMonitoringMethod
            // 
            resources.ApplyResources(this.cmbMonitoringMethod, "cmbMonitoringMethod");
            this.cmbMonitoringMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMonitoringMethod.FormattingEnabled = true;
            this.cmbMonitoringMethod.Items.AddRange(new object[] {
            resources.GetString("cmbMonitoringMethod.Items"),
            resources.GetString("cmbMonitoringMethod.Items1"),
            resources.GetString("cmbMonitoringMethod.Items2")});
            this.cmbMonitoringMethod.Name = "cmbMonitoringMethod";
            this.toolTip1.SetToolTip(this.cmbMonitoringMethod, resources.GetString("cmbMonitoringMethod.ToolTip"));
            this.cmbMonitoringMethod.SelectedIndexChanged += new System.EventHandler(this.cmbMonitoringMethod_SelectedIndexChanged);
            // 
            // chkDeleteFolderStructure
            // 
            resources.ApplyResources(this.chkDeleteFolderStructure, "chkDeleteFolderStructure");
            this.chkDeleteFolderStructure.Name = "chkDeleteFolderStructure";
            this.toolTip1.SetToolTip(this.chkDeleteFolderStructure, resources.GetString("chkDeleteFolderStructure.ToolTip"));
            this.chkDeleteFolderStructure.UseVisualStyleBackColor = true;
            // 
            // button_AddParameterForArchiveFolder
            // 
            resources.ApplyResources(this.button_AddParameterForArchiveFolder, "button_AddParameterForArchiveFolder");
            this.button_AddParameterForArchiveFolder.Name = "button_AddParameterForArchiveFolder";
            this.toolTip1.SetToolTip(this.button_AddParameterForArchiveFolder, resources.GetString("button_AddParameterForArchiveFolder.ToolTip"));
            this.button_AddParameterForArchiveFolder.UseVisualStyleBackColor = true;
            this.button_AddParameterForArchiveFolder.Click += new System.EventHandler(this.button_AddParameterForArchiveFolder_Click);
            // 
            // chkKeepSubStructureForArchive
            // 
            resources.ApplyResources(this.chkKeepSubStructureForArchive, "chkKeepSubStructureForArchive");
            this.chkKeepSubStructureForArchive.Name = "chkKeepSubStructureForArchive";
            this.toolTip1.SetToolTip(this.chkKeepSubStructureForArchive, resources.GetString("chkKeepSubStructureForArchive.ToolTip"));
            this.chkKeepSubStructureForArchive.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Gray;
            this.label11.Name = "label11";
            this.toolTip1.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // btnConfig
            // 
            resources.ApplyResources(this.btnConfig, "btnConfig");
            this.btnConfig.Name = "btnConfig";
            this.toolTip1.SetToolTip(this.btnConfig, resources.GetString("btnConfig.ToolTip"));
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.toolTip1.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
            // 
            // cmbProfiles
            // 
            resources.ApplyResources(this.cmbProfiles, "cmbProfiles");
            this.cmbProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProfiles.FormattingEnabled = true;
            this.cmbProfiles.Name = "cmbProfiles";
            this.toolTip1.SetToolTip(this.cmbProfiles, resources.GetString("cmbProfiles.ToolTip"));
            // 
            // updWaitingTime
            // 
            resources.ApplyResources(this.updWaitingTime, "updWaitingTime");
            this.updWaitingTime.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.updWaitingTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updWaitingTime.Name = "updWaitingTime";
            this.toolTip1.SetToolTip(this.updWaitingTime, resources.GetString("updWaitingTime.ToolTip"));
            this.updWaitingTime.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label_Interval
            // 
            resources.ApplyResources(this.label_Interval, "label_Interval");
            this.label_Interval.Name = "label_Interval";
            this.toolTip1.SetToolTip(this.label_Interval, resources.GetString("label_Interval.ToolTip"));
            // 
            // chkParseSubfolders
            // 
            resources.ApplyResources(this.chkParseSubfolders, "chkParseSubfolders");
            this.chkParseSubfolders.Name = "chkParseSubfolders";
            this.toolTip1.SetToolTip(this.chkParseSubfolders, resources.GetString("chkParseSubfolders.ToolTip"));
            this.chkParseSubfolders.UseVisualStyleBackColor = true;
            // 
            // updMaxAttempts
            // 
            resources.ApplyResources(this.updMaxAttempts, "updMaxAttempts");
            this.updMaxAttempts.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updMaxAttempts.Name = "updMaxAttempts";
            this.toolTip1.SetToolTip(this.updMaxAttempts, resources.GetString("updMaxAttempts.ToolTip"));
            this.updMaxAttempts.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.updMaxAttempts.ValueChanged += new System.EventHandler(this.numericUpDown_MaxAttempts_ValueChanged);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            this.toolTip1.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
            // 
            // btnOpenLog
            // 
            resources.ApplyResources(this.btnOpenLog, "btnOpenLog");
            this.btnOpenLog.Name = "btnOpenLog";
            this.toolTip1.SetToolTip(this.btnOpenLog, resources.GetString("btnOpenLog.ToolTip"));
            this.btnOpenLog.UseVisualStyleBackColor = true;
            this.btnOpenLog.Click += new System.EventHandler(this.btnOpenLog_Click);
            // 
            // panel_Sorting
            // 
            resources.ApplyResources(this.panel_Sorting, "panel_Sorting");
            this.panel_Sorting.Controls.Add(this.radioButton_Ascending);
            this.panel_Sorting.Controls.Add(this.radioButton_Descending);
            this.panel_Sorting.Name = "panel_Sorting";
            this.toolTip1.SetToolTip(this.panel_Sorting, resources.GetString("panel_Sorting.ToolTip"));
            // 
            // radioButton_Ascending
            // 
            resources.ApplyResources(this.radioButton_Ascending, "radioButton_Ascending");
            this.radioButton_Ascending.Checked = true;
            this.radioButton_Ascending.Name = "radioButton_Ascending";
            this.radioButton_Ascending.TabStop = true;
            this.toolTip1.SetToolTip(this.radioButton_Ascending, resources.GetString("radioButton_Ascending.ToolTip"));
            this.radioButton_Ascending.UseVisualStyleBackColor = true;
            // 
            // radioButton_Descending
            // 
            resources.ApplyResources(this.radioButton_Descending, "radioButton_Descending");
            this.radioButton_Descending.Name = "radioButton_Descending";
            this.toolTip1.SetToolTip(this.radioButton_Descending, resources.GetString("radioButton_Descending.ToolTip"));
            this.radioButton_Descending.UseVisualStyleBackColor = true;
            // 
            // button_SetArchiveFolder
            // 
            resources.ApplyResources(this.button_SetArchiveFolder, "button_SetArchiveFolder");
            this.button_SetArchiveFolder.Name = "button_SetArchiveFolder";
            this.toolTip1.SetToolTip(this.button_SetArchiveFolder, resources.GetString("button_SetArchiveFolder.ToolTip"));
            this.button_SetArchiveFolder.UseVisualStyleBackColor = true;
            this.button_SetArchiveFolder.Click += new System.EventHandler(this.button_SetArchiveFolder_Click);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.toolTip1.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // txtArchiveFolder
            // 
            resources.ApplyResources(this.txtArchiveFolder, "txtArchiveFolder");
            this.txtArchiveFolder.Name = "txtArchiveFolder";
            this.toolTip1.SetToolTip(this.txtArchiveFolder, resources.GetString("txtArchiveFolder.ToolTip"));
            this.txtArchiveFolder.Leave += new System.EventHandler(this.txtArchiveFolder_Leave);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.toolTip1.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // txtFilter
            // 
            resources.ApplyResources(this.txtFilter, "txtFilter");
            this.txtFilter.Name = "txtFilter";
            this.toolTip1.SetToolTip(this.txtFilter, resources.GetString("txtFilter.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.toolTip1.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // cmbKindOfSort
            // 
            resources.ApplyResources(this.cmbKindOfSort, "cmbKindOfSort");
            this.cmbKindOfSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKindOfSort.FormattingEnabled = true;
            this.cmbKindOfSort.Items.AddRange(new object[] {
            resources.GetString("cmbKindOfSort.Items"),
            resources.GetString("cmbKindOfSort.Items1"),
            resources.GetString("cmbKindOfSort.Items2")});
            this.cmbKindOfSort.Name = "cmbKindOfSort";
            this.toolTip1.SetToolTip(this.cmbKindOfSort, resources.GetString("cmbKindOfSort.ToolTip"));
            this.cmbKindOfSort.SelectedIndexChanged += new System.EventHandler(this.cmbKindOfSort_SelectedIndexChanged);
            // 
            // chkUseFilter
            // 
            resources.ApplyResources(this.chkUseFilter, "chkUseFilter");
            this.chkUseFilter.Name = "chkUseFilter";
            this.toolTip1.SetToolTip(this.chkUseFilter, resources.GetString("chkUseFilter.ToolTip"));
            this.chkUseFilter.UseVisualStyleBackColor = true;
            this.chkUseFilter.CheckedChanged += new System.EventHandler(this.checkBox_UseFilter_CheckedChanged);
            // 
            // btnSetErrorsFolder
            // 
            resources.ApplyResources(this.btnSetErrorsFolder, "btnSetErrorsFolder");
            this.btnSetErrorsFolder.Name = "btnSetErrorsFolder";
            this.toolTip1.SetToolTip(this.btnSetErrorsFolder, resources.GetString("btnSetErrorsFolder.ToolTip"));
            this.btnSetErrorsFolder.UseVisualStyleBackColor = true;
            this.btnSetErrorsFolder.Click += new System.EventHandler(this.btnSetErrorsFolder_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.toolTip1.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // txtErrorsFolder
            // 
            resources.ApplyResources(this.txtErrorsFolder, "txtErrorsFolder");
            this.txtErrorsFolder.Name = "txtErrorsFolder";
            this.toolTip1.SetToolTip(this.txtErrorsFolder, resources.GetString("txtErrorsFolder.ToolTip"));
            this.txtErrorsFolder.Leave += new System.EventHandler(this.txtErrorsFolder_Leave);
            // 
            // btnSetInputFolder
            // 
            resources.ApplyResources(this.btnSetInputFolder, "btnSetInputFolder");
            this.btnSetInputFolder.Name = "btnSetInputFolder";
            this.toolTip1.SetToolTip(this.btnSetInputFolder, resources.GetString("btnSetInputFolder.ToolTip"));
            this.btnSetInputFolder.UseVisualStyleBackColor = true;
            this.btnSetInputFolder.Click += new System.EventHandler(this.btnSetInputFolder_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.toolTip1.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // txtInputFolder
            // 
            resources.ApplyResources(this.txtInputFolder, "txtInputFolder");
            this.txtInputFolder.Name = "txtInputFolder";
            this.toolTip1.SetToolTip(this.txtInputFolder, resources.GetString("txtInputFolder.ToolTip"));
            this.txtInputFolder.Leave += new System.EventHandler(this.txtInputFolder_Leave);
            // 
            // txtJobName
            // 
            resources.ApplyResources(this.txtJobName, "txtJobName");
            this.txtJobName.Name = "txtJobName";
            this.toolTip1.SetToolTip(this.txtJobName, resources.GetString("txtJobName.ToolTip"));
            this.txtJobName.TextChanged += new System.EventHandler(this.txtJobName_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.toolTip1.SetToolTip(this.btnOK, resources.GetString("btnOK.ToolTip"));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.toolTip1.SetToolTip(this.button2, resources.GetString("button2.ToolTip"));
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // JobSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button2);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.panel_JobProperties);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JobSettingsForm";
            this.ShowIcon = false;
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.JobSettingsForm_Load);
            this.panel_JobProperties.ResumeLayout(false);
            this.panel_JobProperties.PerformLayout();
            this.panelDelayProc.ResumeLayout(false);
            this.panelDelayProc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updDelaySeconds)).EndInit();
            this.panel_CertainTime.ResumeLayout(false);
            this.panel_CertainTime.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updMin)).EndInit();
            this.panel_FromTo.ResumeLayout(false);
            this.panel_FromTo.PerformLayout();
            this.panel_CountFiles.ResumeLayout(false);
            this.panel_CountFiles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updBlockSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updWaitingTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updMaxAttempts)).EndInit();
            this.panel_Sorting.ResumeLayout(false);
            this.panel_Sorting.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
