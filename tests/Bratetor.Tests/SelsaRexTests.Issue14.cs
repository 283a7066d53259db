extern alias SelsaRex;
extern alias SelsaRexCLI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Bratetor.SolriTro;
using Xunit;
using SelsaRex::WelleRel;
using Cli = SelsaRexCLI::WelleRel;

namespace Bratetor.Tests
{
    // Issue 18.2: Touch_Test over serial; issue 14.5: migrate on a live controller (here: its screen match needs
    // the Xinerama screens of this test host, as Multi-Display does)
    public partial class SelsaRexTests
    {
        [Fact]
        public void Issue18_TouchTestOverSerialPassesModelAndPortOnce()
        {
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "bin"));   // holding Applications/ZyTouchTest.exe
                Run(tc =>
                {
                    foreach (string comPort in new[] { "COM7", "COM12" })
                    {
                        typeof(Controller).GetField("comPortFromCommandLine", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GlobalParameters.controller, "ZXY500 " + comPort);   // as "Serial ZXY500 COM<n>" sets it
                        CommsPort port = (CommsPort)Activator.CreateInstance(typeof(CommsPort).Assembly.GetType("Bratetor.SolriTro.CommsPortSerial"), 115200);
                        port.GetType().GetField("serialPort", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(port, new System.IO.Ports.SerialPort(comPort));   // as OpenPort makes it (Mono lists no COM<n> to open)
                        ZXY500 serial = new ZXY500 { touchControllerType = TouchController.TouchControllerType.ZXY500, commsPort = port };
                        serial.zxy500 = serial;   // as CommsUtils makes a serial ZXY500
                        serial.multiTouchController = serial;
                        Process touchTest = MVPContainer.InstallWizard_Presenter.Start_InstallWizard_TouchTest(serial, RunMode.Silent);
                        try { Assert.Equal("SERIAL ZXY500 " + comPort + " BAUD=" + CommsUtils.GetFirmwareBaudRate() + " ", touchTest.StartInfo.Arguments); }
                        finally { if (!touchTest.HasExited) touchTest.Kill(); }
                    }
                });
            }
            finally { Directory.SetCurrentDirectory(cwd); }
        }

        [Fact]
        public void Issue14_MigrateOnALiveZxy100RunsToItsEnd()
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
            foreach (string key in Cli.IniControllerData.keyList) { ini.Add(key + "=" + (values.ContainsKey(key) ? values[key] : "0x1")); }
            File.WriteAllLines(Path.Combine(dir, "tbupdd.ini"), ini);

            string cwd = Directory.GetCurrentDirectory();
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            try
            {
                Directory.SetCurrentDirectory(dir);
                Console.SetOut(output);
                string[] args = { "migrate", "tbupdd.ini" };
                List<string> container = new List<string>(args);
                Cli.CommsDetails cd = Cli.ProgramCLI.ArgumentsHandler(args, container, new Cli.CommsDetails { type = "USB", cmd = "", deviceDetails = "" });
                Cli.ProgramCLI.ExecuteArguments(new Cli.CLI_CommandHandler(cd), args, container, cd);
            }
            finally { Console.SetOut(console); Directory.SetCurrentDirectory(cwd); }
            Assert.Contains("Matches SerialNo " + sn, output.ToString());
            Assert.Contains("RestoreDefaults", output.ToString());
            Assert.Contains("STEP3:", output.ToString());
            Assert.Contains("END-MIGRATION-RUN", output.ToString());
        }
    }
}
