using System.ServiceProcess;

namespace PDFPrintCSFM
{
    static class Program
    {
        /// <summary>
        /// The main entry point: runs the service under the service control manager (mono-service
        /// here).
        /// </summary>
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new PDFPrintCSFMService() });
        }
    }
}
