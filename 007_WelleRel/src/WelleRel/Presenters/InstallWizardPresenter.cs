/*
 * Drives the install wizard tab for a touch controller. It fills the welcome text, adds the tab
 * page, and decides whether the integration guide panel and the four step buttons (integration
 * tests, basic setup, calibrate, touch test) are usable for the current controller, operating
 * system and user rights. Each Start_ method runs only while its button is enabled, disables the
 * buttons through EnableButtons while the step runs, and normally re-enables them afterwards.
 * OnActuateKeyCode maps the G and digit keys onto the same methods. The dialog steps set
 * GlobalParameters.pausePolling and no_GetFields around a modal dialog whose view and presenter
 * are kept on the model and cleared when it closes. The touch test runs an external executable,
 * releasing a serial port first and reconnecting once the process exits.
 */
using System;
using System.Drawing;
using WelleRel.Models;
using WelleRel.Views;
using System.IO;
using System.Windows.Forms;
using Bratetor.SolriTro;
using System.Diagnostics;

namespace WelleRel.Presenters
{
    public class InstallWizardPresenter
    {
        private readonly I_InstallWizardView view;
        private readonly I_InstallWizardModel model;
        /// <summary>
        /// Limits the serial-controller warning to one showing per presenter instance; nothing in
        /// this class sets it back to false.
        /// </summary>
        private bool hasDisplayedSerialWarning = false;

        /// <summary>
        /// Registers itself as the view's presenter so the view can call back into these methods.
        /// </summary>
        public InstallWizardPresenter(I_InstallWizardView _view, I_InstallWizardModel _model)
        {
            this.view = _view;
            this.model = _model;
            this.view.Presenter = this;
        }

        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage, TouchController _touchController)
        {
            // ZXYBC1 controllers leave the wizard out entirely: no welcome text, no tab page and
            // no soft keys.
            if(_touchController.touchControllerType == TouchController.TouchControllerType.ZXYBC1)
            {
                return;
            }

            view.Welcome_Message = model.GetWelcomeMessage(_touchController.touchControllerType);
            view.Welcome_ForeColor = System.Drawing.Color.Black;

            //Add tab page
            _tabControl.TabPages.Add(_tabPage);

            //Enable Buttons
            EnableButtons(true, _touchController);
            // The guide panel is shown only when the model's guide file exists on disk.
            InitialiseIntegrationGuide(view.IntegrationGuide_Panel);

			// Soft keys are registered only when the soft-key helper exists. Only the guide gets a
			// real shortcut key (G); the numbered steps use Keys.None, and their digit keys are
			// handled in OnActuateKeyCode.
			if (GlobalParameters.softKeys != null)
			{

				//Integration Guide
				GlobalParameters.softKeys.AddSoftKey(view.IntegrationGuide_Button
					, "Integration Guide", "Integration &Guide", System.Windows.Forms.Keys.G);
				//Integration Tests
				GlobalParameters.softKeys.AddSoftKey(view.IntegrationTests_Button
					, "1. Integration Tests", "&1. Integration Tests", System.Windows.Forms.Keys.None);
				//Basic Setup
				GlobalParameters.softKeys.AddSoftKey(view.BasicSetup_Button
					, "2. Basic Setup", "&2. Basic Setup", System.Windows.Forms.Keys.None);
				//Calibrate
				GlobalParameters.softKeys.AddSoftKey(view.Calibrate_Button
					, "3. Calibrate", "&3. Calibrate", System.Windows.Forms.Keys.None);
				//Touch Test
				GlobalParameters.softKeys.AddSoftKey(view.TouchTest_Button
					, "4. Touch Test", "&4. Touch Test", System.Windows.Forms.Keys.None);

			}
        }

        public void InitialiseIntegrationGuide(Panel _panel)
        {
            // The panel is hidden first, so a null path or a missing file leaves it hidden.
            _panel.Visible = false;

            if (model.ITGuideFile != null)
            {
                if (File.Exists(model.ITGuideFile))
                {
                    _panel.Visible = true;
                }
            }
        }

