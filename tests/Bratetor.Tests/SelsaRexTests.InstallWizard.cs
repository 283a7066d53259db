extern alias SelsaRex;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using SelsaRex::WelleRel;
using SelsaRex::WelleRel.Models;
using SelsaRex::WelleRel.Views;
using SelsaRex::WelleRel.Presenters;

namespace Bratetor.Tests
{
    // Install wizard: the Basic_Setup / Integration_Tests / Calibrate command lines and the wizard tab of the main window
    public partial class SelsaRexTests
    {
        // Runs a command line that opens no main window; every 300 ms OK is pressed on a message box, else step looks at the
        // open forms; after limit seconds every form is closed (the test then fails on what it did not see)
        static string Drive(Action step, int limit, params string[] args)
        {
            Stopwatch time = Stopwatch.StartNew();
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null) { Boxes.Add(box.Controls.Cast<Control>().Aggregate(box.Text, (t, c) => t + " " + c.Text)); box.DialogResult = DialogResult.OK; }
                else if (time.Elapsed.TotalSeconds > limit) foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                else step();
            };
            timer.Start();
            try { return Run(args); }
            finally { timer.Dispose(); }
        }

        [Fact]
        public void Job06_BasicSetupRunsThroughTheTargetsAndUpdatesTheController()
        {
            string guidance = null;
            int writes = 0;
            string output = Drive(() =>
            {
                BasicSetupView view = Application.OpenForms.OfType<BasicSetupView>().FirstOrDefault();
                if (view == null || guidance != null || !((I_BasicSetupView)view).Guidance_Label.Text.Contains("Basic Setup Complete")) return;
                guidance = ((I_BasicSetupView)view).Guidance_Label.Text;
                writes = GlobalParameters.controller.GetTouchController().GetStatusValue(213).Value;
                view.BeginInvoke((Action)(() => view.BasicSetupForm_KeyDown(view, new KeyEventArgs(Keys.Escape))));
            }, 90, "Basic_Setup");
            Assert.StartsWith("Basic Setup OK Cancel", Boxes.Last());
            Assert.Contains("Controller has been updated", guidance);
            Assert.True(writes > 0);
            Assert.Contains("Basic Setup Ended!", output);
        }
    
        [Fact]
        public void BasicSetupOfAControllerOfNoKnownTypeClosesItsWindowItself()
        {
            // a controller whose type is not known (as one that is lost) has no Basic Setup: the window closes on its first tick
            BasicSetupView view = new BasicSetupView();
            BasicSetupPresenter presenter = new BasicSetupPresenter(view, new Bratetor.SolriTro.ZXY500());
            presenter.SetScreen(Screen.PrimaryScreen);
            bool closedByTest = false;
            Timer timer = new Timer { Interval = 10000 };
            timer.Tick += (s, e) => { closedByTest = true; view.Close(); };
            timer.Start();
            view.ShowDialog();
            timer.Dispose();
            Assert.False(closedByTest);
        }

        [Fact]
        public void Job07_IntegrationTestsPassOnAHealthyControllerAndSaveTheResults()
        {
            IntegrationTestDetails[] results = null;
            DateTime start = DateTime.Now;
            string output = Drive(() =>
            {
                IntegrationTestsView view = Application.OpenForms.OfType<IntegrationTestsView>().FirstOrDefault();
                if (view == null || results != null || !((I_IntegrationTestsView)view).Bottom_Label.Text.Contains("Tests completed")) return;
                results = MVPContainer.InstallWizard_Model.IntegrationTests_Presenter.GetTestResults();
                view.BeginInvoke((Action)(() => MVPContainer.InstallWizard_Model.IntegrationTests_Presenter.ExitForm()));
            }, 60, "Integration_Tests");
            Assert.Equal(new[] { "Sensor Detected", "Sensor Integrity", "Noise Detection", "Frame rate" }, results.Select(r => r.name.Trim()));
            Assert.All(results, r => Assert.Equal(IntegrationTestResult.Pass, r.result));
            Assert.Contains(System.IO.Directory.GetFiles("Logfiles", "*_IntegrationTestResults.zys"), f => System.IO.File.GetLastWriteTime(f) > start);
            Assert.Contains("Integration Tests Ended!", output);
        }

        [Fact]
        public void Job08_CalibrateWithMarginsWritesTheOnBoardCalibration()
        {
            // the simulated finger touches each target in turn; the targets and the points measured go to the controller
            string output = Drive(() => { }, 40, "Calibrate", "Margins=10,10,5,5");
            var tc = GlobalParameters.controller.GetTouchController();
            ushort[] calibration = Enumerable.Range(11, 8).Select(i => tc.GetConfigParam((byte)i).Value).ToArray();
            Assert.Contains("with margins (10,10,5,5)", output);
            Assert.Contains("Calibration Ended!", output);
            Assert.True(calibration[0] > 0 && calibration[0] < calibration[4] && calibration[1] < calibration[5], string.Join(",", calibration));
        }
    
        [Fact]
        public void Job17_InstallWizardCalibratesOnBoardAndShowsTheFailSafeDialog()
        {
            bool[] buttons = null, failSafe = null;
            ushort[] calibration = null;
            Run(tc =>
            {
                I_InstallWizardView wizard = (I_InstallWizardView)MVPContainer.InstallWizard_View;
                buttons = new[] { wizard.IntegrationTests_Button.Enabled, wizard.BasicSetup_Button.Enabled, wizard.Calibrate_Button.Enabled,
                                  wizard.TouchTest_Button.Enabled == System.IO.File.Exists(MVPContainer.InstallWizard_Model.TouchTestExecutable) };
                // step 3 on a ZXY500: on-board calibration, the simulated finger touching each target
                MVPContainer.InstallWizard_Presenter.Start_InstallWizard_Calibrate(tc);
                calibration = Enumerable.Range(11, 8).Select(i => tc.GetConfigParam((byte)i).Value).ToArray();
                // the indicator bar hands a "no sensor" fail-safe to the controller, which opens the dialog over a disabled window
                GlobalParameters.controller.SetFailSafeMode();
                FailSafeView dialog = Open<FailSafeView>();
                failSafe = new[] { Main().Enabled, wizard.Calibrate_Button.Enabled };
                dialog.Close();
                failSafe = failSafe.Concat(new[] { Main().Enabled }).ToArray();
            });
            Assert.Equal(new[] { true, true, true, true }, buttons);
            Assert.True(calibration[0] > 0 && calibration[0] < calibration[4] && calibration[1] < calibration[5], string.Join(",", calibration));
            Assert.Equal(new[] { false, false, true }, failSafe);
        }
    }
}
