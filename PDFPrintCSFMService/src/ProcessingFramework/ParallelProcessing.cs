using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace ProcessingFramework
{
    /// <summary>
    /// Filter hands over each new file as it appears; Block lists the folder pass after pass and
    /// hands over at most BlockSize files a pass.
    /// </summary>
    public enum FolderMonitorType { Filter, Block }

    /// <summary>
    /// One watched folder. Filter holds comma-separated masks such as "*.pdf,*.pfl".
    /// </summary>
    public class FolderMonitor
    {
        public FolderMonitorType MonitorType { get; set; }
        public int BlockSize { get; set; }
        public string RootFolder { get; set; }
        public bool Subfolders { get; set; }
        public string Filter { get; set; }

        private FileSystemWatcher watcher;
        // Files already handed over that still exist; a Block pass skips them.
        private HashSet<string> handed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        internal bool Matches(string path)
        {
            string name = Path.GetFileName(path);
            return (Filter ?? "*").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Any(mask =>
                Regex.IsMatch(name, "^" + Regex.Escape(mask.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase));
        }

        internal void StartWatching(Action<string> found)
        {
            watcher = new FileSystemWatcher(RootFolder) { IncludeSubdirectories = Subfolders };
            watcher.Created += (s, e) => { if (Matches(e.FullPath)) found(e.FullPath); };
            watcher.Renamed += (s, e) => { if (Matches(e.FullPath)) found(e.FullPath); };
            watcher.EnableRaisingEvents = true;
        }

        internal void StopWatching()
        {
            if (watcher != null)
            {
                watcher.EnableRaisingEvents = false;
                watcher.Dispose();
                watcher = null;
            }
        }

        /// <summary>
        /// The next block: up to BlockSize matching files not handed over before.
        /// </summary>
        internal List<string> NextBlock()
        {
            string[] files = Directory.GetFiles(RootFolder, "*", Subfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            handed.IntersectWith(files);
            List<string> block = files.Where(f => Matches(f) && !handed.Contains(f)).Take(BlockSize > 0 ? BlockSize : int.MaxValue).ToList();
            handed.UnionWith(block);
            return block;
        }
    }

    /// <summary>
    /// Watches the monitored folders and runs ProcessingFunction for each file found, on at most
    /// MaxThreads threads at once.
    /// </summary>
    public class ParallelProcessing
    {
        public int MaxThreads { get; set; } = 1;
        public FolderMonitor[] MonitoredFolders { get; set; }
        public Action<FolderMonitor, string> ProcessingFunction { get; set; }

        private volatile bool shouldStop;
        private SemaphoreSlim slots;
        private CountdownEvent running;
        private Thread blockThread;

        public void Start()
        {
            shouldStop = false;
            slots = new SemaphoreSlim(Math.Max(1, MaxThreads));
            running = new CountdownEvent(1);
            foreach (FolderMonitor monitor in MonitoredFolders.Where(m => m.MonitorType == FolderMonitorType.Filter))
            {
                FolderMonitor m = monitor;
                m.StartWatching(file => Run(m, file));
            }
            blockThread = new Thread(BlockPasses) { IsBackground = true };
            blockThread.Start();
        }

        /// <summary>
        /// Ends the watching and waits up to the given time for the running calls.
        /// </summary>
        public void Stop(int milliseconds)
        {
            shouldStop = true;
            foreach (FolderMonitor monitor in MonitoredFolders)
            {
                monitor.StopWatching();
            }
            if (running != null)
            {
                running.Signal();
                running.Wait(milliseconds);
            }
        }

        private void BlockPasses()
        {
            while (!shouldStop)
            {
                foreach (FolderMonitor monitor in MonitoredFolders.Where(m => m.MonitorType == FolderMonitorType.Block))
                {
                    List<string> block = new List<string>();
                    try
                    {
                        block = monitor.NextBlock();
                    }
                    catch
                    {
                    }
                    foreach (string file in block)
                    {
                        Run(monitor, file);
                    }
                }
                Thread.Sleep(1000);
            }
        }

        private void Run(FolderMonitor monitor, string file)
        {
            if (shouldStop || !running.TryAddCount())
            {
                return;
            }
            slots.Wait();
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    ProcessingFunction(monitor, file);
                }
                catch
                {
                }
                finally
                {
                    slots.Release();
                    running.Signal();
                }
            });
        }
    }
}
