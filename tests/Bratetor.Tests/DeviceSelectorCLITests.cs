using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using WelleRel;
using Xunit;

namespace Bratetor.Tests
{
    // DeviceSelectorCLI: run as its own process (Main ends with Environment.Exit), or its static steps by reflection.
    public class DeviceSelectorCLITests
    {
        static readonly string Exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "DeviceSelectorCLI.exe");

        // devices: the simulated controllers attached (stubs/), in a state folder of this test run's own.
        static int Run(string exe, string args, out string output, string devices = "none")
        {
            var psi = new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.EnvironmentVariables["ZYSTUB_DIR"] = Path.Combine(Path.GetTempPath(), "zyc" + Process.GetCurrentProcess().Id);
            psi.EnvironmentVariables["ZYSTUB_DEVICES"] = devices;
            using (Process p = Process.Start(psi))
            {
                output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        [Fact]
        public void HelpAndVersionExitZero()
        {
            Assert.True(0 == Run(Exe, "-help", out string help), help);
            Assert.StartsWith("SelsaRexCLI Usage:", help);
            Assert.Equal(0, Run(Exe, "-version", out string version));
            Assert.Contains("DeviceSelectorCLI", version);
            Assert.Contains("Library: " + Bratetor.SolriTro.BuildData.Version, version);
        }

        [Fact]
        public void ListNumbersTheControllersAndNoControllerExits101()
        {
            Assert.Equal(0, Run(Exe, "list", out string list, "ZXY500 ZXY100"));
            Assert.Matches(@"Controller 1 - ZXY100-\S+ +FW:\S+ +\[sn=", list);
            Assert.Contains("Controller 2 - ZXY500", list);
            Assert.DoesNotContain("BLFW", list);
            Assert.Equal(101, Run(Exe, "sn=123 get 1", out string none));
            Assert.Contains("Unable to find any compatible", none);
        }

        // clone goes to bin/A/SelsaRexCLI.exe beside the program, without a device search; the child's
        // output comes back without its timestamp, and its exit code becomes the program's.
        [Fact]
        public void CloneIsHandedOnAndChildOutputAndExitCodeRelayed()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dsc" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(Path.Combine(dir, "bin", "A"));
            foreach (string f in Directory.GetFiles(Path.GetDirectoryName(Exe), "*.dll"))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)), true);
            string exe = Path.Combine(dir, "DeviceSelectorCLI.exe");
            File.Copy(Exe, exe, true);
            string child = Path.Combine(dir, "bin", "A", "SelsaRexCLI.exe");
            File.WriteAllText(child, "#!/bin/sh\necho \"10:11:12.131 - got $*\"\nexit 7\n");
            Process.Start("chmod", "+x " + child).WaitForExit();

            Assert.Equal(7, Run(exe, "clone from=1 save my.zys", out string output));
            Assert.Contains("got CLONE FROM=1 SAVE my.zys", output);
            Assert.DoesNotContain("10:11:12", output);
            Assert.DoesNotContain("Searching", output);
            Directory.Delete(dir, true);
        }

        static string Find(List<string> devices, ref string[] args)
        {
            object[] a = { devices, args };
            var m = typeof(ProgramDeviceSelectorCLI).GetMethod("findDeviceDetails", BindingFlags.NonPublic | BindingFlags.Static);
            string chosen = (string)m.Invoke(null, a);
            args = (string[])a[1];
            return chosen;
        }

        [Fact]
        public void SelectorPicksDeviceAndIsRemovedFromForwardedArguments()
        {
            var one = new List<string> { "ZXY200 [sn=AB12] (hid#vid_14c8&pid_0005#1)" };
            string[] args = { "sn=ab12", "get", "MyIdx" };
            Assert.Equal(one[0], Find(one, ref args));
            Assert.Equal(new[] { "get", "MyIdx" }, args);

            args = new[] { "get", "1" };
            Assert.Equal(one[0], Find(one, ref args));

            args = new[] { "zxy500", "com3", "versions" };
            Assert.Equal("ZXY500 COM3", Find(one, ref args));
            Assert.Equal(new[] { "ZXY500 COM3", "versions" }, args);

            args = new[] { "ZXY100", "COM3", "versions" };
            Assert.Equal("COM3", Find(one, ref args));

            args = new[] { "controller=2", "versions" };
            Assert.StartsWith("ERROR - Unable to find device", Find(one, ref args));
            args = new[] { "sn=ZZ99" };
            Assert.StartsWith("ERROR - Unable to find device", Find(one, ref args));
        }
    }
}
