/*
 * Checks that ErrorRecord.FullDescription joins its fields with semicolons, including a trailing
 * one and an empty field after the input path, and that an EVENT record with code 10 shows a
 * resource text instead of its message.
 */
using PDFPrintCSFM;
using Xunit;

namespace Service.Tests
{
    public class ErrorRecordTests
    {
        [Fact]
        public void AnErrorLineCarriesTheMessageAndAnEventLineItsTextFromTheCode()
        {
            var error = new ErrorRecord { DateTime = "d", ErrorKeyword = "ERROR", Id = "7", ShortText = "10", ErrorMessage = "broken", Action = "a", InFilePath = "in.pdf", JobName = "J", Profile = "P" };
            Assert.Equal("d;ERROR;7;broken;a;in.pdf;;J;P;", error.FullDescription);
            var copied = new ErrorRecord { DateTime = "d", ErrorKeyword = "EVENT", Id = "7", ShortText = "10", ErrorMessage = "Ok", InFilePath = "in.pdf", JobName = "J", Profile = "P" };
            Assert.Equal("d;EVENT;7;" + PDFPrintCSFM.Properties.Resources.eventCopied + ";;in.pdf;;J;P;", copied.FullDescription);
        }
    }
}
