using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace GarbageCollection.Folder
{
	public class ChildFolders
	{
		internal string fullPath;
		internal int level;
		internal bool deleted;

		public ChildFolders(string path)
		{ fullPath = path; level = Level(path); deleted = false; }

		private int Level(string path, string separator = @"\")
		{
			// Counts separators by removing them and measuring the shrink, e.g. "C:\a\b" loses 2
			// chars, giving level 2.
			int l = path.Replace(separator, "").Length;
			return (path.Length - l) / separator.Length;
		}
	}

	public class Folder
	{
		private const Int32 MaxAttempt = 10;
		internal enum jobStatus { collected, finished, refresh };

		internal string ParentFolder { get; set; }
		internal bool Working { get; set; }
		internal jobStatus Status { get; set; }
		private DirectoryInfo[] dirs { get; set; }

		internal bool shouldStop = false;
		private List<ChildFolders> Listfolders = new List<ChildFolders>();

		internal Folder(string path)
		{
			DirectoryInfo d = new DirectoryInfo(path);
			ParentFolder = path; 
			// A folder removed or unreadable meanwhile is still queued; its passes find nothing.
			try
			{ dirs = d.GetDirectories(); }
			catch (IOException) { }
			catch (UnauthorizedAccessException) { }
			Working = false;
			Status = jobStatus.collected;
		}

		public void GetFolders(string path)
		{
			DirectoryInfo d= new DirectoryInfo(path);
			DirectoryInfo[] listDirs;
			// A folder removed, unreadable or locked meanwhile has no subfolders to clean.
			try
			{ listDirs = d.GetDirectories(); }
			catch (IOException) { return; }
			catch (UnauthorizedAccessException) { return; }

			foreach (DirectoryInfo info in listDirs) 
			{
				if (Directory.Exists(info.FullName))
				{
					ChildFolders child = new ChildFolders(info.FullName);
					Listfolders.Add(child);
					GetFolders(info.FullName);
				}
			}
		}

		internal void DeleteStructure()
		{
			Listfolders.Clear();
			GetFolders(ParentFolder);
			Listfolders.Sort(delegate(ChildFolders x, ChildFolders y)
			{
				// Compares y to x so deeper folders come first, and a child is emptied before its
				// parent is tried.
				return y.level.CompareTo(x.level);
			});
			int tentativas = 0;
			while (true)
			{
				tentativas++;
				// After MaxAttempt passes the job goes back to collected and unclaimed, so a
				// worker picks it up again later.
				if (tentativas > MaxAttempt) // finish after max attempt
				{
					Working = false;
					Status = jobStatus.collected;
					break; 
				}
				if (Status == jobStatus.refresh)
				{
					// Reset before the rescan, so a refresh asked for during it is kept for the
					// next pass.
					Status = jobStatus.collected;
					Listfolders.Clear();
					GetFolders(ParentFolder);
					Listfolders.Sort(delegate(ChildFolders x, ChildFolders y)
					{
						return y.level.CompareTo(x.level);
					});
					// A rescan restarts the attempt budget, so a job re-queued by CreateJobs gets
					// a full set of retries.
					tentativas = 0;
				}
				// The stop flag is checked only between passes, so a pass in progress always runs
				// to its end.
				if (shouldStop || Status == jobStatus.finished)
				{
					Working = false; 
					break;
				}
				if (Listfolders.Count == 0)
				{
					// The finished state ends the job on the next pass, and GetNextFolder never
					// hands it out again. A refresh that CreateJobs set meanwhile, under the same
					// lock, is kept.
					lock (this)
					{
						if (Status != jobStatus.refresh)
							Status = jobStatus.finished; // mark as finished
					}
				}
				if (Listfolders.Count > 0)
				{
					for (int i = 0; i < Listfolders.Count; i++)
					{
						ChildFolders childFolder = Listfolders[i];
						if (!childFolder.deleted)
						{
							DirectoryInfo di = null;
							try
							{ di = new DirectoryInfo(childFolder.fullPath); }
							catch { continue; }
							FileInfo[] files = null;
							if (di != null)
								try
								{ files = di.GetFiles(); }
								catch (DirectoryNotFoundException)
								{ // assume the folder was already deleted
									childFolder.deleted = true; 
									Listfolders.RemoveAt(i);
									// Step back so the loop index lands on the entry that shifted
									// into this slot.
									i--;
									continue;
								}
								// An unreadable or locked folder is kept for the next pass.
								catch (IOException) { continue; }
								catch (UnauthorizedAccessException) { continue; }
							if (files.Length == 0)
							{
								try
								{
									// Non-recursive delete fails on any folder that still holds a
									// subfolder, and the empty catch keeps it for the next pass.
									Directory.Delete(childFolder.fullPath, false);
									childFolder.deleted = true;
									Listfolders.RemoveAt(i);
									i--;
								}
								catch  {}
							}
						}
					}
				}
				Thread.Sleep(500);
			}
		}
	}

	public class GCFolder
	{
		public bool shouldStop = false;
		public int MaxThreads = 1;

		private Thread collectFilesThread = null;
		public Dictionary<string, Folder> folders = new Dictionary<string, Folder>();

		public void Start()
		{
			collectFilesThread =
				new Thread(new ThreadStart(ThreadsToDelete));
			collectFilesThread.Start();
		}

		public void Stop()
		{
			shouldStop = true;
			// A job in its passes stops at the next one, so a worker does not run all of them first.
			lock (folders)
			{
				foreach (Folder folder in folders.Values)
					folder.shouldStop = true;
			}
			// Waits for the coordinator, which itself waits for every worker, before jobs are
			// cleared.
			if (collectFilesThread != null)
				while (collectFilesThread.IsAlive)
				{
					Thread.Sleep(100);
				}
			lock (folders)
			{
				folders.Clear();
			}
			shouldStop = false; // to allow a future restart.
		}

		private void ThreadsToDelete()
		{
			Int32 NumberOfThreads = MaxThreads;
			Thread[] deleteThreads = new Thread[NumberOfThreads];
			for (Int32 i = 0; i < NumberOfThreads; i++)
			{
				deleteThreads[i] =
					new Thread(new ThreadStart(DeleteFolderStructure));
				deleteThreads[i].Start();
			}
			while (true)
			{	
				bool threadsFinished = true;
				// The loop ends only once no worker thread is alive.
				for (Int32 i = 0; i < NumberOfThreads; i++)
				{
					if (deleteThreads[i].IsAlive)
					{ 
						threadsFinished = false; 
						break;
					}
				}
				if (threadsFinished)
					break;
				Thread.Sleep(500);
			}
		}

		private void DeleteFolderStructure()
		{
			while (true)
			{
				Folder folderOp = GetNextFolder();
				if (folderOp != null)
				{
					folderOp.DeleteStructure();
				}
				if (shouldStop)
				{
					if (folderOp != null)
						folderOp.shouldStop = true;
					break; 
				}
				Thread.Sleep(500);
			}
		}

		internal Folder GetNextFolder()
		{
			lock (folders)
			{
				foreach (var folder in folders.Values)
				{
					// Setting Working inside the lock keeps two workers from claiming the same
					// job.
					if (!folder.Working && folder.Status != Folder.jobStatus.finished)
					{
						folder.Working = true;
						return folder;
					}
					
				}
			}
			return null; // returns null if no new Operation has been found.
		}

		public void Clear()
		{
			lock (folders)
			{
				folders.Clear();
			}
		}

		public void CreateJobs(List<string> ListFolders)
		{
			if (folders != null)
			{
				for (Int32 i = 0; i < ListFolders.Count; i++)
				{
					Folder newFolderJob = new Folder(ListFolders[i]);
					try
					{
						lock (folders)
						{
							// Add throws on a duplicate path, and the catch then flags the
							// existing job for a fresh scan.
							folders.Add(ListFolders[i], newFolderJob);
						}
					}
					catch
					{
						lock (folders)
						{
							try
							{
								Folder folderJob = folders[ListFolders[i]];
								lock (folderJob)
									folderJob.Status = Folder.jobStatus.refresh;
							}
							catch {}
						}
					}
				}
			}
		}

		
	}
}
