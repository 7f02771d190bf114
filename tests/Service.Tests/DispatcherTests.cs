/*
 * Checks JobsDispatcher in two ways: collection tests fill its queue from one job row and drain it
 * with GetNextJob without starting any worker, while processing tests start it against a local
 * print server and read its log file. Job rows come from Jobs.Table, whose defaults each test
 * overrides with "Name=Value" pairs, and files come from fresh Dir folders. Processing waits poll
 * with Wait.Until, and the dispatcher is stopped before the checks so its workers end even when a
 * check fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using PDFPrintCSFM;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// What JobsDispatcher collects from a job row, in the order it hands the files out.
    /// </summary>
    public class CollectingTests
    {
        /// <summary>
        /// CreateJobs queues the files found for the row; GetNextJob returns them one by one and
        /// null once the queue is empty, so the list keeps the hand-out order.
        /// </summary>
        static List<Job> Collected(DataTable table)
        {
            var dispatcher = new JobsDispatcher();
            dispatcher.CreateJobs(table);
            var jobs = new List<Job>();
            for (Job job; (job = dispatcher.GetNextJob()) != null;) jobs.Add(job);
            return jobs;
        }

        /// <summary>
        /// File names only, so the results don't depend on the temp folder's path.
        /// </summary>
        static string[] Names(DataTable table) { return Collected(table).Select(j => Path.GetFileName(j.FilePath)).ToArray(); }

        [Fact]
        public void TheFilterMaskSubfoldersAndPrintListLinesChooseTheFiles()
        {
            Dir input = new Dir(), elsewhere = new Dir();
            input.Pdf("inv1.pdf");
            input.Pdf("other.pdf");
            input.Pdf("sub/inv2.pdf");
            elsewhere.Pdf("x.pdf");
            elsewhere.Pdf("folder/inv_y.pdf");
            elsewhere.Pdf("folder/z.pdf");
            // The print list names one file with extra fields, then a blank line that adds no job,
            // then a whole folder.
            input.Write("list.pfl", elsewhere["x.pdf"] + ";3;copies\n\n" + elsewhere["folder"] + "\n");
            // The mask picks inv1.pdf and, from the listed folder, inv_y.pdf; x.pdf comes in
            // because the list names it outright. The names are sorted because only the set is
            // checked.
            Assert.Equal(new[] { "inv1.pdf", "inv_y.pdf", "x.pdf" },
                Names(Jobs.Table("PathToInputFolder=" + input.Path, "Filter=inv*")).OrderBy(n => n, StringComparer.Ordinal));
            // With ParseSubfolders, sub/inv2.pdf joins; other.pdf and z.pdf stay out by the mask.
            Assert.Equal(new[] { "inv1.pdf", "inv2.pdf", "inv_y.pdf", "x.pdf" },
                Names(Jobs.Table("PathToInputFolder=" + input.Path, "Filter=inv*", "ParseSubfolders=True")).OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void FilesAreSortedByDateOrNameUpOrDown()
        {
            var input = new Dir();
            // Ages: a 1, b 3, c 2 minutes. KindOfSort 1 descending gives c, b, a by name;
            // KindOfSort 0 ascending gives b, c, a, oldest first.
            File.SetLastWriteTime(input.Pdf("a.pdf"), DateTime.Now.AddMinutes(-1));
            File.SetLastWriteTime(input.Pdf("b.pdf"), DateTime.Now.AddMinutes(-3));
            File.SetLastWriteTime(input.Pdf("c.pdf"), DateTime.Now.AddMinutes(-2));
            Assert.Equal(new[] { "c.pdf", "b.pdf", "a.pdf" }, Names(Jobs.Table("PathToInputFolder=" + input.Path, "KindOfSort=1", "Ascending=False")));
            Assert.Equal(new[] { "b.pdf", "c.pdf", "a.pdf" }, Names(Jobs.Table("PathToInputFolder=" + input.Path, "KindOfSort=0", "Ascending=True")));
        }

        [Fact]
        public void CreatedAndModifiedBoundsLeaveOutFilesOutsideThem()
        {
            var input = new Dir();
            File.SetLastWriteTime(input.Pdf("old.pdf"), DateTime.Now.AddDays(-2));
            input.Pdf("new.pdf");
            string yesterday = DateTime.Now.AddDays(-1).ToString(), later = DateTime.Now.AddHours(1).ToString();
            // old.pdf, two days old, is before a ModifiedTo of yesterday; new.pdf, just written,
            // is after a ModifiedFrom of yesterday; nothing was created after an hour from now.
            Assert.Equal(new[] { "old.pdf" }, Names(Jobs.Table("PathToInputFolder=" + input.Path, "SelectModifiedTo=True", "ModifiedTo=" + yesterday)));
            Assert.Equal(new[] { "new.pdf" }, Names(Jobs.Table("PathToInputFolder=" + input.Path, "SelectModifiedFrom=True", "ModifiedFrom=" + yesterday)));
            Assert.Empty(Names(Jobs.Table("PathToInputFolder=" + input.Path, "SelectCreatedFrom=True", "CreatedFrom=" + later)));
        }

        [Fact]
        public void WithTriggersOnlyFoldersHoldingATriggerFileAreCollected()
        {
            var input = new Dir();
            input.Pdf("top.pdf");
            input.Pdf("ready/a.pdf");
            string trigger = input.Write("ready/go.rd", "");
            input.Pdf("waiting/b.pdf");
            // top.pdf and waiting/b.pdf sit in folders with no .rd file and are skipped.
            var jobs = Collected(Jobs.Table("PathToInputFolder=" + input.Path, "UseTrigger=True", "ParseSubfolders=True"));
            Assert.Equal(new[] { "a.pdf" }, jobs.Select(j => Path.GetFileName(j.FilePath)));
            // Each job carries the trigger file of its folder.
            Assert.Equal(trigger, jobs[0].PathTriggerFile);
        }
    }

    /// <summary>
    /// Jobs processed by the dispatcher's workers against the stand-in print server.
    /// </summary>
    public class ProcessingTests
    {
        static string[] Run(Server server, DataTable table, int logType, Func<string[], bool> done)
        {
            var log = new Dir();
            // The log file doesn't exist until its first line is written, hence the empty
            // fallback.
            Func<string[]> lines = () => File.Exists(log["log.txt"]) ? File.ReadAllLines(log["log.txt"]) : new string[0];
            // Client is static and shared, so it is cleared for this run to build one for this
            // server's URL.
            JobsDispatcher.Client = null;
            var dispatcher = new JobsDispatcher { ServiceUrl = server.Url, IsUsingLog = true, LogType = logType, LogPath = log["log.txt"], ProcessingTimeout = 10 };
            dispatcher.Start();
            dispatcher.CreateJobs(table);
            // Polls the log for up to 30 seconds; Stop runs before the assert so a timed-out run
            // still ends its workers.
            bool finished = Wait.Until(() => done(lines()), 30);
            dispatcher.Stop();
            Assert.True(finished);
            return lines();
        }

        [Fact]
        public void ReadOnlyAndUnprintableFilesMoveToTheErrorsFolderWithAnErrFile()
        {
            using (var server = new Server())
            {
                Dir input = new Dir(), errors = new Dir();
                // One file is read-only and the other is not a PDF, covering both ways into the
                // errors folder.
                File.SetAttributes(input.Pdf("locked.pdf"), FileAttributes.ReadOnly);
                input.Write("text.pdf", "not a PDF");
                // With log type 1 the log holds only ERROR lines, as the last check shows.
                var log = Run(server, Jobs.Table("PathToInputFolder=" + input.Path, "PathToErrorsFolder=" + errors.Path), 1,
                    _ => File.Exists(errors["locked.err"]) && File.Exists(errors["text.err"]));
                Assert.Empty(Directory.GetFiles(input.Path));
                Assert.True(File.Exists(errors["locked.pdf"]) && File.Exists(errors["text.pdf"]));
                Assert.Contains("The file is read-only;Moved to the errors folder", File.ReadAllText(errors["locked.err"]));
                Assert.Contains("Error while printing;Moved to the errors folder", File.ReadAllText(errors["text.err"]));
                Assert.False(File.Exists(server.Output["text.pdf"]));
                Assert.NotEmpty(log);
                Assert.All(log, line => Assert.Contains(";ERROR;", line));
            }
        }

        [Fact]
        public void AMissingFileIsTriedMaxAttemptsTimesThenLoggedAndItsPrintListKept()
        {
            using (var server = new Server())
            {
                Dir input = new Dir(), elsewhere = new Dir();
                string list = input.Write("list.pfl", elsewhere["gone.pdf"] + "\n");
                DateTime start = DateTime.Now;
                // Two attempts with a 2-second wait between them, so at least 2 seconds pass, and
                // the failure ends up as exactly one ERROR line.
                var log = Run(server, Jobs.Table("PathToInputFolder=" + input.Path, "MaxAttempts=2", "WaitingTime=2"), 0,
                    lines => lines.Any(line => line.Contains(";ERROR;") && line.Contains("The file does not exist")));
                Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(2), "the second attempt did not wait");
                Assert.Single(log, line => line.Contains(";ERROR;"));
                // The print list stays because its file never printed.
                Assert.True(File.Exists(list));
            }
        }

        [Fact]
        public void AFailedUploadIsTriedAgainWithTheCopyThatATimeTemplateNamed()
        {
            string url;
            // A server is started and closed at once, leaving a free URL where nothing answers
            // yet.
            using (var down = new Server()) url = down.Url;
            Dir input = new Dir(), output = new Dir();
            input.Pdf("a.pdf");
            // The temporary folder where the dispatcher copies the file before uploading it.
            string temp = Path.Combine(Path.GetTempPath(), "GalviVel", "PDFPrint-CS-FM");
            JobsDispatcher.Client = null;
            var dispatcher = new JobsDispatcher { ServiceUrl = url, ProcessingTimeout = 10 };
            dispatcher.Start();
            dispatcher.CreateJobs(Jobs.Table("PathToInputFolder=" + input.Path, "UseTemplateForTheFileName=True",
                "TemplateForTheFileName=%TIME%_%ORIGNAME%.%ORIGEXT%", "MaxAttempts=3", "WaitingTime=3"));
            // The first attempt copies the file, then finds no server; the server is back for the next one.
            Assert.True(Wait.Until(() => Directory.Exists(temp) && Directory.GetFiles(temp, "*", SearchOption.AllDirectories).Any(), 10));
            // The server comes up about a second after the copy, inside the 3-second wait, so a
            // later attempt finds it.
            Thread.Sleep(1000);
            var host = PrintServer.PrintServer.Start(url, output.Path, "Default");
            bool printed = Wait.Until(() => Directory.GetFiles(output.Path).Length == 1 && Directory.GetFiles(input.Path).Length == 0, 20);
            dispatcher.Stop();
            host.Close();
            Assert.True(printed, "printed: " + string.Join(",", Directory.GetFiles(output.Path)) + "; left: " + string.Join(",", Directory.GetFiles(input.Path)));
            // The printed name is the time, an underscore and the original name with its
            // extension, as the template gives.
            Assert.EndsWith("_a.pdf", Directory.GetFiles(output.Path).Single());
        }

        [Fact]
        public void AnArchiveCopyOverwritesAnEarlierOneAndSaysSo()
        {
            using (var server = new Server())
            {
                Dir input = new Dir(), archive = new Dir();
                // Two pages, and an earlier read-only copy already in the archive, so the new copy
                // has to overwrite it.
                string pdf = input.Pdf("a.pdf", 2);
                File.SetAttributes(archive.Write("a.pdf", "earlier"), FileAttributes.ReadOnly);
                var log = Run(server, Jobs.Table("PathToInputFolder=" + input.Path, "UseArchiveFolder=True", "PathToArchiveFolder=" + archive.Path), 0,
                    lines => lines.Any(line => line.Contains("File deleted")));
                // The archive now holds the new PDF instead of "earlier".
                Assert.StartsWith("%PDF", File.ReadAllText(archive["a.pdf"]));
                Assert.Contains(log, line => line.Contains(";EVENT;") && line.Contains("The file was overwritten"));
            }
        }
    }
}
