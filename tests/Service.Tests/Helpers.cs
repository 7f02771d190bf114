using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using PDFPrintCSFM;

namespace Service.Tests
{
    static class Wait
    {
        public static bool Until(Func<bool> condition, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(200))
            {
                try { if (condition()) return true; } catch (IOException) { } catch (XmlException) { }
            }
            return condition();
        }
    }

    /// <summary>
    /// Job attributes as the configurator writes them; named arguments override the defaults.
    /// </summary>
    static class Jobs
    {
        public static string Folders(string MonitoringMethod = "0", string input = "/tmp/in", string errors = "/tmp/err", string extra = "")
        {
            return $"<job ID=\"1\" CheckForScan=\"True\" JobName=\"Job1\" Information=\"\" PathToInputFolder=\"{input}\" DeleteInFile=\"True\" DeleteInPFLsFile=\"True\" " +
                "KeepSubfolderStructure=\"False\" DeleteFolderStructure=\"False\" PathToOutputFolder=\"\" " +
                $"PathToErrorsFolder=\"{errors}\" ParseSubfolders=\"False\" UseFilter=\"False\" Filter=\"*\" KindOfSort=\"0\" Ascending=\"True\" " +
                "UseTemplateForTheFileName=\"False\" TemplateForTheFileName=\"\" Counter=\"0\" UseArchiveFolder=\"False\" PathToArchiveFolder=\"\" " +
                $"KeepSubfolderStructureForArchive=\"False\" Profile=\"Default\" MonitoringMethod=\"{MonitoringMethod}\" UseTrigger=\"False\" DelaySeconds=\"0\" " +
                "BlockSize=\"10\" ScanInterval=\"True\" TimeInterval=\"1\" ScanDate=\"\" IsDaily=\"False\" IsWeekly=\"False\" CreatedFrom=\"\" " +
                "SelectCreatedFrom=\"False\" CreatedTo=\"\" SelectCreatedTo=\"False\" ModifiedFrom=\"\" SelectModifiedFrom=\"False\" ModifiedTo=\"\" " +
                "SelectModifiedTo=\"False\" MaxAttempts=\"2\" WaitingTime=\"1\" NextScan=\"\" PreviousScan=\"\" " + extra + "/>";
        }
    }

    /// <summary>
    /// Writes the shared settings file where the service reads it and puts back what was there.
    /// </summary>
    sealed class SettingsFile : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "GalviVel", "PDFPrint-CS-FM", "PDFPrint-CS-FM.xml");
        readonly string saved;

        public SettingsFile(string jobs, string serviceUrl, string settings = "")
        {
            PDFPrintCSFMService.client = null;
            JobsDispatcher.Client = null;
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            if (File.Exists(Path)) saved = File.ReadAllText(Path);
            File.WriteAllText(Path, $"<JOBS>{jobs}<settings ServiceUrl=\"{serviceUrl}\" UserName=\"\" Password=\"\" MaxThreads=\"2\" Lang=\"en-US\" {settings}/></JOBS>");
        }

        public string JobAttribute(string name)
        {
            var doc = new XmlDocument();
            doc.Load(Path);
            return doc.GetElementsByTagName("job").Cast<XmlElement>().First().GetAttribute(name);
        }

        public void Dispose()
        {
            if (saved != null) File.WriteAllText(Path, saved); else File.Delete(Path);
        }
    }
}
