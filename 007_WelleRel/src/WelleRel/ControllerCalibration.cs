/*
 * Runs touch screen calibration for one controller, either on the controller itself or through the
 * Windows tabcal.exe tool. The main controllerCalibration overload holds the polling flags in
 * GlobalParameters set, chooses a calibration type, offers to clear Windows registry calibration
 * data, and may show a settings dialog. StartCalibration then dispatches to
 * launchWindowsCalibration, customWindowsCalibration or customOnBoardCalibration before the flags
 * are cleared. External tools start through LaunchProcess and are waited on in a loop that keeps
 * refreshing the main form. The form, presenter and wait-message references are static, so all
 * instances share them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using Bratetor.SolriTro;
using WelleRel.Views;
using WelleRel.Presenters;

namespace WelleRel
{
    public class ControllerCalibration
    {
        /// <summary>
        /// Carries the choices from type detection through the settings dialog to StartCalibration.
        /// Although the struct is copied, Margins is an array, so every copy shares the same four
        /// values.
        /// </summary>
        private struct CalibrationSettings
        {
            public CalibrationType eCalType;
            public bool ShowSubMenu;
            public bool RunCalibration;
            public bool RemoveWindowsCalibration;
            public string ControllerKey;

            /// <summary>
            /// Always four values in the order top, bottom, left, right; both
            /// DisplayCalibrationSettings and StartCalibration index them 0 to 3 in that order.
            /// </summary>
            public int[] Margins;
        }


        // These variables are for forms
        private int margin1X = 0, margin1Y = 0, margin2X = 0, margin2Y = 0, margin3X = 0, margin3Y = 0, margin4X = 0, margin4Y = 0;
        static ControllerCalibrationView controllerCalibrationForm;
        static ControllerCalibrationPresenter controllerCalibrationPresenter;

        private static CalibrationSettingsView calibrationSettings_view;
        private static CalibrationSettingsPresenter calibrationSettings_Presenter;

        private static WaitFormView waitForm_view;
        private static WaitFormPresenter waitForm_Presenter;

        /// <summary>
        /// Instance field, so it only guards against a nested call on this same object; message
        /// boxes and modal dialogs pump messages while a run is in progress.
        /// </summary>
        private bool isCalibrationInProgress = false;

        /// <summary>
        /// Wraps the static presenter, so setting it here replaces the wait message every instance
        /// sees.
        /// </summary>
        public WaitFormPresenter WaitForm
        {
            get { return waitForm_Presenter; }
            set { waitForm_Presenter = value; }
        }

        public ControllerCalibrationView ControllerCalibrationForm
        {
            get
            {
                return controllerCalibrationForm;
            }
            set
            {
                controllerCalibrationForm = value;
            }
        }

        /// <summary>
        /// Closes any wait message still showing and drops the reference so it is not closed twice.
        /// </summary>
        public void InitialiseGUI()
        {
            if (WaitForm != null)
            {
                WaitForm.CloseMessage();
                WaitForm = null;
            }
        }

        /// <summary>
        /// Shows the message for about three seconds and blocks the calling thread for that time.
        /// </summary>
        public void OnExitWaitForm(string _errorString)
        {
            waitForm_view = new WaitFormView();
            waitForm_Presenter = new WaitFormPresenter(waitForm_view, _errorString,
                GlobalParameters.mainForm.GetLocation(), GlobalParameters.mainForm.GetSize());

            waitForm_Presenter.StartMessage();
            // Lets the new message paint before the thread sleeps; without it the form could stay
            // blank for the whole wait.
            System.Windows.Forms.Application.DoEvents();
            Thread.Sleep(3000);
            waitForm_Presenter.CloseMessage();
            waitForm_Presenter = null;
        }

        /// <summary>
        /// CalibrationType.NULL asks DetectCalibrationType to choose the type, and all four margins
        /// are passed as 0.
        /// </summary>
        public void controllerCalibration(TouchController _touchController, bool _bShowSubMenu)
        {
            controllerCalibration(_touchController, CalibrationType.NULL, _bShowSubMenu);
        }

        public void controllerCalibration(TouchController _touchController, CalibrationType _eCalType, bool _bShowSubMenu)
        {
            controllerCalibration(_touchController, _eCalType, _bShowSubMenu, 0, 0, 0, 0);
        }

        /// <summary>
        /// Uses automatic type detection with no settings dialog, so the given margins go straight
        /// to the chosen calibration.
        /// </summary>
        public void controllerCalibration(TouchController _touchController, int _top, int _bottom, int _left, int _right)
        {
            controllerCalibration(_touchController, CalibrationType.NULL, false, _top, _bottom, _left, _right);
        }

        public void controllerCalibration(TouchController _touchController, CalibrationType _eCalType, bool _bShowSubMenu, int _top, int _bottom, int _left, int _right)
        {
            CalibrationSettings Cal = new CalibrationSettings();
            Cal.eCalType = _eCalType;
            Cal.ShowSubMenu = _bShowSubMenu;
            Cal.RunCalibration = true;
            Cal.RemoveWindowsCalibration = false;
            // The margins are stored as top, bottom, left, right, the order every later index
            // depends on.
            Cal.Margins = new System.Int32[4] { _top, _bottom, _left, _right };

            ElroNia.tsLog(TraceLevel.Info, "START controllerCalibration");

            // A call made while a run is in progress only logs its start and end and does nothing
            // else.
            if (!isCalibrationInProgress)
            {
                isCalibrationInProgress = true;
                // Both flags stay true for the whole run and are cleared together at the end of
                // this block.
                GlobalParameters.pausePolling = true;
                GlobalParameters.no_GetFields = true;

                if (GlobalParameters.mainForm != null)
                {
                    GlobalParameters.mainForm.SetCursor(Cursors.WaitCursor);
                }

                // After this call the type is never NULL, because DetectCalibrationType replaces
                // NULL with a concrete type.
                Cal.eCalType = DetectCalibrationType(_touchController, _eCalType, Cal.ShowSubMenu);

                // This logs the type as requested, before detection, not the one stored in Cal.
                ElroNia.tsLog(TraceLevel.Info, "eCalType=" + _eCalType.ToString());

                Cal.ControllerKey = RalviLix.GetControllerUniqueKey(_touchController.DeviceDetails);
                // The boolean result is used below as the answer to whether Windows touch
                // calibration data exists in the registry.
                bool windowsTouchCalibrationRegistryKeys = RalviLix.RemoveAllCalibrationData(null, true);

                ElroNia.tsLog(TraceLevel.Info, "key='" + Cal.ControllerKey + "'");
                ElroNia.tsLog(TraceLevel.Info, "windowsTouchCalibrationRegistryKeys='" + windowsTouchCalibrationRegistryKeys + "'");

                if (Cal.eCalType == CalibrationType.ON_BOARD || Cal.eCalType == CalibrationType.NULL)
                {
                    if (windowsTouchCalibrationRegistryKeys)
                    {
                        String strInfo = "SelsaRex has found touch calibration data in the Windows registry" +
                                        " for Bratetor touch controllers";
                        strInfo += "\n\n";
                        strInfo += "Select 'Yes' to remove this before running OnBoard calibration";

                        DialogResult result1 = MessageBox.Show(strInfo, "SelsaRex", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                        ElroNia.tsLog(TraceLevel.Info, strInfo);

                        if (result1 == DialogResult.Yes)
                        {
                            ElroNia.tsLog(TraceLevel.Info, "result = 'Yes'");

                            // Clearing needs admin rights. Without them both ShowSubMenu and
                            // RunCalibration are turned off, so neither the dialog nor any
                            // calibration runs.
                            if (CommonFunctions.UserHasAdminRights() == true)
                            {
                                ElroNia.tsLog(TraceLevel.Info, "UserHasAdminRights = true");

                                clearWindowsTouchCalibrationForThisDisplay(_touchController);
                                RalviLix.RemoveAllCalibrationData();
                            }
                            else
                            {
                                ElroNia.tsLog(TraceLevel.Info, "UserHasAdminRights = false");

                                System.Threading.Thread.Sleep(500);

                                Cal.ShowSubMenu = false;
                                Cal.RunCalibration = false;
                                MessageBox.Show("You do not have the correct permissions to use this feature. Close the application " +
                                    "then right-click on SelsaRex.exe and select \"Run as administrator\".", "SelsaRex",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                }

                // The dialog can change the type, the margins and the removal choice, or cancel
                // the run by clearing RunCalibration.
                if (Cal.ShowSubMenu)
                {
                    Cal = DisplayCalibrationSettings(_touchController, Cal);
                }

                // For standard Windows calibration with admin rights, existing Windows calibration
                // is always removed first, whatever the dialog chose.
                if (Cal.eCalType == CalibrationType.WINDOWS_STANDARD &&
                    CommonFunctions.UserHasAdminRights() == true)
                {
                    Cal.RemoveWindowsCalibration = true;
                }

                StartCalibration(_touchController, Cal);

                if (GlobalParameters.mainForm != null)
                {
                    GlobalParameters.mainForm.SetCursor(Cursors.Default);
                    GlobalParameters.mainForm.RedrawForm();
                }
                // Pending window messages are processed before polling resumes.
                System.Windows.Forms.Application.DoEvents();
                GlobalParameters.pausePolling = false;
                GlobalParameters.no_GetFields = false;
                isCalibrationInProgress = false;
            }
            ElroNia.tsLog(TraceLevel.Info, "END controllerCalibration");
        }

        /// <summary>
        /// An explicit type is returned unchanged. NULL becomes ON_BOARD when the controller
        /// supports it, otherwise WINDOWS_CUSTOM when the sub-menu will be shown so that margins
        /// can be chosen, and WINDOWS_STANDARD when it will not.
        /// </summary>
        public CalibrationType DetectCalibrationType(TouchController _touchController, CalibrationType _eCalType, bool _bShowSubMenu)
        {
            if (_eCalType == CalibrationType.NULL)
            {
                // Always go for on-board as it gives the most precise calibration and is the best method on offer.
                if (_touchController.OnBoardCalibration_isSupported == true)
                {
                    _eCalType = CalibrationType.ON_BOARD;
                }
                else
                {
                    if (_bShowSubMenu == true)
                    {
                        _eCalType = CalibrationType.WINDOWS_CUSTOM;
                    }
                    else
                    {
                        _eCalType = CalibrationType.WINDOWS_STANDARD;
                    }
                }
            }

            return _eCalType;
        }

        /// <summary>
        /// Shows the settings dialog modally and returns the updated settings. Windows calibration
        /// options are offered only for WINDOWS_CUSTOM with admin rights. OK copies the margins and
        /// removal choice and may switch to WINDOWS_STANDARD; any other result clears
        /// RunCalibration.
        /// </summary>
        private CalibrationSettings DisplayCalibrationSettings(TouchController _touchController, CalibrationSettings _calSettings)
        {
            String displayName = MultiDisplaySetup.GetDisplayNameForCalibration(_touchController.DeviceDetails);
            bool showWindowsCalibrationOptions = false;

            if (_calSettings.eCalType == CalibrationType.WINDOWS_CUSTOM &&
                CommonFunctions.UserHasAdminRights() == true)
            {
                showWindowsCalibrationOptions = true;
            }

            ElroNia.tsLog(TraceLevel.Info, "showWindowsCalibrationOptions=" + showWindowsCalibrationOptions.ToString());

            calibrationSettings_view = new CalibrationSettingsView();
            calibrationSettings_Presenter = new CalibrationSettingsPresenter(calibrationSettings_view,
                GlobalParameters.mainForm.GetLocation(), GlobalParameters.mainForm.GetSize(), showWindowsCalibrationOptions);

            calibrationSettings_Presenter.multipleTouchScreens = false;

            calibrationSettings_view.ShowDialog();

            if (calibrationSettings_view.DialogResult == DialogResult.OK)
            {
                // These writes go into the Margins array that the caller's copy of the settings
                // also holds.
                _calSettings.Margins[0] = calibrationSettings_Presenter.top;
                _calSettings.Margins[1] = calibrationSettings_Presenter.bottom;
                _calSettings.Margins[2] = calibrationSettings_Presenter.left;
                _calSettings.Margins[3] = calibrationSettings_Presenter.right;
                _calSettings.RemoveWindowsCalibration = calibrationSettings_Presenter.removeWindowsCalibration;

                if (calibrationSettings_Presenter.runWindowsStandardCalibration == true)
                {
                    _calSettings.eCalType = CalibrationType.WINDOWS_STANDARD;
                }
            }
            else
            {
                _calSettings.RunCalibration = false;
            }

            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // explicitly.
            calibrationSettings_view.Close();
            calibrationSettings_view.Dispose();
            calibrationSettings_view = null;

            return _calSettings;
        }

        /// <summary>
        /// Does nothing when RunCalibration is false. Otherwise it may clear Windows calibration
        /// first and then runs one calibration according to eCalType; a type matching no case runs
        /// nothing.
        /// </summary>
        private void StartCalibration(TouchController _touchController, CalibrationSettings _calSettings)
        {
            ElroNia.tsLog(TraceLevel.Info, "runCalibration=" + _calSettings.RunCalibration.ToString());

            if (_calSettings.RunCalibration == true)
            {
                ElroNia.tsLog(TraceLevel.Info, "removeWindowsCalibration=" + _calSettings.RemoveWindowsCalibration.ToString());

                if (_calSettings.RemoveWindowsCalibration == true)
                {
                    ElroNia.tsLog(TraceLevel.Info, "clearWindowsTouchCalibrationForThisDisplay() ...");

                    clearWindowsTouchCalibrationForThisDisplay(_touchController);
                    // Here the removal is limited to this controller's key, whereas the prompt
                    // path in controllerCalibration calls it with no arguments.
                    RalviLix.RemoveAllCalibrationData(_calSettings.ControllerKey);
                }

                ElroNia.tsLog(TraceLevel.Info, "eCalType=" + _calSettings.eCalType.ToString());
                ElroNia.tsLog(TraceLevel.Info, String.Format("top={0},bottom={1},left={2},right={3}",
                    _calSettings.Margins[0], _calSettings.Margins[1], _calSettings.Margins[2],
                    _calSettings.Margins[3]));

                switch (_calSettings.eCalType)
                {
                    case CalibrationType.WINDOWS_STANDARD:
                        ElroNia.tsLog(TraceLevel.Info, "launchWindowsCalibration(null) ...");
                        launchWindowsCalibration(_touchController, null);
                        break;

                    case CalibrationType.WINDOWS_CUSTOM:
                        ElroNia.tsLog(TraceLevel.Info, "customWindowsCalibration(top, bottom, left, right) ...");
                        customWindowsCalibration(_touchController,
                            _calSettings.Margins[0], _calSettings.Margins[1], _calSettings.Margins[2],
                            _calSettings.Margins[3]);
                        break;

                    case CalibrationType.ON_BOARD:
                        ElroNia.tsLog(TraceLevel.Info, "customOnBoardCalibration(top, bottom, left, right) ...");
                        customOnBoardCalibration(_touchController,
                            _calSettings.Margins[0], _calSettings.Margins[1], _calSettings.Margins[2],
                            _calSettings.Margins[3]);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs tabcal.exe for this controller's display and waits for it to exit. With null _args
        /// it runs the standard userlincal mode; otherwise it runs lincal with the caller's
        /// grid-point arguments appended.
        /// </summary>
        public void launchWindowsCalibration(TouchController _touchController, string _args)
        {
            string displayName = MultiDisplaySetup.GetDisplayNameForCalibration(_touchController.DeviceDetails);
            string calibrationFile;
            string calibrationFolder;
            const string CALIBRATION_EXE = "tabcal.exe";

            // On a 64-bit OS, Sysnative lets a 32-bit process reach the real System32 folder
            // instead of being redirected to SysWOW64.
            if (OSInfo.Bits.Contains("64-bit")) { calibrationFolder = "C:\\Windows\\Sysnative"; }
            else { calibrationFolder = Environment.GetFolderPath(Environment.SpecialFolder.System); }

            // Makes sure the folder ends with a separator before the file name is appended.
            if (calibrationFolder.EndsWith("\\") == false) { calibrationFolder = calibrationFolder + "\\"; }
            calibrationFile = calibrationFolder + CALIBRATION_EXE;

            // If the tool is missing, the user is told and the method returns without showing a
            // wait message.
            if (File.Exists(calibrationFile) == false)
            {
                MessageBox.Show("Unable to find executable \"" + calibrationFile +
                    "\" to run Windows sensor calibration.");
                return;
            }

            string args;
            if (_args != null) { args = " lincal novalidate devicekind=touch " + _args; }
            else { args = " userlincal novalidate devicekind=touch "; }

            // For example, a custom run ends up as " lincal novalidate devicekind=touch
            // XGridPts=96,1824 YGridPts=54,1026 DisplayID=" followed by the display name.
            args = args + " DisplayID=" + displayName;

            Process process;
            process = LaunchProcess(calibrationFile, args);

            waitForm_view = new WaitFormView();
            waitForm_Presenter = new WaitFormPresenter(waitForm_view, "Waiting for the calibration to complete... ",
                GlobalParameters.mainForm.GetLocation(), GlobalParameters.mainForm.GetSize());
            waitForm_Presenter.StartMessage();

            // The loop blocks the calling thread and repaints the main form every 500 ms until
            // tabcal exits.
            while (process.HasExited == false)
            {
                GlobalParameters.mainForm.RefreshForm();

                Thread.Sleep(500);
            }

            waitForm_Presenter.CloseMessage();
            waitForm_Presenter = null;
            ElroNia.tsLog(TraceLevel.Info, "END WaitForExit-3");
        }


        /// <summary>
        /// These are suggested point positions in percent and default to 5. Because they are
        /// instance fields, values read from a ZXY500 remain for later calls on the same object.
        /// </summary>
        private ushort suggestedX1 = 5;
        private ushort suggestedY1 = 5;
        private ushort suggestedX2 = 5;
        private ushort suggestedY2 = 5;
        private ushort suggestedX3 = 5;
        private ushort suggestedY3 = 5;
        private ushort suggestedX4 = 5;
        private ushort suggestedY4 = 5;

        /// <summary>
        /// Converts margins into pixel grid points on the screen whose device name contains the
        /// display name, then runs lincal with them. If several screens match, the last one wins;
        /// if none matches, the resolution stays 0 by 0 and every point is 0.
        /// </summary>
        private void customWindowsCalibration(TouchController _touchController, int _topMargin, int _bottomMargin, int _leftMargin, int _rightMargin)
        {
            string displayName = MultiDisplaySetup.GetDisplayNameForCalibration(_touchController.DeviceDetails);
            System.Drawing.Size displayResolution = new System.Drawing.Size();

            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.DeviceName.Contains(displayName))
                {
                    displayResolution.Width = screen.Bounds.Width;
                    displayResolution.Height = screen.Bounds.Height;
                }
            }

            int xMinMargin = 0, xMaxMargin = 0, yMinMargin = 0, yMaxMargin = 0;

            // Old mode: a margin of 0 becomes 5 percent, and if any margin is -1 a default of 5
            // percent of the longer side is used. For example, at 1920x1080 the default is 96,
            // giving X 96..1824 and Y 96..984.
            if (GlobalParameters.enableOldCalibration)
            {
                // Values have to be changed to accommodate tabcal.exe's lincal command.
                if (_topMargin == 0) { _topMargin = 5; }
                if (_bottomMargin == 0) { _bottomMargin = 5; }
                if (_leftMargin == 0) { _leftMargin = 5; }
                if (_rightMargin == 0) { _rightMargin = 5; }

                if (_topMargin == -1 || _bottomMargin == -1 || _leftMargin == -1 || _rightMargin == -1)
                {
                    // No suggested values found - use default values
                    int defaultMarginSize;
                    if (displayResolution.Width > displayResolution.Height)
                    {
                        defaultMarginSize = (int)(displayResolution.Width * 0.05f);
                    }
                    else
                    {
                        defaultMarginSize = (int)(displayResolution.Height * 0.05f);
                    }

                    xMinMargin = defaultMarginSize;
                    xMaxMargin = displayResolution.Width - defaultMarginSize;
                    yMinMargin = defaultMarginSize;
                    yMaxMargin = displayResolution.Height - defaultMarginSize;
                }
                else
                {
                    // Each margin is a percentage of its axis, for example width 1920 with left 5
                    // and right 5 gives xMin 96 and xMax 1824. Multiplying before dividing keeps
                    // the integer result exact to the pixel.
                    xMinMargin = (int)displayResolution.Width * _leftMargin / 100;
                    xMaxMargin = (int)displayResolution.Width - (int)displayResolution.Width * _rightMargin / 100;
                    yMinMargin = (int)displayResolution.Height * _topMargin / 100;
                    yMaxMargin = (int)displayResolution.Height - (int)displayResolution.Height * _bottomMargin / 100;
                }
            }
            else
            {  
                // Controller margins are specified as a percentage of the target area i.e. the display area
                // obtained from the OS.
                // The margins are applied to the positions in the controller that were measured by Windows
                // (which do not appear outside the display area)
                // This might result in margin overlaps if the controller was slightly miscalibrated prior to
                // undergoing this process

                if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY500 &&
                    _touchController.GetStatusValue(16).Value > 48)
                {
                    //Zxy500
                    suggestedX1 = _touchController.GetStatusValue(48).Value;
                    suggestedY1 = _touchController.GetStatusValue(49).Value;
                    suggestedX2 = _touchController.GetStatusValue(50).Value;
                    suggestedY2 = _touchController.GetStatusValue(51).Value;
                    suggestedX3 = _touchController.GetStatusValue(52).Value;
                    suggestedY3 = _touchController.GetStatusValue(53).Value;
                    suggestedX4 = _touchController.GetStatusValue(54).Value;
                    suggestedY4 = _touchController.GetStatusValue(55).Value;
                }
                
                // Status values 48 to 55 are read only for a ZXY500 whose status value 16 is above
                // 48. Any suggestion still 0 after that falls back to 5 percent.
                if (suggestedX1 == 0) { suggestedX1 = 5; }
                if (suggestedY1 == 0) { suggestedY1 = 5; }
                if (suggestedX2 == 0) { suggestedX2 = 5; }
                if (suggestedY2 == 0) { suggestedY2 = 5; }
                if (suggestedX3 == 0) { suggestedX3 = 5; }
                if (suggestedY3 == 0) { suggestedY3 = 5; }
                if (suggestedX4 == 0) { suggestedX4 = 5; }
                if (suggestedY4 == 0) { suggestedY4 = 5; }

                // This is the span left after the fixed margins, in percent. For example, left 10
                // and right 10 leave 80.
                int tempXMarginLimit = 100 - (_leftMargin + _rightMargin);
                int tempYMarginLimit = 100 - (_topMargin + _bottomMargin);

                // Each suggested percentage is scaled into that span and added to the fixed
                // margin. For example, left 10, span 80 and suggestedX1 5 give 10 + 5*80/100 = 14.
                margin1X = _leftMargin + ((int)suggestedX1 * tempXMarginLimit / 100);
                margin1Y = _topMargin + ((int)suggestedY1 * tempYMarginLimit / 100);

                margin2X = _rightMargin + ((int)suggestedX2 * tempXMarginLimit / 100);
                margin2Y = _topMargin + ((int)suggestedY2 * tempYMarginLimit / 100);

                margin3X = _leftMargin + ((int)suggestedX3 * tempXMarginLimit / 100);
                margin3Y = _bottomMargin + ((int)suggestedY3 * tempYMarginLimit / 100);

                margin4X = _rightMargin + ((int)suggestedX4 * tempXMarginLimit / 100);
                margin4Y = _bottomMargin + ((int)suggestedY4 * tempYMarginLimit / 100);

                // Only margin1X (left), margin4X (right), margin2Y (top) and margin4Y (bottom) set
                // the pixel limits. For example, width 1920 with margin1X 14 gives 26880/100 =
                // 268, and margin4X 14 gives xMax 1920 - 268 = 1652.
                xMinMargin = (int)displayResolution.Width * margin1X / 100;
                xMaxMargin = (int)displayResolution.Width - (int)displayResolution.Width * margin4X / 100;
                yMinMargin = (int)displayResolution.Height * margin2Y / 100;
                yMaxMargin = (int)displayResolution.Height - (int)displayResolution.Height * margin4Y / 100;
            }

            // This produces arguments such as "XGridPts=268,1652", the lowest and highest grid
            // point on each axis.
            string argsX = String.Format("XGridPts={0},{1}", xMinMargin, xMaxMargin);
            string argsY = String.Format("YGridPts={0},{1}", yMinMargin, yMaxMargin);
            launchWindowsCalibration(_touchController, argsX + " " + argsY);
        }

        /// <summary>
        /// Runs tabcal clearcal for this display, first for touch and then quietly for pen, waiting
        /// for each to exit and refreshing the main form every 200 ms. If the tool is missing, the
        /// user is told and nothing is cleared.
        /// </summary>
        private void clearWindowsTouchCalibrationForThisDisplay(TouchController _touchController)
        {
            string displayName = MultiDisplaySetup.GetDisplayNameForCalibration(_touchController.DeviceDetails);

            string calibrationFile;
            string calibrationFolder;
            const string CALIBRATION_EXE = "tabcal.exe";

            if (OSInfo.Bits.Contains("64-bit")) { calibrationFolder = "C:\\Windows\\Sysnative"; }
            else { calibrationFolder = Environment.GetFolderPath(Environment.SpecialFolder.System); }

            if (calibrationFolder.EndsWith("\\") == false) { calibrationFolder = calibrationFolder + "\\"; }
            calibrationFile = calibrationFolder + CALIBRATION_EXE;

            if (File.Exists(calibrationFile) == false)
            {
                MessageBox.Show("Unable to find executable \"" + calibrationFile + "\" to clear calibration.");
                return;
            }

            string argsTouch = "clearcal novalidate devicekind=touch DisplayID=" + displayName;
            string argsPen = "clearcal quiet novalidate devicekind=pen DisplayID=" + displayName;

            Process process;
            process = LaunchProcess(calibrationFile, argsTouch);

            while (process.HasExited == false)
            {
                GlobalParameters.mainForm.RefreshForm();
                Thread.Sleep(200);
            }
            ElroNia.tsLog(TraceLevel.Info, "END WaitForExit-1");

            // It doesn't really matter if this throws an error because no pen is detected on the system
            if (argsPen != null)
            {
                process = LaunchProcess(calibrationFile, argsPen);

                while (process.HasExited == false)
                {
                    GlobalParameters.mainForm.RefreshForm();
                    Thread.Sleep(200);
                }
                ElroNia.tsLog(TraceLevel.Info, "END WaitForExit-2");
            }
        }

        /// <summary>
        /// Runs on-board calibration directly, without the type detection, registry prompt and
        /// in-progress guard of controllerCalibration.
        /// </summary>
        public void OnCustomOnBoardCalibration(TouchController _touchController, int _topMargin, int _bottomMargin, int _leftMargin, int _rightMargin)
        {
            customOnBoardCalibration(_touchController, _topMargin, _bottomMargin, _leftMargin, _rightMargin);
        }

        /// <summary>
        /// SetScreen returns an empty string when the calibration screen can be set up. Any other
        /// text is shown to the user as the error, and no dialog opens.
        /// </summary>
        private void customOnBoardCalibration(TouchController _touchController, int _topMargin, int _bottomMargin, int _leftMargin, int _rightMargin)
        {
            controllerCalibrationForm = new ControllerCalibrationView();

            controllerCalibrationPresenter = new ControllerCalibrationPresenter(controllerCalibrationForm,
                _touchController, _topMargin, _bottomMargin, _leftMargin, _rightMargin);

            string result;
            result = controllerCalibrationPresenter.SetScreen();

            if (result == "")
            {
                // These flags are cleared again here only when _touchController is not null.
                GlobalParameters.pausePolling = true;
                GlobalParameters.no_GetFields = true;

                controllerCalibrationForm.ShowDialog();
                controllerCalibrationForm.Dispose();
                controllerCalibrationForm = null;

                // Update display -- this also refreshes MainForm.Controllers dictionary
                if (_touchController != null)
                {
                    GlobalParameters.mainForm.UpdateGUI();

                    // Let touchController settle down before resuming polling
                    Thread.Sleep(300);
                    GlobalParameters.pausePolling = false;
                    GlobalParameters.no_GetFields = false;
                }
            }
            else
            {
                MessageBox.Show(result);
            }

            controllerCalibrationForm = null;
            controllerCalibrationPresenter = null;
        }

        /// <summary>
        /// Starts the file through the shell with a hidden window and returns the Process, so
        /// callers can poll HasExited.
        /// </summary>
        private Process LaunchProcess(string _fileName, string _args)
        {
            ProcessStartInfo startInfo;
            startInfo = new ProcessStartInfo(_fileName);
            startInfo.Arguments = _args;
            startInfo.UseShellExecute = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;

            ElroNia.tsLog(TraceLevel.Info, "START Cal process-3");
            Process process = Process.Start(startInfo);

            process.StartInfo.RedirectStandardOutput = false;
            process.StartInfo.RedirectStandardError = false;

            return process;
        }
    }
}
