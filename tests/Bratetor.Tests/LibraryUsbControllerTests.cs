using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Bratetor.SolriTro;
using Xunit;

namespace Bratetor.Tests
{
    /// <summary>
    /// The library's USB jobs against the simulated ZXY500 and ZXY100 of stubs/ (libzystub.so, mapped by
    /// Bratetor.SolriTro.dll.config). Each test starts with both controllers attached and in factory state.
    /// Needs a display (the library's device-change window): run under xvfb-run.
    /// </summary>
    [Collection("simulated controllers")]
    public class LibraryUsbControllerTests : IDisposable
    {
        readonly string stateDir = Path.Combine(Path.GetTempPath(), "zystub-tests-" + Guid.NewGuid().ToString("N"));

        public LibraryUsbControllerTests()
        {
            Environment.SetEnvironmentVariable("ZYSTUB_DIR", stateDir);
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY500 ZXY100");
        }

        public void Dispose()
        {
            CommsUtils.clearList();
            try { Directory.Delete(stateDir, true); } catch (IOException) { }
        }

        static TouchController Connect(string pid)
        {
            CommsUtils.defineTouchControllerSupport("standard");
            string details = CommsUtils.createListOfConnectedTouchControllers(true).Single(s => s.Contains("pid_" + pid));
            return CommsUtils.getTouchControllerFromListOfConnectedControllers(details);
        }

        [Fact]
        public void ListsBothControllersWithVersionsSerialAndLocation()
        {
            CommsUtils.defineTouchControllerSupport("standard");
            var list = CommsUtils.createListOfConnectedTouchControllers(true);

            Assert.Equal(2, list.Count);
            Assert.Contains(list, s => s.StartsWith("ZXY500") && s.Contains("FW:04.09.30") && s.Contains("(vid_14c8&pid_0016&col04#"));
            Assert.Contains(list, s => s.StartsWith("ZXY100") && s.Contains("FW:501.35") && s.Contains("(vid_14c8&pid_0005&col04#"));
            Assert.All(list, s => Assert.Matches(@"\[sn=[0-9A-F]{24}\] +\[loc=Port_#\d{4}\.Hub_#\d{4}\]", s));
        }