        public void EnableButtons(bool enable, TouchController _touchController)
        {
            // A null controller, or enable set to false, falls through to the else branch, which
            // disables all four step buttons.
            if (_touchController != null & enable)
            {
                // For the primary video-wall controller only the calibrate button is recomputed.
                // The other buttons keep their previous state, and the early return also skips the
                // cursor reset, the redraw and DoEvents below.
                if (MVPContainer.MultiSensor_Presenter.IsPrimaryVideoWallsController(_touchController))
                {
                    InitialiseCalibrationButtons(_touchController);
                    return;
                }

                view.IntegrationTests_Button.Enabled = _touchController.IntegrationTests_isSupported;
                view.BasicSetup_Button.Enabled = _touchController.BasicSetup_isSupported;
                InitialiseCalibrationButtons(_touchController);
                // The touch test button needs both the model's executable on disk and a passing
                // OSVersionMajorCheck(6). For example, if the file is present but the check fails,
                // the button is disabled.
                if (File.Exists(model.TouchTestExecutable))
                {
                    if (GlobalFunctions.OSVersionMajorCheck(6))
                    {
                        view.TouchTest_Button.Enabled = true;
                    }
                    else
                    {
                        view.TouchTest_Button.Enabled = false;
                    }
                }
                else
                {
                    view.TouchTest_Button.Enabled = false;
                }
            } // end if not looking for controller
            else
            {
                view.IntegrationTests_Button.Enabled = false;
                view.BasicSetup_Button.Enabled = false;
                view.Calibrate_Button.Enabled = false;
                view.TouchTest_Button.Enabled = false;
            }

            //reset cursor and redraw
            if (enable && GlobalParameters.mainForm != null)
            {
                GlobalParameters.mainForm.SetCursor(Cursors.Default);
            }

            if (GlobalParameters.mainForm != null)
            {
                GlobalParameters.mainForm.RedrawForm();
            }

            // Pumps pending window messages so the new button states and the redraw appear before
            // the caller goes on with a long blocking step.
            Application.DoEvents();
        }

        public void InitialiseCalibrationButtons(TouchController _touchController)
        {
            // Starts from disabled, black and hidden so that each call recomputes the state from
            // scratch. Every path below that does not explicitly enable the button leaves it
            // disabled.
            view.Calibrate_Button.Enabled = false;
            view.Step3_ForeColor = Color.Black;
            view.Step3_AdminMessage_Visible = false;

            // Any controller that is not on USB cannot calibrate. The warning appears at most
            // once, and only when both the main form and the startup window exist.
            if (_touchController.commsPort.commsPortType != CommsPort.CommsPortType.USB)
            {
                if (GlobalParameters.mainForm != null && GlobalParameters.startup != null && !hasDisplayedSerialWarning)
                {
                    MessageBox.Show(GlobalParameters.startup, "Calibration is not availble for Serial Controllers!", "Warning!", MessageBoxButtons.OK);
                    hasDisplayedSerialWarning = true;
                }

                return;
            }

            // On-board calibration enables the button whatever the operating system check, the
            // administrator check or mouse mode would say.
            if (_touchController.OnBoardCalibration_isSupported)
            {
                view.Calibrate_Button.Enabled = true;
                return;
            }

            if (GlobalFunctions.OSVersionMajorCheck(6))
            {
                // Without administrator rights, step 3 is coloured red and the admin message is
                // shown instead of a dialog.
                if (GlobalFunctions.AdministratorCheck())
                {
                    // In mouse mode the button stays disabled. Unlike the serial warning, this
                    // message is shown on every call.
                    if (GlobalParameters.mouseMode)
                    {
                        if (GlobalParameters.mainForm != null)
                        {
                            MessageBox.Show(GlobalParameters.mainForm.GetWindow(), "Calibration is not availble in Mouse Mode!", "Warning!", MessageBoxButtons.OK);
                        }
                    } // end if mouseMode on Windows 7 or greater
                    else
                    {
                        view.Calibrate_Button.Enabled = true;
                    }
                }
                else
                {
                    view.Calibrate_Button.Enabled = false;
                    view.Step3_ForeColor = Color.Red;
                    view.Step3_AdminMessage_Visible = true;
                }
            } // end if Operating System is 6 or greater
            else
            {
                // When the OS check fails, the button stays disabled and a warning is shown if the
                // main form exists.
                if (GlobalParameters.mainForm != null)
                {
                    MessageBox.Show(GlobalParameters.mainForm.GetWindow(), "Calibration is not availble on this Operating System!", "Warning!", MessageBoxButtons.OK);
                }
            }
        }

