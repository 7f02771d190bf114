// STAND-IN for the SOAP print server (IWSTService2) that this machine lacks. A printer is a device
// and is not rebuilt: "printing" here means writing the uploaded PDF into an output folder. It hosts
// the contract of the service's own ServiceReference1 with WCF on BasicHttpBinding.
// Usage: mono PrintServer.exe http://localhost:PORT/PDFPrintServiceCSSOAP OUTPUT_FOLDER [PROFILE ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using PDFPrintCSFM.ServiceReference1;

namespace PrintServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PrintServer : IWSTService2
    {
        const int Printed = 4, Failed = 6;
        readonly string outputFolder;
        readonly string[] profiles;
        readonly Dictionary<string, int> states = new Dictionary<string, int>();

        public PrintServer(string outputFolder, string[] profiles)
        {
            this.outputFolder = outputFolder;
            this.profiles = profiles;
            Directory.CreateDirectory(outputFolder);
        }

        /// <summary>
        /// Hosts the stand-in at the URL until the host is closed.
        /// </summary>
        public static ServiceHost Start(string url, string outputFolder, params string[] profiles)
        {
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            var host = new ServiceHost(new PrintServer(outputFolder, profiles), new Uri(url));
            host.AddServiceEndpoint(typeof(IWSTService2), binding, "");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: PrintServer.exe URL OUTPUT_FOLDER [PROFILE ...]");
                Environment.Exit(2);
            }
            var profiles = new string[args.Length - 2];
            Array.Copy(args, 2, profiles, 0, profiles.Length);
            Start(args[0], args[1], profiles);
            Console.WriteLine("print server stand-in listening at " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public string GetServerVersion()
        {
            return typeof(PrintServer).Assembly.GetName().Version.ToString();
        }

        public string GetServerHash()
        {
            using (var sha = SHA1.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(GetServerVersion() + outputFolder))).Replace("-", "");
            }
        }

        public int GetStatus(string jobGuid)
        {
            lock (states)
            {
                int state;
                return jobGuid != null && states.TryGetValue(jobGuid, out state) ? state : 0;
            }
        }

        public UploadJobResult UploadJobEx8(string ext, string settingsName, string gfiName, int maxPages, string additionalOutput, string label, int priority, byte[] file)
        {
            int pages = CountPages(file);
            string guid = Guid.NewGuid().ToString();
            if (pages > 0)
            {
                File.WriteAllBytes(Path.Combine(outputFolder, Path.GetFileName(label)), file);
            }
            lock (states)
            {
                states[guid] = pages > 0 ? Printed : Failed;
            }
            return new UploadJobResult { JobGuid = guid, PageCount = pages };
        }

        public string[] GetSettingsNames()
        {
            return profiles;
        }

        /// <summary>
        /// Pages of a PDF: its page objects ("/Type /Page", not "/Pages"); 0 for anything else.
        /// </summary>
        static int CountPages(byte[] file)
        {
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(file ?? new byte[0]);
            return text.StartsWith("%PDF-") ? Regex.Matches(text, @"/Type\s*/Page(?![a-zA-Z])").Count : 0;
        }
    }
}
