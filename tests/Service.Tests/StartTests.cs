using System;
using System.IO;
using System.Threading;
using System.Xml;
using PDFPrintCSFM;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Service.Tests
{
    public class StartTests
    {
        class Service : PDFPrintCSFMService
        {
            public void Start() { OnStart(new string[0]); }
        }

        [Fact]
        public void StartWithNoServerRunsOnStartAndTheConnectionWatchStopsTheService()
        {
            using (var files = new SettingsFile(Jobs.Folders(MonitoringMethod: "0"), "http://localhost:1/PDFPrintServiceCSSOAP"))
            {
                new Service().Start();
                Assert.True(Wait.Until(() => files.JobAttribute("NextScan") == "Missing", 30), "OnStop did not run");
                Assert.Equal("", files.JobAttribute("PreviousScan"));
            }
        }
    }
}