        public bool IsRunningSetupOrTesting()
        {
            // Delegates to the model, which decides whether a setup or test step is still running.
            return model.isRunningSetupOrTests();
        }
        /// <summary>
        /// Fail Safe Method
        /// </summary>
        public bool SetFailSafeMode(bool _failSafeMode)
        {
            // Passing false disables the buttons, shows the fail-safe form and returns true.
            // Passing true returns true without doing anything, so the result is true in both
            // cases.
            if (!_failSafeMode)
            {
                //Disable Controls
                EnableButtons(false, GlobalParameters.controller.GetTouchController());

                //Open Form
                FailSafePresenter fail_safe_presenter = new FailSafePresenter(new FailSafeView());

                fail_safe_presenter.OnShowForm();
                _failSafeMode = true;
            }
            return _failSafeMode;
        }

        /// <summary>
		/// Install Wizard Resize End
		/// </summary>
        public void OnResizeEnd(bool _autoScroll)
        {
			// Applies the same scroll setting to the wizard panel and to the page so the two stay
			// in step after a resize.
			view.InstallWizard_Panel.AutoScroll = _autoScroll;
			view.PageAutoScroll = _autoScroll;
		}

        public void OnCloseForms()
        {
            // Delegates to the model, which closes any step forms it holds.
            model.CloseForms();
        }

        /// <summary>
        /// Install Wizard Integration Guide Click
        /// </summary>
        public Process Start_InstallWizard_IntegrationGuide()
        {
            // The caller gets null when the guide file does not exist.
            Process process = null;
            if (File.Exists(model.ITGuideFile))
            {
                ElroNia.tsLog(1, "Install Wizard-->Integration Guide");
                process = Process.Start(model.ITGuideFile);
            }

            return process;
        }

