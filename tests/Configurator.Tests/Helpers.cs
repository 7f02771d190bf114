using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Configurator.Tests
{
    /// <summary>
    /// Runs a test's windows on a thread of their own, and acts on a dialog once it is open.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// ThreadStatic, so each Run thread sees only failures recorded by timers ticking on that
        /// same thread.
        /// </summary>
        [ThreadStatic] static Exception failure;

        public static void Run(Action action)
        {
            Exception error = null;
            // An exception from action and a failure recorded by When both end up in error, which
            // is read after Join.
            var thread = new Thread(() => { try { action(); if (failure != null) throw failure; } catch (Exception e) { error = e; } });
            // Windows Forms dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // A window still open after 60 seconds fails the test.
            if (!thread.Join(60000)) throw new TimeoutException("the window did not close");
            if (error != null) throw new Exception(error.Message, error);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Single throws unless exactly one control of that name exists anywhere below parent.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Once an open form of type T fits, runs act on it; a failure closes it and fails the test.
        /// </summary>
        public static void When<T>(Func<T, bool> fits, Action<T> act) where T : Form
        {
            // A Windows Forms timer ticks on the thread running the message loop, so act runs on
            // the UI thread.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && fits(f));
                if (form == null) return;
                // Stopped before act, so later ticks cannot run act again on the same or another
                // form.
                timer.Stop();
                // Closing the form ends its loop, so action returns and Run rethrows the failure.
                try { act(form); } catch (Exception error) { failure = error; form.Close(); }
            };
            timer.Start();
        }
    }

    /// <summary>
    /// The stand-in print server on a free localhost port.
    /// </summary>
    sealed class Server : IDisposable
    {
        public readonly string Url;
        readonly ServiceHost host;

        public Server()
        {
            // Port 0 lets the system choose a free port, which is released before the host binds
            // it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/PDFPrintServiceCSSOAP";
            listener.Stop();
            host = PrintServer.PrintServer.Start(Url, Path.Combine(Path.GetTempPath(), "printed"), "Default", "Duplex");
        }

        public void Dispose() { host.Close(); }
    }

    /// <summary>
    /// Writes the shared settings file where the configurator reads it and puts back what was there.
    /// </summary>
    sealed class SettingsFile : IDisposable
    {
        public static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GalviVel", "PDFPrint-CS-FM");
        public readonly string FilePath = Path.Combine(Folder, "PDFPrint-CS-FM.xml");
        readonly string saved;

        public SettingsFile(string jobs, string settings)
        {
            Directory.CreateDirectory(Folder);
            // Keeps any existing contents so Dispose can put them back.
            if (File.Exists(FilePath)) saved = File.ReadAllText(FilePath);
            // jobs is raw XML placed before a single settings element.
            File.WriteAllText(FilePath, "<JOBS>" + jobs + "<settings " + settings + " /></JOBS>");
        }

        public XmlElement[] Elements(string name)
        {
            var doc = new XmlDocument();
            doc.Load(FilePath);
            return doc.GetElementsByTagName(name).Cast<XmlElement>().ToArray();
        }

        public static string Job(string id, string name, string input, string extra = "")
        {
            // Values are inserted unescaped; extra adds further attributes before the closing tag.
            return $"<job ID=\"{id}\" CheckForScan=\"True\" JobName=\"{name}\" PathToInputFolder=\"{input}\" PathToErrorsFolder=\"\" Filter=\"*\" " +
                $"KindOfSort=\"2\" Ascending=\"True\" Profile=\"Default\" MonitoringMethod=\"0\" BlockSize=\"10\" ScanInterval=\"True\" TimeInterval=\"1\" MaxAttempts=\"3\" WaitingTime=\"10\" {extra}/>";
        }

        public void Dispose()
        {
            if (saved != null) File.WriteAllText(FilePath, saved); else File.Delete(FilePath);
        }
    }
}
