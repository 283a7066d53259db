extern alias SelsaRexCLI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Bratetor.SolriTro;
using Xunit;
using SelsaRexCLI::WelleRel;

namespace Bratetor.Tests
{
    // Save with no name, the legacy COM<n> first argument, FWU, a controller's USB serial number, migrate, the exit after LS
    public partial class SelsaRexCLITests
    {
        [Fact]
        public void SaveWithNoNameWritesTheDefaultFile()
        {
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(dir);
            try { Assert.Contains("saved (", Run("USB", "Controller=ZXY500", "Save")); }
            finally { Directory.SetCurrentDirectory(cwd); }
            Assert.Single(Directory.GetFiles(dir, "ZXY500__*.zys"));
        }

        [Fact]
        public void FwuUpdatesTheFirmware()
        {
            Assert.Contains("Update Successful", Run("USB", "Controller=ZXY500", "FWU", LibraryUsbControllerTests.WriteFirmwareImage(dir)));
        }

        // Mono lists no COM<n>, so the serial connect ends in "Specified device not found" (101) once it has tried the port
        [Fact]
        public void LegacyComFirstArgumentReachesTheSerialConnect()
        {
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "none");   // no USB controller, so no listener loops run as it exits (README: Mono's exit)
            foreach (string exeAndArgs in new[] { "SelsaRexCLI.exe COM97 GET 0", "SelsaRex.exe COM98 V", "SelsaRex.exe SERIAL=COM99 V" })
            {
                using (Process p = StartProgram(exeAndArgs))
                {
                    string output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    Assert.True(p.ExitCode == 101 && output.Contains("Specified device not found"), exeAndArgs + ": " + p.ExitCode + " " + output);
                }
            }
        }

        // SelsaRex's USB Index past the listed controllers is refused (112), not swapped for the first controller
        [Fact]
        public void Job04_SelsaRexRefusesAUsbIndexPastTheList()
        {
            using (Process p = StartProgram("SelsaRex.exe USB Index=3 V"))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 112 && !output.Contains("Serial Number"), p.ExitCode + " " + output);
            }
        }

        // LS exits with the listing's controllers connected: every run ends (Mono's exit could hang on their listener loops)
        [Fact]
        public void ListEndsWithTheListingsControllersConnected()
        {
            List<Process> runs = new List<Process>();
            for (int i = 0; i < 6; i++) runs.Add(StartProgram("SelsaRexCLI.exe LS"));
            foreach (Process p in runs)
            {
                bool ended = p.WaitForExit(40000);
                if (!ended) p.Kill();
                Assert.True(ended && p.ExitCode == 0, "SelsaRexCLI.exe LS " + (ended ? "ended " + p.ExitCode : "still running"));
            }
        }

        // clone INIT / APPLY look a controller's USB serial number and device path up through these two
        [Fact]
        public void UsbSerialNumberAndDevicePathOfAController()
        {
            string zxy500 = CommsUtils.createListOfConnectedTouchControllers(true).Find(s => s.StartsWith("ZXY500"));
            string sn = Regex.Match(zxy500, @"\[sn=(\w+)\]").Groups[1].Value;
            string path = new Win32HIDDevice(0, 0, 0, "hid#vid_14c8&pid_0016&col04").GetDeviceInstanceIdString(sn);
            Assert.Contains("hid#vid_14c8&pid_0016&col04#", path);
            Assert.Equal(sn, new Win32HIDDevice().GetUSBSerialNumberString(path));
        }

        [Fact]
        public void MigrateOnALiveZxy100RunsToItsEnd()
        {
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY100");
            string sn = Regex.Match(CommsUtils.createListOfConnectedTouchControllers(true)[0], @"\[sn=(\w+)\]").Groups[1].Value;
            CommsUtils.clearList();
            CommsUtils.defineTouchControllerSupport(GlobalParameters.controllerSupportMode);
            // firmware 556.21 (built-in on-board calibration): migrate restores the defaults and binds the display
            string state = Path.Combine(dir, "ZXY100_1.state");
            File.WriteAllBytes(state, Encoding.ASCII.GetBytes(Encoding.ASCII.GetString(File.ReadAllBytes(state)).Replace("501.35", "556.21")));
            File.WriteAllText(Path.Combine(dir, "ZXY100_FWU_APPFW_556.21_391F.zyf"), "");

            System.Drawing.Rectangle desk = System.Windows.Forms.SystemInformation.VirtualScreen;
            List<string> ini = new List<string> { "[updd]", "primary monitor left=0x0", "primary monitor top=0x0", "[updd\\parameters]", "monitorsetupmetrics=0:0:" + (desk.Height - 1) + ":" + (desk.Width - 1), "[updd\\parameters\\1]" };
            Dictionary<string, string> values = new Dictionary<string, string> { { "controllerbindkey", "USB:0x14c8:0x0005:0:0:" + sn }, { "logical desktop segment", "Whole desktop" }, { "logically deleted", "0x0" }, { "rotate", "0x0" }, { "calibration points", "0x2" } };
            foreach (string key in IniControllerData.keyList) { ini.Add(key + "=" + (values.ContainsKey(key) ? values[key] : "0x1")); }
            File.WriteAllLines(Path.Combine(dir, "tbupdd.ini"), ini);

            // in a process of its own, as Migrate keeps the INI's folder for the process
            var psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelsaRexCLI.exe"), "migrate tbupdd.ini") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
            psi.EnvironmentVariables["ZYSTUB_DIR"] = dir;
            string output;
            using (Process p = Process.Start(psi)) { output = p.StandardOutput.ReadToEnd(); p.WaitForExit(); }
            Assert.Contains("Matches SerialNo " + sn, output);
            Assert.Contains("RestoreDefaults", output);
            Assert.Contains("STEP3:", output);
            Assert.Contains("END-MIGRATION-RUN", output);
        }
    }
}