        /// <summary>
        /// Install Wizard Integration Test Click
        /// </summary>
        public IntegrationTestDetails[] Start_InstallWizard_IntegrationTests(TouchController _touchController, RunMode _runMode = RunMode.Standard)
        {
            IntegrationTestDetails[] testResults = null;

            // Does nothing when the button is disabled and returns null, so keyboard and click
            // paths can both call this safely.
            if (view.IntegrationTests_Button.Enabled)
            {
                GlobalParameters.pausePolling = true;
                GlobalParameters.no_GetFields = true;
                EnableButtons(false, _touchController);

                try
                {
                    // When the model already holds a tests view, no second dialog is opened. The
                    // method then returns null, but the buttons are still re-enabled.
                    if (model.IntegrationTests_View == null)
                    {
                        ElroNia.tsLog(1, "Install Wizard-->Integration Tests");
                        GlobalParameters.pausePolling = true;
                        GlobalParameters.no_GetFields = true;

                        model.IntegrationTests_View = new IntegrationTestsView();
                        model.IntegrationTests_Presenter = new IntegrationTestsPresenter(model.IntegrationTests_View, _touchController, _runMode);

                        // The dialog is placed on the screen chosen for this controller's device
                        // details.
                        Screen screen = MultiDisplaySetup.GetScreenForCalibration(_touchController.DeviceDetails);
                        model.IntegrationTests_Presenter.SetScreen(screen);

                        if (GlobalParameters.mainForm != null)
                        {
                            // ShowDialog blocks until the tests window closes, so the results read
                            // below are final.
                            model.IntegrationTests_View.ShowDialog(GlobalParameters.mainForm.GetWindow());
                        }
                        else
                        {
                            model.IntegrationTests_View.ShowDialog(null);
                        }

                        // Results are read before disposal because the presenter collects them
                        // from the view's run.
                        testResults = model.IntegrationTests_Presenter.GetTestResults();

                        model.IntegrationTests_View.Dispose();
                        // Clearing the model's reference is what allows the next call to open a
                        // fresh dialog.
                        model.IntegrationTests_View = null;

                        // Polling and field fetching resume here, once the dialog has closed.
                        GlobalParameters.pausePolling = false;
                        GlobalParameters.no_GetFields = false;
                    }

                    EnableButtons(true, _touchController);
                }
                catch (Exception ex)
                {
                    if (GlobalParameters.mainForm != null)
                    {
                        // Any failure during the tests exits through the main form with
                        // IT_Exception. Unlike the other handlers, this one also writes the
                        // message to the console in every case.
                        GlobalParameters.mainForm.ExitForm(ExitType.IT_Exception, ex.Message, false);
                    }

                    Console.WriteLine(ex.Message);
                }
            }

            return testResults;
        }

