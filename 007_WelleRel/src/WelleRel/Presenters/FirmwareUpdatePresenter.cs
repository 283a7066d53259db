/*
 * Runs the user-driven firmware update for a connected touch controller and shows its progress on
 * a view. OnFirmwareUpdate calls PerformFirmwareUpdate, which gets a dialog from
 * SetupFirmwareSelect and takes a file either from that dialog or from a given path.
 * FirmwareUpdate checks the file, then the update starts and its static flags are polled every 100
 * ms, with each progress snapshot passed through ShowBootloaderProgress to UpdateFirmwareProgress.
 * While the update runs, shared GlobalParameters flags lock the GUI and pause polling. Afterwards
 * OnFirmwareUpdate restarts the indicator timer that SetupFirmwareSelect stopped, then either
 * exits the main form on error or re-enables it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Views;
using System.IO;

namespace WelleRel.Presenters
{
    public class FirmwareUpdatePresenter
    {

        readonly I_FirmwareUpdateView view;

        /// <summary>
        /// Set to true as soon as an update is started and never cleared in this class; other code
        /// reads or resets it through FirmwareRecoveryNeeded.
        /// </summary>
        private bool fwUpdateRecoveryNeeded;
        public bool FirmwareRecoveryNeeded
        {
            get { return this.fwUpdateRecoveryNeeded; }
            set { this.fwUpdateRecoveryNeeded = value; }
        }

        /// <summary>
        /// Base extension pattern for firmware files; SetupFirmwareSelect appends "s" for HID ETS
        /// devices, giving "*.zyfs".
        /// </summary>
        private readonly string firmwareFileMask = "*.zyf";

        public FirmwareUpdatePresenter(I_FirmwareUpdateView _view)
        {
            this.view = _view;
            // Gives the view a back-reference so its event handlers can call into this presenter.
            view.Presenter = this;
        }

        //-----------------------------------------------------------------------------
        // Function:    InitialiseGUI
        // Description: Initialising firmware update GUI.
        //-----------------------------------------------------------------------------
        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage)
        {
            //Zxy500 does not require fwupdate via serial
            if (GlobalParameters.controller.GetTouchController().touchControllerType == TouchController.TouchControllerType.ZXY500 &&
                GlobalParameters.controller.GetTouchController().commsPort.commsPortType == CommsPort.CommsPortType.SERIAL)
            {
                // For a ZXY500 on a serial port the tab is never added and no Browse soft key is
                // registered.
                return;
            }

            // Add Firmware Update tab
            _tabControl.TabPages.Add(_tabPage);

            // Initialise Firmware Update interface
            view.FirmwareUpdateBrowse_Button.Enabled = true;

            // Soft keys are optional; when none are configured the Browse button is reachable only
            // by clicking.
            if (GlobalParameters.softKeys != null)
            {
                GlobalParameters.softKeys.AddSoftKey(view.FirmwareUpdateBrowse_Button, "Browse", "", Keys.B);
            }
                
        }

        //-----------------------------------------------------------------------------
        // Function:    On_FirmwareUpdate
        // Description: Launch file dialog to determine which file to load into the 
        //              bootloader.
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Firmware update via GUI
        /// </summary>
        /// <param name="_touchController"></param>
        public void OnFirmwareUpdate(TouchController _touchController)
        {
            // The button stays disabled for the whole blocking update, so a second update cannot
            // be started from it.
            view.FirmwareUpdateBrowse_Button.Enabled = false;
            // True only when the update reached the end of its polling loop without FirmwareUpdate
            // reporting an error; a cancelled dialog, a rejected file or an error all give false.
            bool relaunchAfterwards = PerformFirmwareUpdate(_touchController); //check if it was from bootloader
            // Restarts the indicator polling that SetupFirmwareSelect stopped before the dialog
            // was built.
            MVPContainer.IndicatorBar_Presenter.StartIndicatorTimer(_touchController);

            if (!GlobalParameters.disableChangesToGUI)
            {
                view.FirmwareUpdateBrowse_Button.Enabled = true;
            }

            //check for firmware update failure
            if (FirmwareUpdate.bFirmwareUpdateError)
            {
                // The static error flag is checked again here because PerformFirmwareUpdate also
                // returns false for a cancel or a rejected file, and those must not close the
                // form.
                GlobalParameters.mainForm.ExitForm(ExitType.FWUpdateError, FirmwareUpdate.Progress.Message);
            }
            else
            {
                GlobalParameters.mainForm.EnableForm();
                GlobalParameters.disableChangesToGUI = false;

                if (relaunchAfterwards)
                {
                    // Calls the controller's bootloader-removed handler directly after a
                    // successful update, with the main form as sender.
                    GlobalParameters.controller.Delegate_BootloaderDeviceRemoved(GlobalParameters.mainForm, new EventArgs());
                }
            }

        }

        
        /// <summary>
        /// When _fileDirectory names an existing file, no dialog is shown and _result is returned
        /// as if the user had answered, so no input is needed. Otherwise the dialog is shown
        /// modally. Blocks the calling UI thread until the update ends.
        /// </summary>
        public bool PerformFirmwareUpdate(TouchController _touchController, String _fileDirectory = "", DialogResult _result = DialogResult.OK, RunMode _runMode = RunMode.Standard)
        {

            using (OpenFileDialog fileSelect = SetupFirmwareSelect(_touchController))
            {

            DialogResult userInput;
            if ((_fileDirectory != "") && (System.IO.File.Exists(_fileDirectory)))
            {
                //file exists and is correct one to run with
                userInput = SelectFirmware(fileSelect, _fileDirectory, _result);
            }
            else
            {
                userInput = SelectFirmware(fileSelect);
            }


            // Goes on only if the user did not cancel and a file name is set; pressing OK with no
            // file chosen still returns false.
            if (!((userInput == DialogResult.Cancel) || (fileSelect.FileName == "")))
            {

                //this will pass the file information to the firmware class so it can do is own internal validity checks
                string firmwareError = FirmwareUpdate.FirmwareUpdate_FileChecks(fileSelect.FileName, ref _touchController);
                // FirmwareUpdate_FileChecks signals success with an empty string and otherwise
                // returns the text shown to the user.
                if (firmwareError == "")
                {

                    if (GlobalParameters.mainForm != null)
                    {
                        GlobalParameters.mainForm.DisableForm();
                    }

                    //Disable user from doing any changes during this operation
                    GlobalParameters.disableChangesToGUI = true;
                    // pausePolling makes each indicator timer tick hide the indicators and skip
                    // all controller reads while the update owns the device.
                    GlobalParameters.pausePolling = true;

                    GlobalParameters.no_GetFields = true;
                    // Clears the forced-update state once a valid file is chosen, so the warning
                    // in SetupFirmwareSelect is not shown on later attempts.
                    GlobalParameters.forceFirmwareUpdate = false; //user selected

                    fwUpdateRecoveryNeeded = true;

                    ElroNia.tsLog(1, "Manual Setup-->Firmware Update");
                    FirmwareUpdate.runFirmwareUpdate(fileSelect.FileName, ref _touchController);

                    // Polls the static progress every 100 ms. DoEvents keeps the window painting
                    // and the progress bar moving while this method blocks the UI thread. The
                    // error flag ends the loop early with false.
                    while (FirmwareUpdate.bFirmwareUpdateInProgress)
                    {

                        ShowBootloaderProgress(FirmwareUpdate.Progress);
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);

                        if (FirmwareUpdate.bFirmwareUpdateError)
                        {
                            return false;
                        }
                    }

                }
                else
                {
                    // Standard mode reports a rejected file in a dialog; any other run mode writes
                    // it to the console.
                    if (_runMode == RunMode.Standard)
                    {
                        MessageBox.Show(firmwareError, "Firmware Update Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        //Script Mode - Log To Terminal
                        Console.WriteLine("Firmware Update Error: " + firmwareError);
                    }

                    return false;
                }

            }
            else
            {
                return false;
            }

            return true;
            }
        }

        /// <summary>
        /// Builds the firmware file dialog, which the caller owns and must dispose. It may also
        /// switch the main form to the firmware tab and warn when an update is forced, and it
        /// always stops the indicator timer if one exists.
        /// </summary>
        public OpenFileDialog SetupFirmwareSelect(TouchController _touchController)
        {
            OpenFileDialog fileSelect = new OpenFileDialog();

            List<string> filterList = new List<string>();

            String fileMask = firmwareFileMask;
            if (_touchController.commsPort.isElvezaHidEtsDevice())
            {
                fileMask = firmwareFileMask + "s"; //Example *.zyfs
            }

            List<String> cList = FirmwareUpdate.FirmwareUpdate_getFilePrefix(ref _touchController);


            //NOTE: Standard | delimiter needed to split filter options
            fileSelect.Filter = "ZYF Bratetor Firmware files (" + fileMask + ")|";
            foreach (string s in cList)
            {
                // The filter is one description followed by one pattern list. For example,
                // prefixes ZXY100 and ZXY110 with mask *.zyf give "ZYF Bratetor Firmware files
                // (*.zyf)|ZXY100*.zyf;ZXY110*.zyf;".
                fileSelect.Filter += s + fileMask + ";";
            }

            if (GlobalParameters.forceFirmwareUpdate)
            {
                GlobalParameters.mainForm.Set_Main_SelectedTabPage(TabPages.FirmwareUpdate);

                string msg =
                    "The attached " + _touchController.touchControllerType.ToString() +
                    " touch controller does not contain a firmware so will not work until it is " +
                    "re-programmed.";

                MessageBox.Show(msg,
                    "WARNING!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

            // Set default directory
            string programDirectory = Path.GetFullPath(Directory.GetCurrentDirectory());
            fileSelect.InitialDirectory = programDirectory;
            // GetTrappedModeDirectory may replace the starting directory, so the search below uses
            // the dialog's InitialDirectory after this call rather than programDirectory.
            fileSelect = TrappedDirectory.GetTrappedModeDirectory(fileSelect);


            string[] tmpFiles = Directory.GetFiles(fileSelect.InitialDirectory, _touchController.touchControllerType.ToString() + "*.zyf");
            // A file is preselected only when exactly one file matching the controller type exists
            // and it ends with the active mask's suffix (".zyf" or ".zyfs"). Zero or several
            // matches leave the name empty.
            if (tmpFiles.Length == 1)
            {
                fileMask = fileMask.Replace("*", "");
                if (tmpFiles[0].EndsWith(fileMask))
                {
                    fileSelect.FileName = tmpFiles[0];
                }

            }

            if (null != MVPContainer.IndicatorBar_Presenter)
            {
                MVPContainer.IndicatorBar_Presenter.StopIndicatorTimer();
            }


            return fileSelect;

        }

        /// <summary>
        /// Resets the bar's range on each call; _percentComplete must lie between 0 and 100 or the
        /// ProgressBar throws ArgumentOutOfRangeException.
        /// </summary>
        public void UpdateFirmwareProgress(string _statusString, int _percentComplete)
        {
            view.FirmwareUpdate_Status = _statusString;
            view.FirmwareUpdate_ProgressBar.Minimum = 0;
            view.FirmwareUpdate_ProgressBar.Maximum = 100;
            view.FirmwareUpdate_ProgressBar.Value = _percentComplete;
        }

        public void OnFirmwareUpdateTabSelected()
        {
            // Clears status text and progress left from a previous update whenever the tab is
            // shown.
            UpdateFirmwareProgress("", 0);
        }

        public void OnResizeEnd(bool _autoScroll)
        {
            view.PageAutoScroll = _autoScroll;
        }

        private DialogResult SelectFirmware(OpenFileDialog _dialog)
        {
            if (!(GlobalParameters.mainForm == null))
            {
                return _dialog.ShowDialog(GlobalParameters.mainForm.GetWindow());
            }
            else
            {
                return _dialog.ShowDialog();
            }

        }

        /// <summary>
        /// Path overload: sets the file name directly and returns _result unchanged, so the caller
        /// treats it like a dialog answer.
        /// </summary>
        private DialogResult SelectFirmware(OpenFileDialog _dialog, String _fileDirectory, DialogResult _result = DialogResult.OK)
        {
            //ignore any input from user and choose file with a known path
            _dialog.FileName = _fileDirectory;
            return _result;
        }

        void ShowBootloaderProgress(BootloaderProgressEventArgs _e)
        {
            // Progress may be null; the poll loop in PerformFirmwareUpdate simply calls again on
            // its next pass.
            if (_e == null)
            {
                return;
            }

            // Display CommsPortMode
            string status = "Connected to: " + _e.commsPortMode.ToString() + "\n";

            // Display Error Message
            if (_e.Message.Contains("ERR"))
            {
                // Any message containing "ERR" is treated as fatal. The user is told to reconnect
                // the device, Application.Exit is requested, and the progress bar is not updated.
                string msg = _e.Message +
                             "\nPlease unplug and re-plug the controller, then restart this program.";

                MessageBox.Show(msg,
                                "WARNING!",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);

                //Close application as verified most errors produce a Fatal Unknown
                Application.Exit();

                return;

            }

            // Display Percent Complete
            if (_e.PercentComplete == 100)
            {
                // At 100 % the bootloader's own message is replaced with a fixed completion text.
                status += "Firmware Update Complete.";
                // Update Indicator Bar
                UpdateFirmwareProgress(status, 100);

            }
            else
            {
                status += _e.Message;

                // Update Indicator Bar
                UpdateFirmwareProgress(status, _e.PercentComplete);
            }

        }
    }
}
