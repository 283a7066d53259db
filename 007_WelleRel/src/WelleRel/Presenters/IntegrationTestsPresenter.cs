/*
 * Runs integration tests on a touch controller and manages the exit afterwards. The controller
 * type picks a test model, and a 1 s timer drives the model's state machine through
 * OnIntegrationTestsTimer_Tick until it returns 255. Then a 100 ms exit timer shows completion and
 * saves a text log plus a configuration file. After saving, the sequence waits for ESC or a
 * two-second touch, or exits at once in Silent mode or for the PELDANO_ARC customization. ExitForm
 * restores normal data mode, reports where the results were saved, and clears runningTests, which
 * stops the exit timer re-arming.
 */
using System;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WelleRel.Models;
using WelleRel.Views;
using Bratetor.SolriTro;

namespace WelleRel.Presenters
{
    public class IntegrationTestsPresenter
    {
        private readonly I_IntegrationTestsView view;
        /// <summary>
        /// Counts 100 ms exit ticks. In WAIT_FOR_TOUCH it counts consecutive touched ticks, so 20
        /// means a hold of about two seconds.
        /// </summary>
        private ushort exitCounter_100ms = (ushort)0;
        /// <summary>
        /// Empty until SAVE_RESULTS stores the log folder. ExitForm shows its message only when
        /// this is non-empty.
        /// </summary>
        private String resultsLocation = "";
        private Screen TargetScreen;
        private IntegrationTests iTests;
        private TouchController touchController;
        private IntegrationTestStates exitState;
        private RunMode functionMode;
        /// <summary>
        /// True from OnLoadIntegrationTests until ExitForm.
        /// </summary>
        private bool runningTests;

        public IntegrationTestsPresenter(I_IntegrationTestsView _view, TouchController _touchController, RunMode _runMode = RunMode.Standard)
        {
            view = _view;
            view.Presenter = this;
            functionMode = _runMode;
            touchController = _touchController;
            InitialiseGUI(_touchController);
        }

        public void InitialiseGUI(TouchController _touchController)
        {
            // Resets the shared test state before a new test model is created.
            IntegrationTest.resetTests();

            view.Bottom_Label.Text = "";
            view.IntegrationTestsCentre_Panel.Visible = false;

            iTests = null;

         // ZXY150, ZXY200, ZXY300 and ZXY500 share the MT tests. Other types leave iTests null, in
         // which case OnLoadIntegrationTests does not start the timer.
         switch (_touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    this.iTests = new IntegrationTests_ZXY100(_touchController);
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    this.iTests = new IntegrationTests_ZXY110(_touchController);
                    break;
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    this.iTests = new IntegrationTests_MT(_touchController);
                    break;
                default:
                    this.iTests = null;
                    break;
            }
            CentreGraphics();
        }

        public bool isTestsRunning()
        {
            return this.runningTests;
        }

        public void OnLoadIntegrationTests()
        {
            if (iTests != null)
            {
                this.runningTests = true;
                iTests.initStateMachine();
                iTests.initDisplay(view.IntegrationTestsCentre_Panel);
                // Each test step runs on a 1000 ms timer tick.
                view.IntegrationTests_Timer.Interval = 1000;
                view.IntegrationTests_Timer.Enabled = true;
            }
            CentreGraphics();
        }

