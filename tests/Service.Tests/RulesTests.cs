/*
 * Tests the folder garbage collector, the backup handling of the XML jobs file and the log writer,
 * each against temporary folders and files. GCFolder gets jobs queued both before and after Start.
 * ClassXml is then called on a good jobs file, a truncated one, a deleted one and a path with no
 * file or backup. Each time the test reads back the file and its jobs_back.xml backup.
 */
using System.Collections.Generic;
using System.IO;
using GarbageCollection.Folder;
using PDFPrintCSFM;
using Xunit;

namespace Service.Tests
{
    public class RulesTests
    {
        [Fact]
        public void GCFolderRemovesEmptiedSubfoldersAndKeepsThoseWithFiles()
        {
            var root = new Dir();
            Directory.CreateDirectory(root["a/b/c"]);
            Directory.CreateDirectory(root["keep/empty"]);
            root.Write("keep/x.txt", "x");
            var gc = new GCFolder { MaxThreads = 1 };
            // A folder removed while it waits in the queue, and queued again, is passed over.
            string gone = new Dir().Path;
            gc.CreateJobs(new List<string> { gone });
            Directory.Delete(gone);
            gc.CreateJobs(new List<string> { gone });
            gc.Start();
            gc.CreateJobs(new List<string> { root.Path });
            // Waits for the empty chain a/b/c and for keep/empty to disappear. keep itself stays
            // because it holds x.txt, and the root folder must survive.
            bool removed = Wait.Until(() => !Directory.Exists(root["a"]) && !Directory.Exists(root["keep/empty"]), 15);
            // Stop ends the job in its passes over "keep", which never empties.
            var stopping = System.Diagnostics.Stopwatch.StartNew();
            gc.Stop();
            // Stop must return within two seconds even though the job over keep is still making
            // passes.
            Assert.True(stopping.Elapsed < System.TimeSpan.FromSeconds(2), "Stop took " + stopping.Elapsed);
            Assert.True(removed);
            Assert.True(File.Exists(root["keep/x.txt"]));
            Assert.True(Directory.Exists(root.Path));
        }

        [Fact]
        public void SavesKeepABackupThatReadingAndSavingFallBackTo()
        {
            var dir = new Dir();
            // The starting file holds one job whose NextScan is "earlier".
            string path = dir.Write("jobs.xml", "<JOBS>" + Jobs.Xml("NextScan=earlier") + "</JOBS>");
            // A save writes the new value, leaves the previous content in jobs_back.xml and leaves
            // no jobs_tmp.xml behind.
            new ClassXml().SetAttributeGroup("NextScan", "Missing", path);
            Assert.Contains("NextScan=\"Missing\"", File.ReadAllText(path));
            Assert.Contains("NextScan=\"earlier\"", File.ReadAllText(dir["jobs_back.xml"]));
            Assert.False(File.Exists(dir["jobs_tmp.xml"]));

            // The truncated file cannot be parsed, so ReadXml falls back to the backup, which
            // still says "earlier". DtJobs is first reset to an empty clone so the row comes from
            // this read.
            File.WriteAllText(path, "<JOBS><job");
            ClassXml.DtJobs = Jobs.Table().Clone();
            new ClassXml().ReadXml(path);
            Assert.Equal("earlier", ClassXml.DtJobs.Rows[0]["NextScan"]);

            // With the file deleted, a save rebuilds it from the backup, so NextScan "earlier"
            // returns even though only PreviousScan was set.
            File.Delete(path);
            new ClassXml().SetAttributeGroup("PreviousScan", "", path);
            Assert.Contains("NextScan=\"earlier\"", File.ReadAllText(path));

            // Without the file and its backup there is nothing to update, and nothing throws.
            string missing = dir["missing.xml"];
            new ClassXml().SetAttributeGroup("NextScan", "Missing", missing);
            new ClassXml().UpdateAttributeValue("JobName", "Job1", "Counter", "2", missing);
            new ClassXml().UpdateXml(missing);
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void ALogNameWithoutAFolderIsWrittenInTheCurrentFolder()
        {
            // A GUID in the name keeps the file from clashing with any file already in the current
            // folder.
            string name = "pt" + System.Guid.NewGuid().ToString("N") + ".txt";
            new Log().AddRecord(name, "line");
            try { Assert.Equal(new[] { "line" }, File.ReadAllLines(name)); }
            finally { File.Delete(name); }
        }
    }
}
