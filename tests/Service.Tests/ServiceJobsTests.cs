/*
 * Runs the whole service against a local print server and checks its jobs end to end. The jobs
 * covered are timetable scans, file name templates, scan dates, folder events, blocks, server loss
 * and the registry proxy. Each test builds temporary folders, writes a jobs settings file pointing
 * at the server URL, starts the service and polls with Wait.Until. It polls either for files in
 * the server's output folder or for job attributes in the settings file. Ending the service writes
 * NextScan, PreviousScan and Counter back to that file, so several checks come after End.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using PDFPrintCSFM;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// The service's jobs, driven through OnStart and OnStop against the stand-in print server.
    /// </summary>
    public class ServiceJobsTests
    {
        [Fact]
        public void TimetablePrintsArchivesLogsRemovesEmptiedFoldersAndStopResetsTheScan()
        {
            using (var server = new Server())
            {
                Dir input = new Dir(), errors = new Dir(), archive = new Dir(), log = new Dir();
                input.Pdf("a.pdf", 2);
                input.Pdf("sub/b.pdf");
                // The archive path uses %JOB_NAME%_%PROFILE%, which the later check shows expands
                // to Job1_Default. With KeepSubfolderStructureForArchive set, b.pdf keeps its sub
                // folder inside the archive.
                using (var file = new SettingsFile(Jobs.Xml("PathToInputFolder=" + input.Path, "PathToErrorsFolder=" + errors.Path, "ParseSubfolders=True",
                    "DeleteFolderStructure=True", "UseArchiveFolder=True", "PathToArchiveFolder=" + archive.Path + "/%JOB_NAME%_%PROFILE%",
                    "KeepSubfolderStructureForArchive=True"), server.Url, $"IsUsingLog=\"true\" LogType=\"0\" LogFolder=\"{log.Path}\" LogName=\"log\""))
                using (var service = new Service())
                {
                    service.Start();
                    // Printing b.pdf from sub and then removing the emptied sub folder shows
                    // ParseSubfolders and DeleteFolderStructure at work.
                    Assert.True(Wait.Until(() => File.Exists(server.Output["a.pdf"]) && File.Exists(server.Output["b.pdf"]) && !Directory.Exists(input["sub"]), 40));
                    Assert.True(File.Exists(archive["Job1_Default/sub/b.pdf"]));
                    Assert.Empty(Directory.GetFileSystemEntries(input.Path));
                    Assert.True(Wait.Until(() => file.JobAttribute("PreviousScan") != "", 10));
                    DateTime previous = Convert.ToDateTime(file.JobAttribute("PreviousScan"));
                    // NextScan must be PreviousScan plus one minute in dd.MM.yyyy HH:mm form, so
                    // this default job scans every minute.
                    Assert.Equal(previous.AddMinutes(1).ToString("dd.MM.yyyy HH:mm"), file.JobAttribute("NextScan"));
                    // The log goes to log.txt in LogFolder because LogName is "log". The line for
                    // a.pdf must carry the ;EVENT; marker and the text "File printed".
                    Assert.True(Wait.Until(() => File.ReadAllLines(log["log.txt"]).Any(l => l.Contains(";EVENT;") && l.Contains("File printed") && l.Contains("a.pdf")), 10));

                    // End resets NextScan to Missing, clears PreviousScan and stores ProcessId._ID
                    // as LastJobID in the service's registry key.
                    service.End();
                    Assert.Equal("Missing", file.JobAttribute("NextScan"));
                    Assert.Equal("", file.JobAttribute("PreviousScan"));
                    Assert.Equal(ProcessId._ID, Registry.CurrentUser.OpenSubKey(@"Software\GalviVel\PDFPrint-CS-FM").GetValue("LastJobID"));
                }
            }
        }

        [Fact]
        public void ATimetablePassPrintsEveryFileWhenItHasMoreFilesThanWorkerThreads()
        {
            using (var server = new Server())
            {
                var input = new Dir();
                // Twelve files are more than the worker threads, so several workers call the
                // server at once.
                for (int i = 0; i < 12; i++) input.Pdf("many" + i + ".pdf");
                using (new SettingsFile(Jobs.Xml("PathToInputFolder=" + input.Path), server.Url))
                using (var service = new Service())
                {
                    service.Start();
                    // Files get lost only when the workers' first calls meet; an unopened client is that race's cause.
                    Assert.Equal(System.ServiceModel.CommunicationState.Opened, JobsDispatcher.Client.State);
                    // Both counts are needed: all twelve printed and none left in the input. The
                    // failure message lists any leftovers.
                    Assert.True(Wait.Until(() => Directory.GetFiles(server.Output.Path).Length == 12 && Directory.GetFiles(input.Path).Length == 0, 40),
                        "printed: " + Directory.GetFiles(server.Output.Path).Length + "; left: " + string.Join(",", Directory.GetFiles(input.Path)));
                }
            }
        }

        [Fact]
        public void TheFileNameTemplateNumbersEachUploadFromTheJobsCounterAndStopSavesTheNextCount()
        {
            using (var server = new Server())
            {
                var input = new Dir();
                input.Pdf("a.pdf");
                input.Pdf("b.pdf");
                // With Counter 7, the template gives Job1_7.pdf for the first upload and
                // Job1_8.pdf for the second, with the extension taken from the original file.
                using (var file = new SettingsFile(Jobs.Xml("PathToInputFolder=" + input.Path, "UseTemplateForTheFileName=True",
                    "TemplateForTheFileName=%JOB_NAME%_%COUNTER%.%ORIGEXT%", "Counter=7"), server.Url))
                using (var service = new Service())
                {
                    service.Start();
                    Assert.True(Wait.Until(() => Directory.GetFiles(input.Path).Length == 0, 30));
                    Assert.Equal(new[] { "Job1_7.pdf", "Job1_8.pdf" }, Directory.GetFiles(server.Output.Path).Select(Path.GetFileName).OrderBy(n => n));
                    service.End();
                    // After two uploads the counter stands at 9, and End writes that value back to
                    // the job.
                    Assert.Equal("9", file.JobAttribute("Counter"));
                }
            }
        }

        [Fact]
        public void ScanDateScansOnceDailyOrWeeklyAndWritesTheNextScan()
        {
            while (DateTime.Now.Second > 40) Thread.Sleep(1000);
            DateTime now = DateTime.Now, later = now.AddHours(1);
            string Date(DateTime d) => d.ToString("M/d/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
            using (var server = new Server())
            {
                string input = new Dir().Path;
                // All four jobs share one input folder. Job 1 is due now and runs once, job 2 is
                // daily, job 3 is weekly, and job 4 is due an hour later.
                string jobs = Jobs.Xml("ID=1", "PathToInputFolder=" + input, "ScanInterval=False", "ScanDate=" + Date(now)) +
                    Jobs.Xml("ID=2", "PathToInputFolder=" + input, "ScanInterval=False", "ScanDate=" + Date(now), "IsDaily=True") +
                    Jobs.Xml("ID=3", "PathToInputFolder=" + input, "ScanInterval=False", "ScanDate=" + Date(now), "IsWeekly=True") +
                    Jobs.Xml("ID=4", "PathToInputFolder=" + input, "ScanInterval=False", "ScanDate=" + Date(later));
                using (var file = new SettingsFile(jobs, server.Url))
                using (var service = new Service())
                {
                    service.Start();
                    // Job 4's NextScan being filled is taken as the point where the jobs have
                    // written their next scans.
                    Assert.True(Wait.Until(() => file.JobAttribute("NextScan", 3) != "", 15));
                    // A one-time scan that has run gets "Never". Daily and weekly jobs add one or
                    // seven days to the scan date, and the job not yet due keeps its date, all at
                    // minute precision.
                    Assert.Equal("Never", file.JobAttribute("NextScan", 0));
                    Assert.Equal(now.AddDays(1).ToString("dd.MM.yyyy HH:mm"), file.JobAttribute("NextScan", 1));
                    Assert.Equal(now.AddDays(7).ToString("dd.MM.yyyy HH:mm"), file.JobAttribute("NextScan", 2));
                    Assert.Equal(later.ToString("dd.MM.yyyy HH:mm"), file.JobAttribute("NextScan", 3));
                }
            }
        }

        [Fact]
        public void EventsPrintNewFilesAndPrintListsAtOnceOrAfterTheDelay()
        {
            using (var server = new Server())
            {
                Dir now = new Dir(), delayed = new Dir(), elsewhere = new Dir(), staging = new Dir();
                string listed = elsewhere.Pdf("listed.pdf");
                // MonitoringMethod 1 makes the jobs react to folder events, and the second job
                // waits DelaySeconds 2 before printing.
                string jobs = Jobs.Xml("ID=1", "JobName=Now", "MonitoringMethod=1", "PathToInputFolder=" + now.Path) +
                    Jobs.Xml("ID=2", "JobName=Delayed", "MonitoringMethod=1", "DelaySeconds=2", "PathToInputFolder=" + delayed.Path);
                using (new SettingsFile(jobs, server.Url))
                using (var service = new Service())
                {
                    service.Start();
                    Thread.Sleep(2000);
                    // Files are created in a staging folder and moved in, so each one appears
                    // complete in the watched folder.
                    File.Move(staging.Pdf("first.pdf"), now["first.pdf"]);
                    // The .pfl print list names a file in another folder followed by ";2". That
                    // file is printed, and it and the list are removed afterwards.
                    File.Move(staging.Write("list.pfl", listed + ";2\n"), now["list.pfl"]);
                    File.Move(staging.Pdf("late.pdf"), delayed["late.pdf"]);
                    Assert.True(Wait.Until(() => File.Exists(server.Output["first.pdf"]) && File.Exists(server.Output["listed.pdf"]), 20));
                    Assert.True(Wait.Until(() => !File.Exists(now["list.pfl"]) && !File.Exists(listed), 10));
                    // A new print list under the name of one already done is read as well.
                    File.Move(staging.Write("list.pfl", elsewhere.Pdf("again.pdf") + "\n"), now["list.pfl"]);
                    Assert.True(Wait.Until(() => File.Exists(server.Output["again.pdf"]), 20));
                    Assert.True(Wait.Until(() => File.Exists(server.Output["late.pdf"]), 20));
                }
            }
        }

        [Fact]
        public void BlocksPrintEveryFileOfTheFolder()
        {
            using (var server = new Server())
            {
                var input = new Dir();
                for (int i = 0; i < 3; i++) input.Pdf("block" + i + ".pdf");
                // MonitoringMethod 2 is block mode with two files per block, so three files need
                // more than one pass.
                using (new SettingsFile(Jobs.Xml("MonitoringMethod=2", "BlockSize=2", "PathToInputFolder=" + input.Path), server.Url))
                using (var service = new Service())
                {
                    service.Start();
                    Assert.True(Wait.Until(() => Enumerable.Range(0, 3).All(i => File.Exists(server.Output["block" + i + ".pdf"])), 30),
                        "printed: " + string.Join(",", Directory.GetFiles(server.Output.Path)) + "; left: " + string.Join(",", Directory.GetFiles(input.Path)));
                }
            }
        }

        [Fact]
        public void TheServiceStopsItselfWhenThePrintServerStopsAnswering()
        {
            // The server is not wrapped in using because the test disposes of it midway.
            var server = new Server();
            using (var file = new SettingsFile(Jobs.Xml("PathToInputFolder=" + new Dir().Path), server.Url))
            {
                new Service().Start();
                // A filled NextScan shows the first scan ran while the server was still answering.
                Assert.True(Wait.Until(() => file.JobAttribute("NextScan") != "", 15));
                server.Dispose();
                // Once the server is gone the service stops itself, and its stop resets NextScan
                // to Missing and clears PreviousScan.
                Assert.True(Wait.Until(() => file.JobAttribute("NextScan") == "Missing" && file.JobAttribute("PreviousScan") == "", 20));
            }
        }

        [Fact]
        public void AProxyInTheRegistryIsAppliedToTheClient()
        {
            // InitClient reads the proxy values from this key. The finally block deletes them and
            // clears the static client, so later tests build a client without them.
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\GalviVel\PDFPrint-CS-FM"))
            {
                key.SetValue("ProxyEnabled", "true");
                key.SetValue("ProxyAddress", "http://localhost:3128/");
                key.SetValue("ProxyByPass", "true");
                try
                {
                    JobsDispatcher.Client = null;
                    new JobsDispatcher { ServiceUrl = "http://localhost:1/PDFPrintServiceCSSOAP" }.InitClient();
                    var binding = (System.ServiceModel.BasicHttpBinding)JobsDispatcher.Client.Endpoint.Binding;
                    // An enabled proxy turns off the default proxy and sets the address and local
                    // bypass on the binding. It also becomes WebRequest.DefaultWebProxy for the
                    // whole process.
                    Assert.False(binding.UseDefaultWebProxy);
                    Assert.Equal(new Uri("http://localhost:3128/"), binding.ProxyAddress);
                    Assert.True(binding.BypassProxyOnLocal);
                    Assert.Equal(new Uri("http://localhost:3128/"), ((System.Net.WebProxy)System.Net.WebRequest.DefaultWebProxy).Address);
                }
                finally
                {
                    key.DeleteValue("ProxyEnabled");
                    key.DeleteValue("ProxyAddress");
                    key.DeleteValue("ProxyByPass");
                    JobsDispatcher.Client = null;
                }
            }
        }
    }
}
