/*
 * Tests the folder monitors of the processing framework. A two-thread ParallelProcessing runs over
 * one FolderMonitor, the test creates files while it runs, and it then compares the file names
 * that the processing function recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ProcessingFramework;
using Xunit;

namespace Service.Tests
{
    public class ProcessingFrameworkTests
    {
        /// <summary>
        /// Returns a copy taken after Stop, so late callbacks cannot change what is asserted. The
        /// list is shared between the worker callback and the test action, so both lock it.
        /// Duplicates are kept, which lets callers check how often a file was handed over.
        /// </summary>
        static List<string> Run(FolderMonitor monitor, Action<List<string>> act, int seconds)
        {
            var found = new List<string>();
            var processing = new ParallelProcessing
            {
                MaxThreads = 2,
                MonitoredFolders = new[] { monitor },
                ProcessingFunction = (m, file) => { lock (found) found.Add(Path.GetFileName(file)); }
            };
            processing.Start();
            act(found);
            Thread.Sleep(seconds * 1000);
            processing.Stop(1000);
            lock (found) return found.ToList();
        }

        [Fact]
        public void FilterHandsOverNewFilesThatMatchAMask()
        {
            string dir = new Dir().Path;
            File.WriteAllText(Path.Combine(dir, "old.pdf"), "x");
            // The mask is a comma list of patterns, and INV1.pdf shows that matching ignores case.
            // other.pdf fails both patterns, and old.pdf was written before monitoring started.
            var found = Run(new FolderMonitor { MonitorType = FolderMonitorType.Filter, RootFolder = dir, Filter = "inv*.pdf,*.pfl" }, list =>
            {
                // The half-second wait lets monitoring begin before the files are written.
                Thread.Sleep(500);
                File.WriteAllText(Path.Combine(dir, "INV1.pdf"), "x");
                File.WriteAllText(Path.Combine(dir, "list.pfl"), "x");
                File.WriteAllText(Path.Combine(dir, "other.pdf"), "x");
            }, 3);
            // Distinct is applied because this test is about which files were handed over, not how
            // often.
            Assert.Equal(new[] { "INV1.pdf", "list.pfl" }, found.Distinct().OrderBy(f => f));
        }

        [Fact]
        public void BlockHandsOverAtMostBlockSizeFilesAPassAndEachFileOnce()
        {
            string dir = new Dir().Path;
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            for (int i = 0; i < 3; i++) File.WriteAllText(Path.Combine(dir, i + ".pdf"), "x");
            File.WriteAllText(Path.Combine(dir, "sub", "deep.pdf"), "x");
            File.WriteAllText(Path.Combine(dir, "skip.txt"), "x");
            int afterFirstPass = -1;
            // With BlockSize 2, only two of the three top-level PDFs are recorded after about 600
            // ms, and the third comes in a later pass. sub/deep.pdf and skip.txt must never
            // appear.
            var found = Run(new FolderMonitor { MonitorType = FolderMonitorType.Block, BlockSize = 2, RootFolder = dir, Filter = "*.pdf" },
                list => { Thread.Sleep(600); lock (list) afterFirstPass = list.Count; }, 3);
            Assert.Equal(2, afterFirstPass);
            // Three entries with three distinct names means no file was handed over twice across
            // passes.
            Assert.Equal(3, found.Count);
            Assert.Equal(3, found.Distinct().Count());
            Assert.DoesNotContain("deep.pdf", found);
        }
    }
}