        [Theory]
        [InlineData("0016", TouchController.TouchControllerType.ZXY500, "ZXY500-U-OFF-128-A", "04.09.30")]
        [InlineData("0005", TouchController.TouchControllerType.ZXY100, "ZXY100-U-OFF-64-A", "501.35")]
        public void ConnectsAndReadsTheVersions(string pid, TouchController.TouchControllerType type, string hw, string fw)
        {
            TouchController tc = Connect(pid);

            Assert.Equal(type, tc.touchControllerType);
            Assert.Equal(CommsPort.CommsPortMode.APP, tc.commsPort.commsPortMode);
            Assert.Equal(hw, tc.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID));
            Assert.Equal(fw, tc.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID));
            Assert.True(CommsUtils.IsValidSerialNumber(tc.GetCommsSerialNumber()));
        }

        [Fact]
        public void ConfigParameterSetHereIsReadBackByASecondProcess()
        {
            TouchController tc = Connect("0016");
            Assert.NotEqual(33, tc.GetConfigParam(45).Value);
            Assert.True(tc.SetConfigParam(45, (ushort)33));
            CommsUtils.clearList();

            Assert.Equal("45=33", RunSecondProcess(
                "Bratetor.SolriTro.CommsUtils.defineTouchControllerSupport(\"standard\");" +
                "var d = Bratetor.SolriTro.CommsUtils.createListOfConnectedTouchControllers(false).Find(s => s.Contains(\"pid_0016\"));" +
                "var tc = Bratetor.SolriTro.CommsUtils.getTouchControllerFromListOfConnectedControllers(d);" +
                "System.Console.WriteLine(\"45=\" + tc.GetConfigParam(45).Value);"));
        }

        [Fact]
        public void RawDataStreamsWhileRawDataModeIsOn()
        {
            TouchController tc = Connect("0016");
            int packets = 0;
            tc.rawDataPacketEvent += (s, e) => Interlocked.Increment(ref packets);

            Assert.True(tc.SetRawDataMode(true));
            Thread.Sleep(100);
            Interlocked.Exchange(ref packets, 0);
            for (int i = 0; i < 100 && packets == 0; i++) Thread.Sleep(20);
            tc.SetRawDataMode(false);

            Assert.True(packets > 0);
        }

        [Fact]
        public void ReadsAStatusValue()
        {
            TouchController tc = Connect("0016");

            Assert.Equal(80, tc.GetStatusValue((byte)MultiTouchController.StatusValueIds.STATUS_VALUE_ID__NUM_X_WIRES).Value);
        }

        [Fact]
        public void ResetIsAnsweredAndTheControllerComesBack()
        {
            TouchController tc = Connect("0005");

            Assert.True(tc.ResetController());
            CommsUtils.clearList();
            Thread.Sleep(1500);
            Assert.NotNull(Connect("0005"));
        }

        // Runs the stand-in's command (zystub unplug|plug|finger …) against the simulated controllers of this process's ZYSTUB_DIR
        internal static void Zystub(string args)
        {
            Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "zystub"), args) { UseShellExecute = false }).WaitForExit();
        }

        // A ZXY500 firmware image (.zyf) of random bytes that ends in its CRC-16 (CCITT), as the bootloader checks it
        internal static string WriteFirmwareImage(string folder)
        {
            string file = Path.Combine(folder, "ZXY500_128w_04.09.31.zyf");
            byte[] image = new byte[3000];
            new Random(1).NextBytes(image);
            ushort crc = 0;
            for (int i = 0; i < image.Length - 4; i++)
            {
                crc ^= (ushort)(image[i] << 8);
                for (int k = 0; k < 8; k++) crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            image[2998] = (byte)crc;
            image[2999] = (byte)(crc >> 8);
            File.WriteAllBytes(file, image);
            return file;
        }

        [Fact]
        public void FirmwareDownloadThroughTheBootloaderSucceeds()
        {
            TouchController tc = Connect("0016");
            string file = WriteFirmwareImage(stateDir);

            Assert.Equal("", FirmwareUpdate.FirmwareUpdate_FileChecks(file, ref tc));
            FirmwareUpdate.runFirmwareUpdate(file, ref tc);
            Stopwatch timer = Stopwatch.StartNew();
            while (FirmwareUpdate.bFirmwareUpdateInProgress && timer.Elapsed.TotalSeconds < 90)
                Thread.Sleep(200);

            Assert.Equal("Update Successful.", FirmwareUpdate.Progress.Message);
        }

        /// <summary>Compiles and runs a small program against the library in a process of its own.</summary>
        string RunSecondProcess(string body)
        {
            string dir = Path.GetDirectoryName(typeof(CommsUtils).Assembly.Location);
            string source = Path.Combine(stateDir, "second.cs"), exe = Path.Combine(dir, "second-" + Guid.NewGuid().ToString("N") + ".exe");
            File.WriteAllText(source, "class P { static void Main() { " + body + " System.Environment.Exit(0); } }");
            try
            {
                Assert.Equal("", Run("mcs", "-out:\"" + exe + "\" -r:\"" + Path.Combine(dir, "Bratetor.SolriTro.dll") + "\" \"" + source + "\"").Item2);
                return Run("mono", "\"" + exe + "\"").Item1.Trim();
            }
            finally
            {
                File.Delete(exe);
            }
        }

        static Tuple<string, string> Run(string program, string arguments)
        {
            var info = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd(), errors = p.StandardError.ReadToEnd();
                p.WaitForExit();
                return Tuple.Create(output, p.ExitCode == 0 ? "" : errors + output);
            }
        }
    }
}
