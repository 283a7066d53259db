using System.Diagnostics;
using System.IO;
using Xunit;

namespace Bratetor.Tests
{
    // The file named after FIRMWARE_VERSION_TEST keeps its case on a case-sensitive file system
    public partial class SelsaRexCLITests
    {
        [Fact]
        public void FirmwareVersionTestFindsItsFileAsNamed()
        {
            string file = Path.Combine(dir, "ZXY100_FWU_APPFW_501.36_aaaa.zyf");
            File.Move(LibraryUsbControllerTests.WriteFirmwareImage(dir), file);
            using (Process p = StartProgram("SelsaRexCLI.exe USB Controller=ZXY100 FIRMWARE_VERSION_TEST " + Path.GetFileName(file)))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 1 && output.Contains("'501.36' is NEWER"), p.ExitCode + " " + output);
            }
        }
    }
}