        public string GetTestResultString()
        {
            // The report starts with two blank lines. Then come aligned label/value lines for
            // software, hardware, firmware, bootloader and controller ID, and finally the test
            // model's own results.
            StringBuilder sb = new StringBuilder("\r\n\r\n");
            sb.Append("SelsaRex               : " + BuildData_SelsaRex.InLineVersion() + "\r\n");
            sb.Append("\r\n");
            sb.Append("Hardware               : ");
            sb.Append(touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID) + "\r\n");
            sb.Append("Firmware               : ");
            sb.Append(touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID) + "\r\n");
            sb.Append("Firmware Customization : ");
            sb.Append(touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID) + "\r\n");
            sb.Append("Bootloader Firmware    : ");
            sb.Append(touchController.GetVersionStringId(VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID) + "\r\n");
            sb.Append("ControllerID           : ");
            sb.Append(touchController.UniqueProcessorID);
            sb.Append("\r\n");
            sb.Append("\r\n");
            
            sb.Append(iTests.GetTestResultString());            
            return sb.ToString();
        }

        public IntegrationTestDetails[] GetTestResults()
        {
            return iTests.GetTestResults();
        }

        public void OnExitTouch()
        {
            if (this.exitState != IntegrationTestStates.WAIT_FOR_TOUCH)
                return;
            this.ExitForm();
        }
        
        public void ExitForm()
        {
            view.ExitStateMachine_Timer.Enabled = false;
            // Without a comms port, raw-mode reset and the results message are both skipped.
            if (touchController.commsPort != null)
            {

                // Takes the controller out of raw data mode if the tests left it there.
                switch (touchController.rawDataState)
                {
                    case TouchController.RawDataState.RawDataMode:
                        touchController.SetRawDataMode(false);
                        break;
                    default:
                        break;
                }

                // The folder message appears only after results were saved, and never for
                // PELDANO_ARC or in Silent mode.
                if (resultsLocation != "" && Customizations.thisCustomization != Customizations.CustomizationOptions.PELDANO_ARC
                    && functionMode != RunMode.Silent)
                    MessageBox.Show("Detailed results of the Integration Tests have been saved to the folder:\n\n" +
                    "'" + resultsLocation + "'");
            }
            // Cleared before closing, so any further exit tick returns before re-arming the timer.
            this.runningTests = false;
            view.IntegrationTests_Form.Close();
        }

        private void CentreGraphics()
        {
            int Xoffset;
            int Yoffset;

            // Centres the panel horizontally and places it a tenth of the spare height down. For
            // example, a 1000-high form and a 600-high panel give Y = 40.
            Xoffset = (view.IntegrationTests_Form.Size.Width - view.IntegrationTestsCentre_Panel.Size.Width) / 2;
            Yoffset = (view.IntegrationTests_Form.Height - view.IntegrationTestsCentre_Panel.Size.Height) / 10;
            view.IntegrationTestsCentre_Panel.Location = new Point(Xoffset, Yoffset);
            view.IntegrationTestsCentre_Panel.Visible = true;

            // Centres both labels horizontally within the panel, keeping their current Y.
            Xoffset = (view.IntegrationTestsCentre_Panel.Size.Width - view.Top_Label.Size.Width) / 2;
            Yoffset = view.Top_Label.Location.Y;
            view.Top_Label.Location = new Point(Xoffset, Yoffset);

            Xoffset = (view.IntegrationTestsCentre_Panel.Size.Width - view.Bottom_Label.Size.Width) / 2;
            Yoffset = view.Bottom_Label.Location.Y;
            view.Bottom_Label.Location = new Point(Xoffset, Yoffset);
        }

        private void StartStateMachine(ref Panel _IntegrationPanel)
        {
            // A missing or UNKNOWN controller shows a comms failure and goes straight to the exit
            // sequence.
            if (touchController == null || touchController.touchControllerType == TouchController.TouchControllerType.UNKNOWN)
            {
                view.Bottom_Label.Text = @"COMMS FAILURE - press ""ESC"" key";
                view.Bottom_Label.ForeColor = Color.Red;
                ExitStateMachine();
                return;
            }
            CentreGraphics();
            int returnValue = iTests.runStateMachineForIntegrationTests(ref _IntegrationPanel);
            // A return of 255 from the test state machine means the tests are finished.
            if (returnValue == 255)
                ExitStateMachine();
        }

        private void ExitStateMachine()
        {
            // Stopping the test timer here keeps this method from running again through the test
            // timer, so the Tick handler is normally added once.
            view.IntegrationTests_Timer.Enabled = false;
            view.ExitStateMachine_Timer.Interval = 100;
            view.ExitStateMachine_Timer.Enabled = true;
            view.ExitStateMachine_Timer.Tick += OnExitStateMachineTimer_Tick;
            view.ExitStateMachine_Timer.Start();
            exitState = IntegrationTestStates.INIT;
        }

        public void OnIntegrationTestsTimer_Tick(ref Panel _IntegrationPanel)
        {
            StartStateMachine(ref _IntegrationPanel);
        }

        private void OnExitStateMachineTimer_Tick(object sender, EventArgs e)
        {
            // Without a comms port, the handler returns before disabling the timer, so the timer
            // keeps ticking and nothing else happens.
            if (touchController.commsPort == null)
                return;
            view.ExitStateMachine_Timer.Enabled = false;
            // The counter is not reset before INIT. It is cleared only after saving and on each
            // untouched tick.
            ++exitCounter_100ms;
            switch (exitState)
            {
                case IntegrationTestStates.INIT:
                    view.Top_Label.ForeColor = Color.Green;
                    view.Top_Label.Text = "Integration Tests Complete";
                    // INIT shows the completion text for one tick. Saving happens on the next
                    // tick.
                    exitState = IntegrationTestStates.SAVE_RESULTS;
                    break;
                case IntegrationTestStates.SAVE_RESULTS:
                {
                    view.Bottom_Label.Text = "Saving test results ...";

                    // Writes to a log named IntegrationTestResults, with console output,
                    // milliseconds and timestamps turned off.
                    ZyLogFile logFile = new ZyLogFile("IntegrationTestResults");
                    logFile.enableConsoleOutput(false);
                    logFile.enableMilliSeconds(false);
                    logFile.enableTimeStamps(false);
                    
                    if (System.IO.File.Exists(logFile.logFilePath))
                    {
                        var info = new System.IO.FileInfo(logFile.logFilePath);
                     
                        // An existing log over 1 MiB (1024 × 1024 bytes) is deleted, and the UI
                        // thread then sleeps for 3 s before the new header is written.
                        if (info.Length > 1024 * 1024) //1 Megabyte file
                        {
                                System.IO.File.Delete(logFile.logFilePath);
                                Thread.Sleep(3000);
                        }
                    }
                
                    logFile.LogHeader("Results of Integration Tests");
                    String s = GetTestResultString();
                    logFile.Write(s);

                    SaveConfigurationFile saveConfigurationFile = new SaveConfigurationFile(ref this.touchController);
                    // The configuration file sits next to the log, with .zys in place of .log.
                    saveConfigurationFile.setFilename(logFile.logFilePath.Replace(".log", ".zys"));
                    saveConfigurationFile.saveConfiguration();
                    int progress;

                    // Polls the save every 100 ms. DoEvents lets the progress label repaint while
                    // this loop blocks the handler. The loop ends only when progress reaches 100.
                    do
                    {
                        progress = saveConfigurationFile.GetProgress();
                        view.Bottom_Label.Text = "Saving test results ... " + progress.ToString("D2") + "% complete";
                        Application.DoEvents();                                               
                        Thread.Sleep(100);
                    } while (progress < 100);
                    saveConfigurationFile = null;
                    // Recording the folder here is what makes ExitForm show the saved-results
                    // message.
                    this.resultsLocation = System.IO.Path.GetDirectoryName(logFile.logFilePath);
                    // Resets the counter so that hold timing for WAIT_FOR_TOUCH starts from zero.
                    exitCounter_100ms = (ushort)0;
                    exitState = IntegrationTestStates.WAIT_FOR_TOUCH;
                    break;
    
                }
                case IntegrationTestStates.WAIT_FOR_TOUCH:
                    // PELDANO_ARC exits as soon as saving is done, without waiting for input.
                    if (Customizations.thisCustomization == Customizations.CustomizationOptions.PELDANO_ARC)
                    {
                        ExitForm();
                    }
                    else
                    {
                        switch (functionMode)
                        {
                            case RunMode.Standard:
                                view.Bottom_Label.Text = @"Tests completed, press ""ESC"" key or touch and hold to exit";
                                view.Bottom_Label.ForeColor = Color.Green;
                                // Twenty consecutive touched ticks of 100 ms close the form. Any
                                // untouched tick resets the count to 0.
                                if (touchController.isTouched())
                                {
                                    if (exitCounter_100ms >= 20)
                                    {
                                        view.ExitStateMachine_Timer.Enabled = false;
                                        ExitForm();
                                    }
                                }else
                                    exitCounter_100ms = (ushort)0;
                                break;
                            // Silent and any other non-Standard mode exit immediately.
                            default:
                                  ExitForm();
                                  break;
                        }
                    }
                    break;
            }
            // After ExitForm, runningTests is false, so the timer is left off.
            if (!this.runningTests)
                return;
            // Recentres the panel and labels after their text changes, then re-arms the timer for
            // the next 100 ms tick.
            CentreGraphics();
            view.ExitStateMachine_Timer.Enabled = true;
        }

        internal void SetScreen(Screen _thisScreen)
        {
            this.TargetScreen = _thisScreen;
            // Moves the form to the target screen's top-left corner and then maximises it, so it
            // fills that screen.
            view.IntegrationTests_Form.Location = new Point(this.TargetScreen.Bounds.Left, this.TargetScreen.Bounds.Top);
            view.IntegrationTests_Form.WindowState = System.Windows.Forms.FormWindowState.Maximized;            
        }
    }
}
