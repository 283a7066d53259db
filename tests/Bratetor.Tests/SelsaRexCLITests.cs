extern alias SelsaRexCLI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;
using SelsaRexCLI::WelleRel;

namespace Bratetor.Tests
{
    // SelsaRexCLI's start (ProgramCLI) and its CLI_CommandHandler, against the simulated controllers
    [Collection("simulated controllers")]
    public partial class SelsaRexCLITests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "selsarexcli_" + Guid.NewGuid().ToString("N"));

        public SelsaRexCLITests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("ZYSTUB_DIR", dir);
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY500 ZXY100");
            Bratetor.SolriTro.CommsUtils.defineTouchControllerSupport(GlobalParameters.controllerSupportMode);
        }

        public void Dispose() { Directory.Delete(dir, true); }

        // Runs a command line the way ProgramCLI.Main does, and returns what it printed
        static string Run(params string[] args)
        {
            List<string> container = new List<string>(args);
            CommsDetails cd = ProgramCLI.ArgumentsHandler(args, container, new CommsDetails { type = "USB", cmd = "", deviceDetails = "" });
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try { ProgramCLI.ExecuteArguments(new CLI_CommandHandler(cd), args, container, cd); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        // Starts a program (exe and its command line) as its own process, on this test's simulated controllers, in this test's folder
        Process StartProgram(string exeAndArgs)
        {
            string[] split = exeAndArgs.Split(new[] { ' ' }, 2);
            var psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, split[0]), split[1]) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
            psi.EnvironmentVariables["ZYSTUB_DIR"] = dir;
            return Process.Start(psi);
        }

        [Fact]
        public void Job30_LoneFilesMapToTheirCommandsAndHelpListsTheCLICommands()
        {
            List<string> zyf = new List<string> { "ZXY100_FW_501.36.zyf" };
            Assert.Equal("FIRMWARE_UPDATE", ProgramCLI.ArgumentsHandler(zyf.ToArray(), zyf, new CommsDetails()).cmd);
            List<string> zys = new List<string> { "settings.zys" };
            Assert.Equal("LOAD", ProgramCLI.ArgumentsHandler(zys.ToArray(), zys, new CommsDetails()).cmd);

            string help = Run("help");
            Assert.Contains("Firmware_Update", help);
            Assert.Contains("Clone", help);
        }

        [Fact]
        public void Job31_SetThenGetInANewRunThroughTheUSBCommand()
        {
            Run("USB", "Controller=ZXY500", "Set", "6", "7");
            Assert.Contains("6'd (0x06) = 7'd", Run("USB", "Controller=ZXY500", "Get", "6"));

            // a file name keeps its case from the command line to the file written
            string file = Path.Combine(dir, "Saved.zys");
            Run("USB", "Controller=ZXY500", "Save", file);
            Assert.True(File.Exists(file));
        }

        [Fact]
        public void Job32_CloneInitWritesCloneIniAndOneSettingsFilePerController()
        {
            string folder = "clone_" + Path.GetFileName(dir);
            string data = Path.Combine(Path.GetDirectoryName(typeof(CLI_CommandHandler).Assembly.Location), folder);
            try
            {
                Run("clone", "INIT", folder);
                Assert.Contains("[DisplayBindings]", File.ReadAllText(Path.Combine(data, "clone.ini")));
                Assert.Equal(2, Directory.GetFiles(data, "cloneSettingsFile_*.zys").Length);
            }
            finally { if (Directory.Exists(data)) Directory.Delete(data, true); }
        }

        [Fact]
        public void Job33_MigrateReadsTheControllersOfATbupddIni()
        {
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(dir);
            try
            {
                System.Drawing.Rectangle desk = System.Windows.Forms.SystemInformation.VirtualScreen;
                List<string> ini = new List<string> { "[updd]", "primary monitor left=0x0", "primary monitor top=0x0", "[updd\\parameters]", "monitorsetupmetrics=0:0:" + (desk.Height - 1) + ":" + (desk.Width - 1), "[updd\\parameters\\1]" };
                foreach (string key in IniControllerData.keyList) { ini.Add(key + "=0x1"); }
                File.WriteAllLines("tbupdd.ini", ini);

                Migrate migrate = new Migrate(new[] { "MIGRATE", "tbupdd.ini" });
                Assert.True(migrate.initLogFile());
                Assert.True(migrate.CheckIniAvailable());
                Assert.True(migrate.Parse());

                // the report lists the screens (each one's orientation from its settings) and the controllers;
                // the INI's one controller is logically deleted, so there is nothing to migrate
                StringWriter report = new StringWriter();
                TextWriter console = Console.Out;
                Console.SetOut(report);
                try { Assert.False(migrate.MakeInitialReport()); }
                finally { Console.SetOut(console); }
                Assert.Contains("Desktop Area Match", report.ToString());
                Assert.Contains("Found 1 ZXY100 controllers", report.ToString());
            }
            finally { Directory.SetCurrentDirectory(cwd); }
        }
    }
}
