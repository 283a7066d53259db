extern alias SelsaRex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bratetor.SolriTro;
using Xunit;
using SelsaRex::WelleRel;
using SelsaRex::WelleRel.Views;

namespace Bratetor.Tests
{
    // SelsaRex (GUI): its start (ProgramGUI), GUI_CommandHandler and main window, against the simulated controllers
    [Collection("simulated controllers")]
    public class SelsaRexTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "selsarex_" + Guid.NewGuid().ToString("N"));

        public SelsaRexTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("ZYSTUB_DIR", dir);
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY500");
            CommsUtils.defineTouchControllerSupport(GlobalParameters.controllerSupportMode);
        }

        public void Dispose() { Directory.Delete(dir, true); }

        static CommsDetails Details() { return new CommsDetails { adjustCommandLine = false, enableMultiDisp = true, type = "USB", cmd = "", deviceDetails = "", exitCode = ExitType.Unknown }; }

        // Runs a command line the way ProgramGUI.Main does; body runs inside the window the command opens, which then closes
        static string Run(Action<TouchController> body, params string[] args)
        {
            List<string> container = new List<string>(args);
            CommsDetails cd = ProgramGUI.ArgumentsHandler(args, container, Details());
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try { InWindow(body, () => { if (!ProgramGUI.ExecuteArguments(new GUI_CommandHandler(cd), container, cd)) ProgramGUI.InitialiseApplication(cd); }); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        static string Run(params string[] args) { return Run(null, args); }

        static void InWindow(Action<TouchController> body, Action start)
        {
            Exception error = null;
            MVPContainer.AboutPage_Presenter = null;
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                if (MVPContainer.AboutPage_Presenter == null || GlobalParameters.controller == null || !GlobalParameters.controller.isConnected) return;
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null) { Boxes.Add(box.Controls.Cast<Control>().Aggregate(box.Text, (t, c) => t + " " + c.Text)); box.DialogResult = DialogResult.OK; return; }
                timer.Stop();
                try { body?.Invoke(GlobalParameters.controller.GetTouchController()); }
                catch (Exception ex) { error = ex; }
                foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
            };
            if (body != null) timer.Start();
            start();
            timer.Dispose();
            if (error != null) throw error;
        }

        static readonly List<string> Boxes = new List<string>();
        static T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().Single(); }
        static MainFormView Main() { return Open<MainFormView>(); }

        [Fact]
        public void Job01_HelpAndCommandHelp()
        {
            Assert.Contains("Force <Override>", Run("H"));
            Assert.Contains("Force <Override>", Run("/?"));
            Assert.Contains("Calibrate Margins=5,5,5,5", Run("Calibrate", "--help"));
        }

        [Fact]
        public void Job02_03_04_VersionsListAndUSBSelection()
        {
            Assert.Contains("Firmware               : 04.09.30", Run("V"));
            string list = Run("LS");
            Assert.Contains("1: ZXY500-U-OFF-128-A", list);
            string sn = list.Substring(list.IndexOf("[sn=") + 4, 24);
            Assert.Contains("Serial Number          : " + sn, Run("USB", "SN=" + sn, "Versions"));
            Assert.Contains("Connected to ZXY500", Run("USB", "Loc=61,1", "V"));
        }

        [Fact]
        public void Job06_BasicSetupOpensItsFullScreenForm()
        {
            BasicSetupView form = null;
            Run(tc => form = Open<BasicSetupView>(), "Basic_Setup");
            Assert.NotNull(form);
        }

        [Fact]
        public void Job07_IntegrationTestsOpenTheirForm()
        {
            IntegrationTestsView form = null;
            Run(tc => form = Open<IntegrationTestsView>(), "Integration_Tests");
            Assert.NotNull(form);
        }

        [Fact]
        public void Job08_CalibrateWithMarginsOpensTheOnBoardCalibration()
        {
            Assert.Contains("with margins (1,2,3,4)", Run(tc => Open<ControllerCalibrationView>(), "Calibrate", "Margins=1,2,3,4"));
        }

        [Fact]
        public void Job10_TestSensorDrawsTheRawData()
        {
            Run(tc =>
            {
                RawDataView raw = Open<RawDataView>();
                System.Threading.Thread.Sleep(1500);
                Application.DoEvents();
                using (var bmp = new System.Drawing.Bitmap(raw.Width, raw.Height))
                {
                    raw.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, raw.Width, raw.Height));
                    Assert.True(Enumerable.Range(0, 50).Select(i => bmp.GetPixel(raw.Width * i / 50, raw.Height / 2)).Distinct().Count() > 2);
                }
            }, "Test_Sensor");
        }

        [Fact]
        public void Job11_24_ForcePressureAddsThePressureSensingTab()
        {
            try
            {
                Run(tc => Assert.Contains(Main().PressureSensing_TabPage, Main().ManualSetup_TabControl.TabPages.Cast<TabPage>()), "Force", "Mode=PRESSURE");
                Assert.True(GlobalParameters.enablePressureSensing);
            }
            finally { GlobalParameters.enablePressureSensing = false; }
        }

        [Fact]
        public void Job12_WUDROpensTheWindowOnTheGivenDevice()
        {
            string device = CommsUtils.createListOfConnectedTouchControllers(false)[0];
            string path = device.Substring(device.IndexOf('('));
            string selected = null;
            Run(tc => selected = GlobalParameters.controller.GetSelectedDevice(), "WUDR", path);
            Assert.Contains(path.ToUpper().Trim('(', ')'), selected.ToUpper());
        }

        [Fact]
        public void Job13_CLIOnlyCommandsPointToSelsaRexCLI()
        {
            Assert.Contains("try using \"SelsaRexCLI\"", Run("Save", "x.zys"));
        }

        [Fact]
        public void Job14_LegacyFirstArgumentsChooseTheConnection()
        {
            CommsDetails cd = Details();
            cd.cmd = "SERIAL=COM3";
            cd = CommsType.FindCommsType(cd);
            Assert.Equal(new object[] { "SERIAL", "COM3", true, false }, new object[] { cd.type, cd.deviceDetails, cd.adjustCommandLine, cd.enableMultiDisp });
            cd = Details();
            cd.cmd = "1WUDR=HID#VID_14C8";
            cd = CommsType.FindCommsType(cd);
            Assert.Equal(new object[] { "HID#VID_14C8", true, true }, new object[] { cd.deviceDetails, cd.trappedMode, cd.enableMultiDisp });
            cd = Details();
            cd.cmd = "COM4";
            Assert.Equal("COM4", CommsType.FindCommsType(cd).deviceDetails);
        }
    }
}
