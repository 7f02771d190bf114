/*
 * Starts the service with a URL nothing listens on, and checks that OnStart still runs and the
 * connection watch then stops it, leaving NextScan Missing and PreviousScan empty.
 */
using PDFPrintCSFM;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Service.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartWithNoServerRunsOnStartAndTheConnectionWatchStopsTheService()
        {
            using (var files = new SettingsFile(Jobs.Xml(), "http://localhost:1/PDFPrintServiceCSSOAP"))
            {
                new Service().Start();
                Assert.True(Wait.Until(() => files.JobAttribute("NextScan") == "Missing" && files.JobAttribute("PreviousScan") == "", 30), "OnStop did not run");
            }
        }
    }
}
