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
using SelsaRex::WelleRel.Presenters;

namespace Bratetor.Tests
{
    // SelsaRex (GUI): its start (ProgramGUI), GUI_CommandHandler and main window, against the simulated controllers
    [Collection("simulated controllers")]
    public partial class SelsaRexTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "selsarex_" + Guid.NewGuid().ToString("N"));

        public SelsaRexTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("ZYSTUB_DIR", dir);
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY500");
            CommsUtils.clearList();   // a fresh process holds no controllers from an earlier window
            CommsUtils.defineTouchControllerSupport(GlobalParameters.controllerSupportMode);
            foreach (var f in typeof(MVPContainer).GetFields()) f.SetValue(null, null);   // each run of the program starts without a window (nor its tabs' views)
            GlobalParameters.mainForm = null;
            GlobalParameters.exitTriggered = false;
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
        public void Job10_TestSensorDrawsTheRawData()
        {
            Run(tc =>
            {
                RawDataView raw = Open<RawDataView>();
                System.Threading.Thread.Sleep(1500);
                Application.DoEvents();
                Assert.True(HeatMapColours(raw) > 2);
            }, "Test_Sensor");
        }

        [Fact]
        public void Job11_24_ForcePressureAddsThePressureSensingTab()
        {
            try
            {
                // the tab stands when the controller reports pressure sensing (the simulated ZXY500 does not)
                Run(tc => Assert.Equal(tc.PressureSensing_isSupported, Main().ManualSetup_TabControl.TabPages.Contains(Main().PressureSensing_TabPage)), "Force", "Mode=PRESSURE");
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
        public void Job21_SuggestedValueTableForTheConnectedController()
        {
            string sensitivity = null;
            Run(tc =>
            {
                sensitivity = new SensitivitySuggestedValuesReader(SensitivitySuggestedValuesReader.SuggestedValueType.ActivationThreshold).GetSuggestedValuesTable(GlobalParameters.controller);
            });
            Assert.Contains("4mm\t50\t35", sensitivity);
        }

        [Fact]
        public void Job20_ControllerOptionsSaveChangeLoadRestoreEqualiseModes()
        {
            // the ZXY100 has the fewest settings to load, and the mouse and point-and-click modes
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY100");
            string file = Path.Combine(dir, "settings.zys");
            var seen = new List<int>();
            Run(tc =>
            {
                ControllerOptionsPresenter options = MVPContainer.ControllerOptions_Presenter;
                Action<int> add = p => seen.Add(tc.GetConfigParam((byte)p).Value);
                add(0);
                options.OnSaveConfiguration(tc, file);
                options.OnIncreaseThreshold(tc);
                add(0);
                options.OnLoadConfiguration(tc, file);
                add(0);
                options.OnMouseModeChanged(tc, true);
                options.OnPointClickModeChanged(tc, true);
                add(0);
                add(18);
                options.OnRestoreFactoryDefaults(tc, DialogResult.OK);
                add(0);
                add(18);
                int equalisations = tc.GetStatusValue(0x14).Value;
                options.OnForceEqualize(tc);
                seen.Add(tc.GetStatusValue(0x14).Value - equalisations);
            });
            Assert.Equal(new[] { 1, 2, 1, 0, 1, 1, 0, 1 }, seen);
            Assert.Contains("CONFIG 00 0001", File.ReadAllText(file));
        }

        [Fact]
        public void Job18_FirmwareUpdateTabFlashesAZyfWithProgress()
        {
            string file = LibraryUsbControllerTests.WriteFirmwareImage(dir);
            bool done = false;
            int progress = 0;
            Run(tc =>
            {
                done = MVPContainer.FirmwareUpdate_Presenter.PerformFirmwareUpdate(tc, file, DialogResult.OK);
                progress = ((I_FirmwareUpdateView)MVPContainer.FirmwareUpdate_View).FirmwareUpdate_ProgressBar.Value;
                GlobalParameters.mainForm.EnableForm();   // as OnFirmwareUpdate does after the update
                GlobalParameters.disableChangesToGUI = false;
            });
            Assert.True(done);
            Assert.Equal("Update Successful.", FirmwareUpdate.Progress.Message);
            Assert.True(progress > 0);
        }

        [Fact]
        public void Job22_23_InvertXReachesTheControllerAndThePalmTableIsFilled()
        {
            string palm = null;
            int invertX = -1;
            Run(tc =>
            {
                ((I_AxisOptionsView)MVPContainer.AxisOptions_View).InvertXAxis_CheckBox.Checked = true;
                invertX = tc.GetConfigParam(2).Value;
                palm = new PalmRejectionSuggestedValuesReader(PalmRejectionSuggestedValuesReader.SuggestedValueType.PalmRejection).GetSuggestedValuesTable(GlobalParameters.controller);
            });
            Assert.Equal(1, invertX);
            Assert.Contains("Low\t  2\t  3", palm);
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
