using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using PDFPrintCSFM;
using PDFPrintCSFM.ServiceReference1;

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
    /// A fresh folder under /tmp with the files a test asks for; Pdf writes a PDF of some pages.
    /// </summary>
    sealed class Dir
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pt" + Guid.NewGuid().ToString("N"));
        public Dir() { Directory.CreateDirectory(Path); }
        public string this[string name] { get { return System.IO.Path.Combine(Path, name); } }

        public string Pdf(string name, int pages = 1)
        {
            string kids = string.Join(" ", Enumerable.Range(3, pages).Select(i => i + " 0 R"));
            string text = "%PDF-1.4\n1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n2 0 obj << /Type /Pages /Kids [" + kids + "] /Count " + pages + " >> endobj\n" +
                string.Concat(Enumerable.Range(3, pages).Select(i => i + " 0 obj << /Type /Page /Parent 2 0 R >> endobj\n")) + "%%EOF\n";
            return Write(name, text);
        }

        public string Write(string name, string text)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(this[name]));
            File.WriteAllText(this[name], text);
            return this[name];
        }
    }

    /// <summary>
    /// The stand-in print server on a free localhost port, with its output folder.
    /// </summary>
    sealed class Server : IDisposable
    {
        public readonly Dir Output = new Dir();
        public readonly string Url;
        readonly ServiceHost host;

        public Server()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://localhost:" + port + "/PDFPrintServiceCSSOAP";
            host = PrintServer.PrintServer.Start(Url, Output.Path, "Default", "Duplex");
        }

        public WSTService2Client Client()
        {
            var client = new WSTService2Client("basicHttpBinding_IWSTService2");
            client.Endpoint.Address = new EndpointAddress(Url);
            return client;
        }

        public void Dispose() { host.Close(); }
    }

    /// <summary>
    /// Job attributes as the configurator writes them; "Name=Value" pairs override the defaults.
    /// </summary>
    static class Jobs
    {
        static readonly string Now = DateTime.Now.ToString();

        public static Dictionary<string, string> Attributes(params string[] pairs)
        {
            var job = new Dictionary<string, string>();
            foreach (string pair in ("ID=1 CheckForScan=True JobName=Job1 Information= PathToInputFolder=/tmp/in DeleteInFile=True DeleteInPFLsFile=True " +
                "KeepSubfolderStructure=False DeleteFolderStructure=False PathToOutputFolder= PathToErrorsFolder=/tmp/err ParseSubfolders=False " +
                "UseFilter=False Filter=* KindOfSort=2 Ascending=True UseTemplateForTheFileName=False TemplateForTheFileName= Counter=0 " +
                "UseArchiveFolder=False PathToArchiveFolder= KeepSubfolderStructureForArchive=False Profile=Default MonitoringMethod=0 UseTrigger=False " +
                "DelaySeconds=0 BlockSize=10 ScanInterval=True TimeInterval=1 ScanDate= IsDaily=False IsWeekly=False SelectCreatedFrom=False " +
                "SelectCreatedTo=False SelectModifiedFrom=False SelectModifiedTo=False MaxAttempts=2 WaitingTime=1 NextScan= PreviousScan=").Split(' ').Concat(pairs))
            {
                int at = pair.IndexOf('=');
                job[pair.Substring(0, at)] = pair.Substring(at + 1);
            }
            foreach (string date in new[] { "CreatedFrom", "CreatedTo", "ModifiedFrom", "ModifiedTo" })
                if (!job.ContainsKey(date)) job[date] = Now;
            return job;
        }

        public static string Xml(params string[] pairs)
        {
            return "<job " + string.Concat(Attributes(pairs).Select(a => a.Key + "=\"" + System.Security.SecurityElement.Escape(a.Value) + "\" ")) + "/>";
        }

        /// <summary>
        /// One row of text columns, as the dispatcher reads every value through ToString.
        /// </summary>
        public static DataTable Table(params string[] pairs)
        {
            var table = new DataTable();
            var job = Attributes(pairs);
            foreach (string name in job.Keys) table.Columns.Add(name);
            table.Rows.Add(job.Values.Cast<object>().ToArray());
            return table;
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
            File.WriteAllText(Path, $"<JOBS>{jobs}<settings ServiceUrl=\"{serviceUrl}\" UserName=\"\" Password=\"\" MaxThreads=\"4\" {settings}/></JOBS>");
        }

        public string JobAttribute(string name, int job = 0)
        {
            var doc = new XmlDocument();
            doc.Load(Path);
            return doc.GetElementsByTagName("job").Cast<XmlElement>().ElementAt(job).GetAttribute(name);
        }

        public void Dispose()
        {
            if (saved != null) File.WriteAllText(Path, saved); else File.Delete(Path);
        }
    }

    /// <summary>
    /// The service as mono-service drives it: OnStart, then OnStop.
    /// </summary>
    class Service : PDFPrintCSFMService, IDisposable
    {
        bool ended;
        /// <summary>
        /// OnStart; then waits for the dispatcher's start, which builds the shared static client.
        /// </summary>
        public void Start()
        {
            OnStart(new string[0]);
            ((Thread)typeof(PDFPrintCSFMService).GetField("JobThread", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(this)).Join();
        }
        /// <summary>
        /// OnStop; then waits for the connection watch, whose last call could else stop the service
        /// a second time into the next test.
        /// </summary>
        public void End()
        {
            ended = true;
            OnStop();
            ((Thread)typeof(PDFPrintCSFMService).GetField("ThreadTestingConnection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(this)).Join();
        }
        /// <summary>
        /// Ends the service unless End already has, also after a failed check, so the run can end.
        /// </summary>
        public new void Dispose()
        {
            if (!ended) End();
        }
    }
}
