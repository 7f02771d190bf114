/*
 * Drives the configurator's main window and job dialog on a UI thread through Ui.Run, each test
 * over a settings file written for it and, where profiles are needed, a local print server, then
 * reads the saved XML back to check what the forms wrote. The assembly attribute turns off
 * parallel runs because every test shares one settings file on disk and static members such as
 * MainForm.Profiles and MainForm.Client. Ui.When registers a handler before the click that opens a
 * modal form, since that click only returns once the handler has closed it. ClassXml is also run
 * on its own for its backup, fallback and result codes.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PDFPrintCSFM;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Configurator.Tests
{
    public class ConfiguratorTests
    {
        /// <summary>
        /// Creates a unique empty folder under the temp path; the "N" format gives 32 hex digits
        /// with no hyphens, so each call gets its own name.
        /// </summary>
        static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ct" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Shows the form rather than only constructing it, so it gets a window handle and its Load
        /// event runs, as when a user opens it.
        /// </summary>
        static MainForm Open()
        {
            var main = new MainForm();
            main.Show();
            return main;
        }

        [Fact]
        public void StartListsTheJobsOfTheSharedFile()
        {
            using (new SettingsFile(SettingsFile.Job("1", "First", "/tmp/a") + SettingsFile.Job("2", "Second", "/tmp/b"), "MaxThreads=\"1\""))
            {
                Ui.Run(() =>
                {
                    var main = Open();
                    var grid = Ui.Find<DataGridView>(main, "gridJobs");
                    // Column 1 holds the job name, listed in file order; column 0 is the scan
                    // check box that the delete test toggles.
                    Assert.Equal(new[] { "First", "Second" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()));
                    main.Close();
                });
            }
        }

        [Fact]
        public void SettingsAreSavedWithThePasswordEncryptedAndTheOtherKeysKept()
        {
            // EndPosition and InvalidLicBehav have no control on the form; the test checks that
            // they survive a save unchanged.
            using (var file = new SettingsFile("", "EndPosition=\"5\" InvalidLicBehav=\"keep\" MaxThreads=\"1\""))
            {
                Ui.Run(() =>
                {
                    var main = Open();
                    Ui.Find<TextBox>(main, "txtServiceUrl").Text = "http://localhost:8711/PDFPrintServiceCSSOAP";
                    Ui.Find<TextBox>(main, "txtUserName").Text = "admin";
                    Ui.Find<TextBox>(main, "txtPassword").Text = "secret";
                    Ui.Find<NumericUpDown>(main, "updMaxThreads").Value = 3;
                    Ui.Find<CheckBox>(main, "chkIsUsingLog").Checked = true;
                    Ui.Find<TextBox>(main, "txtLogType").Text = "1";
                    Ui.Find<TextBox>(main, "txtLogFolder").Text = "/tmp/log";
                    Ui.Find<TextBox>(main, "txtLogName").Text = "print";
                    Ui.Find<TextBox>(main, "txtLang").Text = "de-DE";
                    Ui.Find<Button>(main, "btnSaveSettings").PerformClick();
                    main.Close();
                });
                var settings = file.Elements("settings").Single();
                Assert.Equal("http://localhost:8711/PDFPrintServiceCSSOAP", settings.GetAttribute("ServiceUrl"));
                Assert.Equal("admin", settings.GetAttribute("UserName"));
                // The password is stored encrypted: the stored value differs from the plain text
                // but decrypts back to it with the passphrase.
                Assert.NotEqual("secret", settings.GetAttribute("Password"));
                Assert.Equal("secret", StringCipher.Decrypt(settings.GetAttribute("Password"), "PLACEHOLDER_PASSPHRASE"));
                // A checked box is written as lowercase "true" here, while job attributes use
                // "True" (see the add test); the NumericUpDown value 3 is written as "3".
                Assert.Equal(new[] { "3", "true", "1", "/tmp/log", "print", "de-DE", "5", "keep" },
                    new[] { "MaxThreads", "IsUsingLog", "LogType", "LogFolder", "LogName", "Lang", "EndPosition", "InvalidLicBehav" }.Select(settings.GetAttribute));
            }
        }

        [Fact]
        public void ProfilesComeFromThePrintServerAndAreEmptyWhenItDoesNotAnswer()
        {
            // The server is created outside the using blocks because the test disposes it midway
            // to take the server away.
            var server = new Server();
            using (new SettingsFile("", $"ServiceUrl=\"{server.Url}\" UserName=\"\" Password=\"\""))
            {
                Ui.Run(() =>
                {
                    var main = Open();
                    // RefreshProfiles is static and fills the static Profiles list and Client; the
                    // expected names are the profiles the server offers.
                    MainForm.RefreshProfiles();
                    Assert.Equal(new[] { "Default", "Duplex" }, MainForm.Profiles);
                    Assert.NotNull(MainForm.Client);
                    server.Dispose();
                    // With the server gone the call does not throw; it leaves Profiles empty.
                    MainForm.RefreshProfiles();
                    Assert.Empty(MainForm.Profiles);
                    main.Close();
                });
            }
        }

        [Fact]
        public void AddChecksTheDialogThenSavesTheNewJob()
        {
            string input = NewFolder(), errors = NewFolder(), archive = NewFolder();
            using (var server = new Server())
            using (var file = new SettingsFile(SettingsFile.Job("4", "Old", "/tmp/old"), $"ServiceUrl=\"{server.Url}\" MaxThreads=\"1\""))
            {
                Ui.Run(() =>
                {
                    var main = Open();
                    // Set by the message-box handler so the test can prove the first OK was
                    // refused.
                    bool refused = false;
                    // Registered before btnAdd is clicked, because the dialog is modal and that
                    // click only returns after this handler closes it.
                    Ui.When<JobSettingsForm>(_ => true, dialog =>
                    {
                        Assert.Equal(new object[] { "Default", "Duplex" }, Ui.Find<ComboBox>(dialog, "cmbProfiles").Items.Cast<object>());
                        Ui.Find<ComboBox>(dialog, "cmbProfiles").SelectedItem = "Duplex";
                        var ok = Ui.Find<Button>(dialog, "btnOK");
                        // A name already used by a job disables OK; a new one enables it.
                        Ui.Find<TextBox>(dialog, "txtJobName").Text = "Old";
                        Assert.False(ok.Enabled);
                        Ui.Find<TextBox>(dialog, "txtJobName").Text = "New";
                        Assert.True(ok.Enabled);
                        Ui.Find<ComboBox>(dialog, "cmbMonitoringMethod").SelectedIndex = 0;
                        // An input folder that doesn't exist, so the first OK is refused.
                        Ui.Find<TextBox>(dialog, "txtInputFolder").Text = Path.Combine(input, "missing");
                        Ui.Find<TextBox>(dialog, "txtErrorsFolder").Text = errors;
                        Ui.Find<CheckBox>(dialog, "chkCopyToArchive").Checked = true;
                        var archiveBox = Ui.Find<TextBox>(dialog, "txtArchiveFolder");
                        archiveBox.Text = archive + "/";
                        // The template item goes in at the caret, so moving the caret to the end
                        // appends %JOB_NAME% after the slash.
                        archiveBox.SelectionStart = archiveBox.Text.Length;
                        // A click on the template menu's item, as the menu reports it.
                        var menu = (ContextMenuStrip)typeof(JobSettingsForm).GetField("TemplateMenuArchiveFolder", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                        // OnItemClicked is protected on ToolStrip, so it is invoked through
                        // reflection with the %JOB_NAME% item; the menu itself is never opened.
                        typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu,
                            new object[] { new ToolStripItemClickedEventArgs(menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "%JOB_NAME%")) });
                        Assert.Equal(archive + "/%JOB_NAME%", archiveBox.Text);

                        // Matches the message box by the application title, leaving out the main
                        // window that carries the same title, and closes it after noting the
                        // refusal.
                        Ui.When<Form>(box => box.Text == "PDFPrint-CS-FM" && !(box is MainForm), box => { refused = true; box.Close(); });
                        ok.PerformClick();
                        Assert.True(refused);
                        // The dialog stays open after a refusal, so the folder can be corrected
                        // and OK pressed again.
                        Assert.True(dialog.Visible);
                        Ui.Find<TextBox>(dialog, "txtInputFolder").Text = input;
                        ok.PerformClick();
                    });
                    Ui.Find<Button>(main, "btnAdd").PerformClick();
                    main.Close();
                });
                var job = file.Elements("job").Single(j => j.GetAttribute("JobName") == "New");
                // ID 5 is one above the existing job's 4; the archive path keeps the template text
                // as typed, and MonitoringMethod 0 is the index chosen in the dialog.
                Assert.Equal(new[] { "5", "True", input, errors, archive + "/%JOB_NAME%", "True", "Duplex", "0" },
                    new[] { "ID", "CheckForScan", "PathToInputFolder", "PathToErrorsFolder", "PathToArchiveFolder", "UseArchiveFolder", "Profile", "MonitoringMethod" }.Select(job.GetAttribute));
                // Saving also creates the archive folder with the template filled in, so
                // %JOB_NAME% becomes New.
                Assert.True(Directory.Exists(Path.Combine(archive, "New")));
                Assert.True(File.Exists(Path.Combine(SettingsFile.Folder, "PDFPrint-CS-FM_back.xml")));
            }
        }

        [Fact]
        public void EditOpensTheDialogFilledAndSavesTheChange()
        {
            string input = NewFolder();
            // The job stores its scan date with a 12-hour clock and PM, and has UseFilter off.
            using (var server = new Server())
            using (var file = new SettingsFile(SettingsFile.Job("1", "Old", input, "UseFilter=\"False\" ScanDate=\"12/1/2026 02:30:00 PM\""), $"ServiceUrl=\"{server.Url}\" MaxThreads=\"1\""))
            {
                Ui.Run(() =>
                {
                    // A culture that puts the day first and has no AM/PM reads the stored scan date all the same.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    var main = Open();
                    Ui.When<JobSettingsForm>(_ => true, dialog =>
                    {
                        // 02:30 PM reads as 14:30 even under the day-first culture set above.
                        Assert.Equal(new DateTime(2026, 12, 1, 14, 30, 0), Ui.Find<DateTimePicker>(dialog, "dateTimePicker_DateTimeForStart").Value);
                        Assert.Equal("Old", Ui.Find<TextBox>(dialog, "txtJobName").Text);
                        Assert.Equal(input, Ui.Find<TextBox>(dialog, "txtInputFolder").Text);
                        Assert.Equal("Default", Ui.Find<ComboBox>(dialog, "cmbProfiles").Text);
                        Ui.Find<CheckBox>(dialog, "chkUseFilter").Checked = true;
                        Ui.Find<TextBox>(dialog, "txtFilter").Text = "inv*";
                        // Edit opens the dialog for the only job; OK writes the change into that
                        // same job.
                        Ui.Find<Button>(dialog, "btnOK").PerformClick();
                    });
                    Ui.Find<Button>(main, "btnEdit").PerformClick();
                    main.Close();
                });
                var job = file.Elements("job").Single();
                // The scan date is written back in its stored form, not in the thread's culture.
                Assert.Equal(new[] { "Old", "True", "inv*", "12/1/2026 02:30:00 PM" }, new[] { "JobName", "UseFilter", "Filter", "ScanDate" }.Select(job.GetAttribute));
            }
        }

        [Fact]
        public void DeleteRemovesTheSelectedJobAndTheScanBoxSwitchesScanning()
        {
            using (var file = new SettingsFile(SettingsFile.Job("1", "Keep", "/tmp/a") + SettingsFile.Job("2", "Drop", "/tmp/b"), "MaxThreads=\"1\""))
            {
                Ui.Run(() =>
                {
                    var main = Open();
                    var grid = Ui.Find<DataGridView>(main, "gridJobs");
                    // Row 1 is "Drop"; making it current is what btnDelete acts on.
                    grid.CurrentCell = grid.Rows[1].Cells[1];
                    Ui.Find<Button>(main, "btnDelete").PerformClick();
                    // Clearing the check box in column 0 is written to the file at once as
                    // CheckForScan False, with no save button pressed.
                    grid.Rows[0].Cells[0].Value = false;
                    main.Close();
                });
                var job = file.Elements("job").Single();
                Assert.Equal(new[] { "Keep", "False" }, new[] { "JobName", "CheckForScan" }.Select(job.GetAttribute));
            }
        }

        [Fact]
        public void SavingKeepsABackupThatReadingFallsBackToAndRestoresFrom()
        {
            using (var file = new SettingsFile(SettingsFile.Job("1", "First", "/tmp/a"), "MaxThreads=\"1\""))
            {
                string back = Path.Combine(SettingsFile.Folder, "PDFPrint-CS-FM_back.xml");
                Ui.Run(() =>
                {
                    // Clone copies the private jobs table's columns but no rows, giving ClassXml
                    // an empty table of the right shape.
                    var jobs = ((DataTable)typeof(MainForm).GetField("jobs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new MainForm())).Clone();
                    var cxml = new ClassXml { DtJobs = jobs };
                    cxml.ReadXml();
                    jobs.Rows[0]["JobName"] = "Second";
                    // Writing keeps the previous content as the backup, so the backup still holds
                    // First while the file holds Second, and no temporary file is left.
                    cxml.WriteXml();
                    Assert.Contains("Second", File.ReadAllText(file.FilePath));
                    Assert.Contains("First", File.ReadAllText(back));
                    Assert.False(File.Exists(Path.Combine(SettingsFile.Folder, "PDFPrint-CS-FM_tmp.xml")));

                    // A truncated main file makes ReadXml fall back to the backup, which holds
                    // First.
                    File.WriteAllText(file.FilePath, "<JOBS><job");
                    cxml.ReadXml();
                    Assert.Equal("First", jobs.Rows[0]["JobName"]);

                    // With the main file gone, reading takes the backup and also writes the main
                    // file back; the rows are cleared first so row 0 comes from that read.
                    File.Delete(file.FilePath);
                    jobs.Rows.Clear();
                    cxml.ReadXml();
                    Assert.Equal("First", jobs.Rows[0]["JobName"]);
                    Assert.True(File.Exists(file.FilePath));
                });
            }
        }

        [Fact]
        public void AGivenPathIsWrittenThereAndAFailedSaveOrFolderSetsTheError()
        {
            // A path in a fresh folder; ClassXml runs here without the form and without the shared
            // settings file.
            string path = Path.Combine(NewFolder(), "jobs.xml");
            var jobs = new DataTable();
            jobs.Columns.Add("JobName");
            jobs.Rows.Add("Given");
            var cxml = new ClassXml { DtJobs = jobs };
            cxml.WriteXml(path);
            Assert.Contains("Given", File.ReadAllText(path));
            Assert.Equal(ClassXml.EnumResultCode.Success, cxml.ResultCode);

            // A folder named jobs_tmp.xml beside the target blocks the temporary file the save
            // writes, so the save reports Error instead of throwing.
            Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(path), "jobs_tmp.xml"));
            cxml.WriteXml(path);
            Assert.Equal(ClassXml.EnumResultCode.Error, cxml.ResultCode);

            // The read path passes through a file as if it were a folder, so the read fails and
            // reports Error.
            cxml.ReadXml(Path.Combine(path, "sub", "jobs.xml"));
            Assert.Equal(ClassXml.EnumResultCode.Error, cxml.ResultCode);
        }
    }
}