        /// <summary>
        /// Install Wizard Basic Setup Button Click
        /// </summary>
        public void Start_InstallWizard_BasicSetup(TouchController _touchController)
        {
            // Runs only while the button is enabled, which matches the guard used in the other
            // Start_ methods.
            if (view.BasicSetup_Button.Enabled)
            {
                EnableButtons(false, _touchController);
                try
                {
                    string message = model.GetBasicSetupMessage(_touchController);

                    DialogResult dialogResult = DialogResult.OK;
                    // The confirmation prompt appears before the null check, so a null controller
                    // still sees it. The method then returns with the buttons left disabled.
                    dialogResult = MessageBox.Show(message, "Basic Setup", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                    if (_touchController == null)
                    {
                        return;
                    }

                    // A new setup form is opened only when the user picks OK and no form is
                    // already held by the model. Cancel goes straight to re-enabling the buttons.
                    if (dialogResult == DialogResult.OK && model.BasicSetupForm == null)
                    {
                        ElroNia.tsLog(1, "Install Wizard-->Basic Setup");
                        GlobalParameters.pausePolling = true;
                        GlobalParameters.no_GetFields = true;

                        model.BasicSetupForm = new BasicSetupView();
                        model.BasicSetup_Presenter = new BasicSetupPresenter(model.BasicSetupForm, _touchController);

                        Screen screen = MultiDisplaySetup.GetScreenForCalibration(_touchController.DeviceDetails);
                        model.BasicSetup_Presenter.SetScreen(screen);
                        // The main form's window is the owner when it exists; otherwise the dialog
                        // has no owner.
                        model.BasicSetupForm.ShowDialog(GlobalParameters.mainForm != null ? GlobalParameters.mainForm.GetWindow() : null);
                        model.BasicSetupForm.Dispose();
                        model.BasicSetupForm = null;
                        
                        if (_touchController != null && GlobalParameters.mainForm != null)
                        {
                            // Refreshes the main GUI with the new settings, then waits 300 ms
                            // before polling resumes.
                            GlobalParameters.mainForm.UpdateGUI();
                            System.Threading.Thread.Sleep(300);
                        }
                        GlobalParameters.pausePolling = false;
                        GlobalParameters.no_GetFields = false;
                    }

                    EnableButtons(true, _touchController);
                }
                catch (Exception ex)
                {
                    if (GlobalParameters.mainForm != null)
                    {
                        // With a main form, failures exit with BS_Exception; without one, the
                        // message is only written to the console.
                        GlobalParameters.mainForm.ExitForm(ExitType.BS_Exception, ex.Message, false);
                    }
                    else
                    {
                        Console.WriteLine(ex.Message);
                    }
                }


            }// end if btnBasicSetup is enabled
        }

        /// <summary>
        /// Install Wizard Calibrate Click
        /// </summary>
        public void Start_InstallWizard_Calibrate(TouchController _touchController)
        {
            // The calibration itself uses the controller held in GlobalParameters.controller. The
            // _touchController argument here only drives the button state.
            if (view.Calibrate_Button.Enabled)
            {
                ElroNia.tsLog(1, "Install Wizard-->Calibrate");
                GlobalParameters.pausePolling = true;
                GlobalParameters.no_GetFields = true;

                EnableButtons(false, _touchController);

                // Calibration runs synchronously on this call; the buttons stay disabled until it
                // returns.
                GlobalParameters.controller.Calibration.controllerCalibration(GlobalParameters.controller.GetTouchController(), false);

                EnableButtons(true, _touchController);
            }
        }

        /// <summary>
        /// Install Wizard Touch Test Click
        /// </summary>
        public Process Start_InstallWizard_TouchTest(TouchController _touchController, RunMode _runMode = RunMode.Standard)
        {
			if (view.TouchTest_Button.Enabled)
            {
                ElroNia.tsLog(1, "Install Wizard-->Touch Test");

                EnableButtons(false, _touchController);

                try
                {
                    // The path is built from the current working directory. It is not taken from
                    // model.TouchTestExecutable, which is the file checked when enabling the
                    // button.
                    String touchTestConsoleAppString = Path.Combine(System.IO.Directory.GetCurrentDirectory(), "Applications", "ZyTouchTest.exe");

                    if ((File.Exists(touchTestConsoleAppString)))
                    {
                        ElroNia.tsLog(1, "Touch Test");

                        String arguments = "";
                        string portValue = "";

                        // Builds the command-line arguments. USB gives "USB ". For serial, the
                        // controller-type prefix is stripped from the port string. For example,
                        // with type ZXY100 and port "ZXY100 COM3", the result is "SERIAL ZXY100
                        // COM3 BAUD=<rate> ".
                        if (_touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB)
                        {
                            arguments += "USB ";
                        }
                        else if (_touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL)
                        {
                            portValue = GlobalParameters.controller.SerialDeviceCOMPort.Replace(_touchController.touchControllerType + " ", "") + " BAUD=" + CommsUtils.GetFirmwareBaudRate();
                            arguments += "SERIAL " + _touchController.touchControllerType + " " + portValue + " ";
                            // The port is released so the external process can open it. A
                            // non-empty portValue marks that a reconnect is needed after the
                            // process ends.
                            _touchController.DisconnectCommsPort();
                        }

                        // Standard mode with a main form shows a wait cursor and stops the
                        // indicator timer. It then blocks until the touch test process exits.
                        if (GlobalParameters.mainForm != null && _runMode == RunMode.Standard)
                        {
                            GlobalParameters.mainForm.UseWaitCursor(true);

                            model.TouchTestProcess = Process.Start(touchTestConsoleAppString, arguments);

                            if (MVPContainer.IndicatorBar_Presenter != null)
                            {
                                MVPContainer.IndicatorBar_Presenter.StopIndicatorTimer(false);
                            }

                            model.TouchTestProcess.WaitForExit();

                            if (portValue != "")
                            {
                                _touchController.ReconnectToCommsPort();
                            }

                            GlobalParameters.mainForm.UseWaitCursor(false);

                            //re-fetch controller report in case touch test executable has reconfigured the controller, but not through SelsaRex!
                            if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                            {
                                GlobalParameters.controller.updateSystemReport();
                            }

                            if (MVPContainer.IndicatorBar_Presenter != null)
                            {
                                MVPContainer.IndicatorBar_Presenter.StartIndicatorTimer(_touchController);
                            }
                        }
                        else if (GlobalParameters.mainForm == null && _runMode == RunMode.Standard)
                        {
                            model.TouchTestProcess = Process.Start(touchTestConsoleAppString, arguments);

                            model.TouchTestProcess.WaitForExit();

                            if (portValue != "")
                            {
                                _touchController.ReconnectToCommsPort();
                            }

                            //re-fetch controller report in case touch test executable has reconfigured the controller, but not through SelsaRex!
                            if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                            {
                                GlobalParameters.controller.updateSystemReport();
                            }
                        }
                        else if (_runMode == RunMode.Silent)
                        {
							model.TouchTestProcess = Process.Start(touchTestConsoleAppString, arguments);

                            model.TouchTestProcess.Exited += (sender, e) =>
                            {
                                if (portValue != "")
                                {
                                    _touchController.ReconnectToCommsPort();
                                }

                                //re-fetch controller report in case touch test executable has reconfigured the controller, but not through SelsaRex!
                                if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                                {
                                    GlobalParameters.controller.updateSystemReport();
                                }
                            };
                            // Exited is raised only once EnableRaisingEvents is true.
                            model.TouchTestProcess.EnableRaisingEvents = true;
                        }
                    }
                    else
                    {
                        // A missing executable produces a warning, and the buttons are then
                        // re-enabled as usual.
                        MessageBox.Show("Executable for Touch Test application \"" + touchTestConsoleAppString +
                                                      "\" could not be found.", "Missing file", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // In Silent mode the buttons come back while the external process may still be
                    // running.
                    EnableButtons(true, _touchController);
                }
                catch (Exception ex)
                {
                    if (GlobalParameters.mainForm != null)
                    {
                        // With a main form, failures exit with TT_Exception; otherwise the message
                        // is only written to the console.
                        GlobalParameters.mainForm.ExitForm(ExitType.TT_Exception, ex.Message, false);
                    }
                    else
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }

            // Returns whatever process the model holds. If the button was disabled, that can be an
            // earlier process or null.
            return model.TouchTestProcess;
        }

        /// <summary>
        /// Each key acts only when its button is enabled, and the called method checks again. Both
        /// the digit-row and the numpad keys map to the same step. The incoming _keyPressed is
        /// returned unchanged when no enabled button matched, and the touch test started here
        /// always uses RunMode.Standard.
        /// </summary>
        public bool OnActuateKeyCode(KeyEventArgs _e, bool _keyPressed, TouchController _touchController)
        {
            switch (_e.KeyCode)
            {
                case Keys.G:  // 'G' for Guide
                    if (view.IntegrationGuide_Button.Enabled)
                    {
                        _keyPressed = true;
                        Start_InstallWizard_IntegrationGuide();
                    }
                    break;
                case Keys.NumPad1:
                case Keys.D1:
                    if (view.IntegrationTests_Button.Enabled)
                    {
                        _keyPressed = true;
                        Start_InstallWizard_IntegrationTests(_touchController);
                    }
                    break;
                case Keys.NumPad2:
                case Keys.D2:
                    if (view.BasicSetup_Button.Enabled)
                    {
                        _keyPressed = true;
                        Start_InstallWizard_BasicSetup(_touchController);
                    }
                    break;
                case Keys.NumPad3:
                case Keys.D3:
                    if (view.Calibrate_Button.Enabled)
                    {
                        _keyPressed = true;
                        Start_InstallWizard_Calibrate(_touchController);
                    }
                    break;
                case Keys.NumPad4:
                case Keys.D4:
                    if (view.TouchTest_Button.Enabled)
                    {
                        _keyPressed = true;
                        Start_InstallWizard_TouchTest(_touchController);
                    }
                    break;
                default:
                    break;
            }

            return _keyPressed;
        }
    }
}
