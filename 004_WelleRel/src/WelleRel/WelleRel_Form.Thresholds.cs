/*
 * Lets the user adjust touch thresholds, palm rejection and pressure settings, start touch
 * calibration and change mouse or point-click mode, and writes each change to the connected touch
 * controller. Each setting follows one pattern: a track bar's Scroll event only refreshes its
 * label, while its MouseUp event, its plus and minus buttons and the shared Left/Right key handler
 * refresh the label and then send the value through the matching UpdateController method.
 * Calibration requests from buttons or callers all pass through the six-argument
 * controllerCalibration. That method pauses polling, picks on-board, standard Windows or custom
 * Windows calibration, and may clear Windows calibration data with tabcal.exe before running the
 * chosen routine. The file also holds the shutdown path that disconnects the controller and shows
 * an exit message before closing the form.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

using System.Drawing.Text;
using System.IO;
using System.IO.Ports;
using System.Security.Policy;
using Microsoft.Win32;
using Bratetor.SolriTro;
using System.Management;


namespace WelleRel
{
    public partial class WelleRel_Form : System.Windows.Forms.Form
    {
        #region Variables
        /// <summary>
        /// Exit reasons with implicit values Normal = 0, SpecifyPort = 1 and PortInUse = 2; closeMe
        /// shows both the name and the number of any value other than Normal.
        /// </summary>
        public enum ExitType { Normal, SpecifyPort, PortInUse };
        #endregion

        #region Update Controller

        /// <summary>
        /// Reads both threshold track bars and writes them to the controller in the form its type
        /// needs; controller types not listed in the switch, and those listed with an empty case,
        /// are left unchanged.
        /// </summary>
        private void UpdateController_LowerTouchThreshold()
        {
            // Both values are read fresh from the track bars, so the upper threshold is sent as
            // well even though only the lower bar changed.
            ushort lowerTouchThreshold = (ushort)trackBar_LowerTouchThreshold.Value;
            ushort touchThreshold = (ushort)trackBar_TouchThreshold.Value;

            switch (touchController.touchControllerType)
            {
                // This controller type takes both thresholds in one call as bytes, so only the low
                // 8 bits of each track bar value reach it.
                case TouchController.TouchControllerType.ZXY100:
                    touchController.zxy100.SetTouchThresholds((byte)lowerTouchThreshold, (byte)touchThreshold);
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    // The write order depends on the controller's current upper threshold: if the
                    // new release value is above it, the upper (touch) threshold goes out first,
                    // otherwise the release value goes first. For example, with UpperThreshold 40
                    // and new values lower 45 and upper 60, touch 60 is written before release 45.
                    if (lowerTouchThreshold > touchController.UpperThreshold)
                    {
                        touchController.SetConfigParam(TouchController.CONFIG_PARAM_ID__TOUCH_THRESHOLD, touchThreshold);
                        touchController.SetConfigParam(TouchController.CONFIG_PARAM_ID__TOUCH_THRESHOLD_RELEASE, lowerTouchThreshold);
                    }
                    else
                    {
                        touchController.SetConfigParam(TouchController.CONFIG_PARAM_ID__TOUCH_THRESHOLD_RELEASE, lowerTouchThreshold);
                        touchController.SetConfigParam(TouchController.CONFIG_PARAM_ID__TOUCH_THRESHOLD, touchThreshold);
                    }
                    break;
                // These controller types accept no lower threshold from this method, so changing
                // the bar for them only updates the label.
                case TouchController.TouchControllerType.ZXY200_TYPE_A1:
                case TouchController.TouchControllerType.ZXY200_TYPE_A2:
                case TouchController.TouchControllerType.ZXY400:
                case TouchController.TouchControllerType.ZXY500:
                case TouchController.TouchControllerType.ZXY600:
                    break;
            }
        }

        /// <summary>
        /// Dragging only redraws the label; the value reaches the controller once, when the mouse
        /// is released.
        /// </summary>
        private void trackBar_LowerTouchThreshold_Scroll(object sender, EventArgs e)
        {
            UpdateGraphics_LowerTouchThreshold();
        }

        /// <summary>
        /// Sends the value on release; trackBar_KeyUp also calls this handler with null arguments,
        /// which it does not read.
        /// </summary>
        private void trackBar_LowerTouchThreshold_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateGraphics_LowerTouchThreshold();
            UpdateController_LowerTouchThreshold();
        }

        /// <summary>
        /// Steps up by one unless already at Maximum, then refreshes the label and sends the value;
        /// at Maximum the current value is sent again.
        /// </summary>
        private void button_Increase_LowerTouchThreshold_Click(object sender, EventArgs e)
        {
            if (trackBar_LowerTouchThreshold.Value < trackBar_LowerTouchThreshold.Maximum)
            {
                trackBar_LowerTouchThreshold.Value += 1;
            }

            UpdateGraphics_LowerTouchThreshold();
            UpdateController_LowerTouchThreshold();
        }

        private void button_Decrease_LowerTouchThreshold_Click(object sender, EventArgs e)
        {
            // The lower bound for this button is a fixed 10, not the track bar's Minimum, so the
            // button never takes the value below 10; from 10 the same value is sent again.
            if (trackBar_LowerTouchThreshold.Value > 10)
            {
                trackBar_LowerTouchThreshold.Value -= 1;
            }

            UpdateGraphics_LowerTouchThreshold();
            UpdateController_LowerTouchThreshold();
        }

        #endregion Update Controller
        
        #region Palm Rejection

        /// <summary>
        /// Same pattern as the threshold buttons: step within Minimum..Maximum, redraw the label,
        /// then send the value to the controller.
        /// </summary>
        private void button_Increase_PalmRejectionThreshold_Click(object sender, EventArgs e)
        {
            if (trackBar_PalmRejectionThreshold.Value < trackBar_PalmRejectionThreshold.Maximum)
            {
                trackBar_PalmRejectionThreshold.Value++;
            }

            UpdateGraphics_PalmRejectionThreshold();
            UpdateController_PalmRejectionThreshold();
        }

        private void button_Decrease_PalmRejectionThreshold_Click(object sender, EventArgs e)
        {
            if (trackBar_PalmRejectionThreshold.Value > trackBar_PalmRejectionThreshold.Minimum)
            {
                trackBar_PalmRejectionThreshold.Value--;
            }

            UpdateGraphics_PalmRejectionThreshold();
            UpdateController_PalmRejectionThreshold();
        }

        /// <summary>
        /// Builds the palm rejection label from the current track bar value and repaints the bar.
        /// </summary>
        private void UpdateGraphics_PalmRejectionThreshold()
        {
            int val = trackBar_PalmRejectionThreshold.Value;
            string labelText = "Palm Rejection Threshold: ";
            // The track bar's Minimum is shown as "OFF" rather than as a number; every other value
            // is shown as its number.
            if (val == trackBar_PalmRejectionThreshold.Minimum)
            {
                labelText += "OFF";
            }
            else
            {
                labelText += trackBar_PalmRejectionThreshold.Value.ToString();
            }
            label_PalmRejectionThreshold.Text = labelText;
            trackBar_PalmRejectionThreshold.Invalidate();
        }

        /// <summary>
        /// Sends the palm rejection value under a parameter ID chosen by controller type; ZXY100
        /// and any unlisted type get nothing.
        /// </summary>
        private void UpdateController_PalmRejectionThreshold()
        {
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    break;

                case TouchController.TouchControllerType.ZXY110:
                    // ZXY110 uses its own parameter ID, different from the one shared by the
                    // ZXY200, ZXY400, ZXY500 and ZXY600 types below.
                    touchController.SetConfigParam(TouchController.CONFIG_PARAM_ID__ZXY110__PALM_REJECT_THRESHOLD, (ushort)trackBar_PalmRejectionThreshold.Value);
                    break;

                case TouchController.TouchControllerType.ZXY200_TYPE_B:
                case TouchController.TouchControllerType.ZXY200_TYPE_A1:
                case TouchController.TouchControllerType.ZXY200_TYPE_A2:
                case TouchController.TouchControllerType.ZXY400:
                case TouchController.TouchControllerType.ZXY500:
                case TouchController.TouchControllerType.ZXY600:
                    touchController.SetConfigParam(TouchController.CONFIG_PARAM_ID__ZXY200_TYPE_A__PALM_REJECT_THRESHOLD, (ushort)trackBar_PalmRejectionThreshold.Value);
                    break;
            }
        }

        /// <summary>
        /// These two handlers drive the palm rejection track bar: Scroll only redraws, MouseUp
        /// redraws and sends.
        /// </summary>
        private void trackBar_PalmRejectWeightLimit_Scroll(object sender, EventArgs e)
        {
            UpdateGraphics_PalmRejectionThreshold();
        }

        private void trackBar_PalmRejectWeightLimit_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateGraphics_PalmRejectionThreshold();
            UpdateController_PalmRejectionThreshold();
        }


        #endregion Palm Rejection

        #region Pressure Control

        /// <summary>
        /// Refreshes only the label and the bar's painting; the controller is written separately by
        /// UpdateController_PressureSmoothing.
        /// </summary>
        private void UpdateGraphics_PressureSmoothing()
        {
            label_PressureSmoothing.Text = "Pressure Smoothing: " + trackBar_PressureSmoothing.Value.ToString();
            trackBar_PressureSmoothing.Invalidate();
        }
        
        private void UpdateGraphics_PressureScaling()
        {
            label_PressureScaling.Text = "Pressure Scaling: " + trackBar_PressureScaling.Value.ToString();
            trackBar_PressureScaling.Invalidate();
        }
        
        /// <summary>
        /// Unlike the palm rejection method, this uses no per-type switch: GetConfigParamMapping
        /// turns the generic pressure smoothing ID into the ID for the connected controller, and
        /// that ID is written with the track bar value.
        /// </summary>
        private void UpdateController_PressureSmoothing()
        {
            touchController.SetConfigParam(touchController.GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__PRESSURE_SMOOTHING), (ushort)trackBar_PressureSmoothing.Value);
        }

        /// <summary>
        /// Same lookup as pressure smoothing, using the pressure scaling ID.
        /// </summary>
        private void UpdateController_PressureScaling()
        {
            touchController.SetConfigParam(touchController.GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__PRESSURE_SCALING), (ushort)trackBar_PressureScaling.Value);
        }
        
        /// <summary>
        /// Each pressure button steps its bar within Minimum..Maximum, then redraws and sends; the
        /// value is sent even when the bar is already at its limit.
        /// </summary>
        private void button_PressureSmoothing_Increase_Click(object sender, EventArgs e)
        {
            if (trackBar_PressureSmoothing.Value < trackBar_PressureSmoothing.Maximum)
            {
                trackBar_PressureSmoothing.Value++;
            }

            UpdateGraphics_PressureSmoothing();
            UpdateController_PressureSmoothing();
        }

        private void button_PressureSmoothing_Decrease_Click(object sender, EventArgs e)
        {
            if (trackBar_PressureSmoothing.Value > trackBar_PressureSmoothing.Minimum)
            {
                trackBar_PressureSmoothing.Value--;
            }

            UpdateGraphics_PressureSmoothing();
            UpdateController_PressureSmoothing();
        }

        private void button_PressureScaling_Increase_Click(object sender, EventArgs e)
        {
            if (trackBar_PressureScaling.Value < trackBar_PressureScaling.Maximum)
            {
                trackBar_PressureScaling.Value++;
            }

            UpdateGraphics_PressureScaling();
            UpdateController_PressureScaling();
        }

        private void button_PressureScaling_Decrease_Click(object sender, EventArgs e)
        {
            if (trackBar_PressureScaling.Value > trackBar_PressureScaling.Minimum)
            {
                trackBar_PressureScaling.Value--;
            }

            UpdateGraphics_PressureScaling();
            UpdateController_PressureScaling();
        }

        /// <summary>
        /// As with the other bars, dragging only redraws and the value is sent when the mouse is
        /// released.
        /// </summary>
        private void trackBar_PressureSmoothing_Scroll(object sender, EventArgs e)
        {
            UpdateGraphics_PressureSmoothing();
        }
        
        private void trackBar_PressureSmoothing_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateGraphics_PressureSmoothing();
            UpdateController_PressureSmoothing();
        }

        private void trackBar_PressureScaling_Scroll(object sender, EventArgs e)
        {
            UpdateGraphics_PressureScaling();
        }

        private void trackBar_PressureScaling_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateGraphics_PressureScaling();
            UpdateController_PressureScaling();
        }


        #endregion Pressure Control

        /// <summary>
        /// Shared KeyUp logic: Left and Right step the given bar by one within Minimum..Maximum,
        /// then run that bar's MouseUp handler with null arguments so the label is redrawn and the
        /// value sent just as for a mouse release.
        /// </summary>
        private void trackBar_KeyUp(TrackBar t, KeyEventArgs e)
        {
            // Any key other than Left or Right clears this flag, so no value is sent for it.
            bool bRelevantKeyPress = true;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    if (t.Value > t.Minimum) t.Value--;
                    break;
                case Keys.Right:
                    if (t.Value < t.Maximum) t.Value++;
                    break;
                default: bRelevantKeyPress = false; break;
            }
            if (bRelevantKeyPress)
            {
                // Only these five bars are matched; a bar not listed here would have its value
                // stepped but nothing sent.
                if (t == trackBar_NumberOfTouches) trackBar_NumberOfTouches_MouseUp(null, null);
                else if (t == trackBar_GlassThickness) trackBar_GlassThickness_MouseUp(null, null);
                else if (t == trackBar_TouchThreshold) trackBar_TouchThreshold_MouseUp(null, null);
                else if (t == trackBar_LowerTouchThreshold) trackBar_LowerTouchThreshold_MouseUp(null, null);
                else if (t == trackBar_PalmRejectionThreshold) trackBar_PalmRejectWeightLimit_MouseUp(null, null);
            }
        }

        /// <summary>
        /// Each KeyUp handler below passes its own track bar to trackBar_KeyUp, which uses that
        /// reference, not the sender, to decide what to update.
        /// </summary>
        private void trackBar_NumberOfTouches_KeyUp(object sender, KeyEventArgs e)
        {
            trackBar_KeyUp(trackBar_NumberOfTouches, e);
        }

        private void trackBar_GlassThickness_KeyUp(object sender, KeyEventArgs e)
        {
            trackBar_KeyUp(trackBar_GlassThickness, e);
        }

        private void trackBar_TouchThreshold_KeyUp(object sender, KeyEventArgs e)
        {
            trackBar_KeyUp(trackBar_TouchThreshold, e);
        }

        private void trackBar_LowerTouchThreshold_KeyUp(object sender, KeyEventArgs e)
        {
            trackBar_KeyUp(trackBar_LowerTouchThreshold, e);
        }

        private void trackBar_PalmRejectionThreshold_KeyUp(object sender, KeyEventArgs e)
        {
            trackBar_KeyUp(trackBar_PalmRejectionThreshold, e);
        }

        /// <summary>
        /// Returns an empty string whatever key is passed; the key is not read.
        /// </summary>
        public string getControllerDetailsByKey(string key)
        {
            return "";
        }

        /// <summary>
        /// Runs the Windows display-to-touch-controller assignment tool and then reloads the
        /// controller display bindings from the registry.
        /// </summary>
        private void button_WindowsDisplaySetup_Click(object sender, EventArgs e)
        {
            // Without admin rights the existing calibration data and bindings are left as they
            // are, and the tool still runs.
            if (CommonFunctions.UserHasAdminRights())
            {
                RalviLix.RemoveWindowsTouchCalibrationData(); //not essential but we are launching the Windows display<==>Controller assignment utility, so this is a cleanup tidy thing.
                RalviLix.RemoveWindowsTouchControllerDisplayBindings();
            }


            string strWindowsAppPath = "";
            string strFindApp = "";
            // On 64-bit Windows the Sysnative path lets a 32-bit process reach the real System32
            // folder instead of being redirected by WOW64; on 32-bit Windows the normal System
            // folder is used.
            if (OSInfo.Bits.Contains("64-bit"))
            {
                strFindApp = @"C:\Windows\Sysnative";
                strWindowsAppPath = strFindApp + @"\MultiDigiMon.exe";
            }
            else
            {
                strFindApp = Environment.GetFolderPath(Environment.SpecialFolder.System);
                strWindowsAppPath = strFindApp + @"\MultiDigiMon.exe";
            }

            // If the tool is missing the method returns here, before bindings are reloaded, even
            // though they may already have been removed above.
            if (!File.Exists(strWindowsAppPath))
            {
                MessageBox.Show("Unable to find file \"" + strWindowsAppPath + "\" to launch display<==>controller assignment.");
                return;
            }

            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo(strWindowsAppPath);

                processStartInfo.Arguments = "-touch";
                processStartInfo.WorkingDirectory = strFindApp;
                // Process.Start(...).WaitForExit() blocks the UI thread until the tool closes, so
                // the wait cursor is the only feedback meanwhile.
                this.UseWaitCursor = true;
                Process.Start(processStartInfo).WaitForExit();
                this.UseWaitCursor = false;
            }
            catch (Exception me)
            {
                // On a failed launch the wait cursor is cleared and the bindings from the registry
                // are applied again before returning.
                this.UseWaitCursor = false;
                System.Console.WriteLine(me.Message);
                MessageBox.Show(me.Message);
                RalviLix.UpdateControllerDisplayBindingFromRegistry();   // the bindings were cleared above
                return;
            }
            // After a normal exit the method waits one second, reloads the bindings, then runs the
            // tab-change handler directly so the current tab redraws with the new assignment.
            Thread.Sleep(1000);
            RalviLix.UpdateControllerDisplayBindingFromRegistry();
            tabControlMain_SelectedIndexChanged(this, new EventArgs());
        }

        #region Controller Options

        /// <summary>
        /// On-board calibration is refused unless the screen chosen for this controller's
        /// calibration is in Landscape orientation.
        /// </summary>
        private void button_CustomOnBoardCalibration_Click(object sender, EventArgs e)
        {
            if (DisplayDevices.GetScreenOrientation(MultiDisplaySetup.GetScreenForCalibration(touchController.DeviceDetails).DeviceName) != ScreenOrientation.Landscape)
            { 
                MessageBox.Show("This feature is only available when the Screen Orientation is 'Landscape'", "WARNING");
                return;
            }
            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "ManualSetup-->ControllerOptions-->Custom OnBoard Calibration");
            controllerCalibration(CalibrationType.ON_BOARD, true);
        }

        /// <summary>
        /// Forces custom Windows calibration with the sub-menu, whatever the controller supports.
        /// </summary>
        private void button_CustomWindowsCalibration_Click(object sender, EventArgs e)
        {
            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "ManualSetup-->ControllerOptions-->Custom Windows Calibration");
            controllerCalibration(CalibrationType.WINDOWS_CUSTOM, true);
        }

        /// <summary>
        /// The shorter overloads all feed the six-argument version; CalibrationType.NULL lets it
        /// choose the type, and margins left out default to 0.
        /// </summary>
        private void controllerCalibration(bool bShowSubMenu)
        {
            controllerCalibration(CalibrationType.NULL, bShowSubMenu);
        }

        private void controllerCalibration(CalibrationType eCalType, bool bShowSubMenu)
        {
            controllerCalibration(eCalType, bShowSubMenu, 0, 0, 0, 0);
        }
        
        /// <summary>
        /// Public entry with explicit margins: type chosen automatically and no sub-menu dialog.
        /// </summary>
        public void controllerCalibration(int top, int bottom, int left, int right)
        {
            controllerCalibration(CalibrationType.NULL, false, top, bottom, left, right);
        }
        
        /// <summary>
        /// Main calibration flow. It stops polling and field reads and disables the wizard buttons,
        /// resolves the calibration type, may clear Windows calibration data, may show the margin
        /// dialog, runs the chosen calibration, and then restores the UI.
        /// </summary>
        private void controllerCalibration(CalibrationType eCalType, bool bShowSubMenu, int top, int bottom, int left, int right)
        {
            // These flags are set before anything else, so the controller is not polled while
            // dialogs and external tools run.
            pausePolling = true;
            no_GetFields = true;
            enableWizardButtons(false);
            
            bool removeWindowsCalibration = false;
            bool runCalibration = true;
            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "START controllerCalibration");
            // bControllerCalibrationFlag blocks re-entry, for example through Application.DoEvents
            // or window refreshes during calibration. A nested call skips the whole body but still
            // re-enables buttons and resumes polling at the end.
            if (!bControllerCalibrationFlag)
            {
                bControllerCalibrationFlag = true;

                this.Cursor = Cursors.WaitCursor;

                // Type selection when none was given: on-board if the controller supports it;
                // otherwise WINDOWS_CUSTOM with the sub-menu, or WINDOWS_STANDARD without it.
                if (eCalType == CalibrationType.NULL) //not explicitly specified
                {
                    //Figure out which type of controller calibration
                    if (touchController.OnBoardCalibration_isSupported)
                    {
                        eCalType = CalibrationType.ON_BOARD;
                    }
                    else
                    {
                        if (bShowSubMenu)
                        { //let the user choose ...
                            eCalType = CalibrationType.WINDOWS_CUSTOM;
                        }
                        else
                        { //stick with the "standard" Windows'ish way of doing things
                            eCalType = CalibrationType.WINDOWS_STANDARD;
                        }
                    }
                }

                ElroNia.tsLog(ElroNia.LOG_INFORMATION, "eCalType=" + eCalType.ToString());

                //Before OnBoard calibration stage, we need to check for, and remove if found, Windows Touch Calibration data?
                string key = RalviLix.GetControllerUniqueKey(touchController.DeviceDetails);
                // Any non-empty result means Windows calibration data exists; it is only acted on
                // below when on-board calibration was chosen.
                string windowsTouchCalibrationRegistryKeys = RalviLix.FindWindowsTouchCalibrationData();
                ElroNia.tsLog(ElroNia.LOG_INFORMATION, "key='" + key + "'");
                ElroNia.tsLog(ElroNia.LOG_INFORMATION, "windowsTouchCalibrationRegistryKeys='" + windowsTouchCalibrationRegistryKeys + "'");

                // Windows calibration data is checked only before on-board calibration, and the
                // user is asked whether to remove it.
                if ((eCalType == CalibrationType.ON_BOARD) && (windowsTouchCalibrationRegistryKeys != ""))
                {
                    string message = "SelsaRex has found touch calibration data in the Windows registry for Bratetor touch controllers";
                    message += "\n\n";
                    message += "Select 'Yes' to remove this before running OnBoard calibration";
                    var messageBoxResult = MessageBox.Show(message, "SelsaRex", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    ElroNia.tsLog(ElroNia.LOG_INFORMATION, message);
                    if (messageBoxResult == DialogResult.Yes)
                    {
                        ElroNia.tsLog(ElroNia.LOG_INFORMATION, "result = 'Yes'");
                        if (CommonFunctions.UserHasAdminRights())
                        {
                            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "UserHasAdminRights = true");
                            clearWindowsTouchCalibrationForThisDisplay();
                            RalviLix.RemoveWindowsTouchCalibrationData();
                        }
                        else
                        {
                            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "UserHasAdminRights = false");
                            Thread.Sleep(ZXY200_PALM_REJECT_LIMIT_HIGH);

                            // Without admin rights the removal cannot run, so both the sub-menu
                            // and the calibration are cancelled and the user is told to restart
                            // the application as administrator.
                            bShowSubMenu = false;
                            runCalibration = false;
                            System.Windows.Forms.MessageBox.Show("You do not have the correct permissions to use this feature. Close the application then right-click on SelsaRex.exe and select \"Run as administrator\".", "SelsaRex", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                        }
                    }
                }

                //Define the area affected by the calibration
                if (bShowSubMenu)
                {
                    MultiDisplaySetup.GetDisplayNameForCalibration(touchController.DeviceDetails);
                    bool showWindowsCalibrationOptions = false;
                    // The dialog shows its Windows calibration options only for custom Windows
                    // calibration run with admin rights.
                    if (eCalType == CalibrationType.WINDOWS_CUSTOM && CommonFunctions.UserHasAdminRights())
                    {
                        showWindowsCalibrationOptions = true;
                    }
                    ElroNia.tsLog(ElroNia.LOG_INFORMATION, "showWindowsCalibrationOptions=" + showWindowsCalibrationOptions.ToString());
                    // Sized and placed from this form; ShowDialog blocks until the user closes it.
                    customCalCtrlForm = new CalibrateControlForm(this.Location, this.Size, showWindowsCalibrationOptions);
                    customCalCtrlForm.moreThanOneTouchscreen = false;
                    customCalCtrlForm.ShowDialog();
                    // OK replaces the margins with the dialog's values and may switch the type to
                    // standard Windows calibration; any other result cancels the calibration.
                    if (customCalCtrlForm.DialogResult == DialogResult.OK)
                    {
                        top = customCalCtrlForm.top;
                        bottom = customCalCtrlForm.bottom;
                        left = customCalCtrlForm.left;
                        right = customCalCtrlForm.right;
                        removeWindowsCalibration = customCalCtrlForm.removeWindowsCalibration;
                        if (customCalCtrlForm.runWindowsStandardCalibration)
                        {
                            eCalType = CalibrationType.WINDOWS_STANDARD;
                        }
                    }
                    else
                    {
                        runCalibration = false;
                    }

                    //Close the custom calibration control form
                    customCalCtrlForm.Close();
                    // The dialog is disposed and its field cleared, so customCalCtrlForm is only
                    // set while the dialog is open.
                    customCalCtrlForm.Dispose();
                    customCalCtrlForm = null;
                }

                // Standard Windows calibration run with admin rights always clears the existing
                // Windows calibration for this display first.
                if (eCalType == CalibrationType.WINDOWS_STANDARD && CommonFunctions.UserHasAdminRights())
                {
                    removeWindowsCalibration = true;
                }

                ElroNia.tsLog(ElroNia.LOG_INFORMATION, "runCalibration=" + runCalibration.ToString());

                // When runCalibration is false the method goes straight to restoring the cursor
                // and UI.
                if (runCalibration)
                {
                    ElroNia.tsLog(ElroNia.LOG_INFORMATION, "removeWindowsCalibration=" + removeWindowsCalibration.ToString());
                    if (removeWindowsCalibration)
                    {
                        ElroNia.tsLog(ElroNia.LOG_INFORMATION, "clearWindowsTouchCalibrationForThisDisplay() ...");
                        //No need to go through all the checks, as SelsaRex must have Admin rights to be here anyway, so no need to call RalviLix.RemoveWindowsTouchCalibrationData(); here, just once we exit SelsaRex.
                        clearWindowsTouchCalibrationForThisDisplay();
                        // Clears this display's data through tabcal and then removes the registry
                        // data for this controller's key.
                        RalviLix.RemoveWindowsTouchCalibrationData(key);
                    }

                    ElroNia.tsLog(ElroNia.LOG_INFORMATION, "eCalType="+eCalType.ToString());
                    ElroNia.tsLog(ElroNia.LOG_INFORMATION, string.Format("top={0},bottom={1},left={2},right={3}", new object[] { top, bottom, left, right }));
                    // The type has been resolved above, so NULL has no case here.
                    switch (eCalType)
                    {
                        case CalibrationType.WINDOWS_STANDARD:
                            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "launchWindowsCalibration(null) ...");
                            launchWindowsCalibration(null);
                            break;
                        case CalibrationType.WINDOWS_CUSTOM:
                            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "customWindowsCalibration(top, bottom, left, right) ...");
                            customWindowsCalibration(top, bottom, left, right);
                            break;
                        case CalibrationType.ON_BOARD:
                            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "customOnBoardCalibration(top, bottom, left, right) ...");
                            customOnBoardCalibration(top, bottom, left, right);
                            break;
                    }
                }

                // Clears the wait cursor, forces a repaint and processes pending messages before
                // the re-entry flag is released.
                this.Cursor = Cursors.Default;

                this.Invalidate();
                Application.DoEvents();
                bControllerCalibrationFlag = false;
            }
            // These lines run on every call, nested or not, so polling and field reads always
            // resume when the method returns.
            enableWizardButtons(true);
            pausePolling = false;
            no_GetFields = false;

            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "END controllerCalibration");
        }

        /// <summary>
        /// Runs tabcal.exe twice for the display used for this controller's calibration: first
        /// clearing touch calibration, then pen calibration.
        /// </summary>
        private void clearWindowsTouchCalibrationForThisDisplay()
        {
            

            string display = MultiDisplaySetup.GetDisplayNameForCalibration(touchController.DeviceDetails);



            string exe = @"tabcal.exe";
            string folderName;
            string strFind;
            // Same folder choice as the display setup button; a trailing backslash is added if
            // missing before the file name is appended.
            if (OSInfo.Bits.Contains("64-bit"))
            {
                folderName = @"C:\Windows\Sysnative";
            }
            else
            {
                folderName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            }
            if (!folderName.EndsWith("\\"))
            {
                folderName += "\\";
            }

            strFind = folderName + exe;

            // If tabcal.exe is missing, a message is shown and nothing is cleared.
            if (!File.Exists(strFind))
            {
                MessageBox.Show("Unable to find executable \"" + strFind + "\" to clear calibration.");
                return;
            }

            // The display name is appended as given; only the pen run includes the quiet option.
            string argsTouch = "clearcal novalidate devicekind=touch DisplayID=" + display;
            string argsPen = "clearcal quiet novalidate devicekind=pen DisplayID=" + display;

            ProcessStartInfo process = new ProcessStartInfo(strFind);
            process.Arguments = argsTouch;
            process.UseShellExecute = true;
            process.WindowStyle = ProcessWindowStyle.Hidden;
            // UseShellExecute with a hidden window starts tabcal without a visible console.
            Process proc = new Process();
            proc.StartInfo = process;
            proc.Start();
            // Polls for exit instead of calling WaitForExit so the form can repaint between
            // checks, while the UI thread still waits here.
            while (!proc.HasExited)
            {
                this.Refresh();
                Thread.Sleep(ZXY200_PALM_REJECT_LIMIT_HIGH);
            }
            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "END WaitForExit-1");

            if (argsPen != null)
            {
                // The same Process object is started again with the pen arguments.
                process.Arguments = argsPen;
                proc.StartInfo = process;
                proc.Start();
                // A wait message stays on screen while the pen run is active and is closed once it
                // exits.
                waitForm = new WaitForm("Waiting for the calibration to start... ", this.Location, this.Size);
                while (!proc.HasExited)
                {
                    waitForm.startMessage();
                    this.Refresh();
                    Thread.Sleep(1000);
                }
                waitForm.closeMessage();
                waitForm = null;
                ElroNia.tsLog(ElroNia.LOG_INFORMATION, "END WaitForExit-2");
            }
            proc.Dispose();
        }

        /// <summary>
        /// Runs tabcal linearization calibration for the display used for this controller's
        /// calibration and blocks, with a wait message, until it ends.
        /// </summary>
        public void launchWindowsCalibration(string args)
        {
            string display = MultiDisplaySetup.GetDisplayNameForCalibration(touchController.DeviceDetails);

            string exe = @"tabcal.exe";
            string folderName;
            string strFind;
            if (OSInfo.Bits.Contains("64-bit"))
            {
                folderName = @"C:\Windows\Sysnative";
            }
            else
            {
                folderName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            }
            if (!folderName.EndsWith("\\"))
            {
                folderName += "\\";
            }

            strFind = folderName + exe;

            if (!File.Exists(strFind))
            {
                MessageBox.Show("Unable to find executable \"" + strFind + "\" to run Windows sensor calibration.");
                return;
            }

            string calArgs;
            // With arguments (such as grid points from customWindowsCalibration) lincal is run
            // with them; with null, userlincal runs with no grid options.
            if (args != null)
            {
                calArgs = " lincal novalidate devicekind=touch " + args;
            }
            else
            {
                calArgs = " userlincal novalidate devicekind=touch ";
            }

            // The display ID is always appended last, so it follows any grid point arguments.
            calArgs = calArgs + " DisplayID=" + display;

            ProcessStartInfo process = new ProcessStartInfo(strFind);
            process.Arguments = calArgs;
            process.UseShellExecute = true;
            process.WindowStyle = ProcessWindowStyle.Hidden;

            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "START Cal process-3");
            // The redirect settings below are changed after the process has already started.
            Process proc = System.Diagnostics.Process.Start(process);
            proc.StartInfo.RedirectStandardOutput = false;
            proc.StartInfo.RedirectStandardError = false;
            waitForm = new WaitForm("Waiting for the calibration to complete... ", this.Location, this.Size);
            // Polls for exit while repainting this form, as in
            // clearWindowsTouchCalibrationForThisDisplay.
            while (!proc.HasExited)
            {
                this.Refresh();
                Thread.Sleep(ZXY200_PALM_REJECT_LIMIT_HIGH);
            }
            proc.Dispose();
            waitForm.closeMessage();
            waitForm = null;
            ElroNia.tsLog(ElroNia.LOG_INFORMATION, "END WaitForExit-3");
        }

        /// <summary>
        /// Turns margins into calibration grid points for the display used for this controller's
        /// calibration and passes them to launchWindowsCalibration.
        /// </summary>
        private void customWindowsCalibration(int topMargin, int bottomMargin, int leftMargin, int rightMargin)
        {
            string display = MultiDisplaySetup.GetDisplayNameForCalibration(touchController.DeviceDetails);

            //initial values, full display
            int curWidth = 0;
            int curHeight = 0;
            

            // Takes the size of the screen whose device name contains the display name; if several
            // match, the last one wins, and if none match width and height stay 0, so every grid
            // point becomes 0.
            foreach (var screen in Screen.AllScreens)
            {
                if (screen.DeviceName.Contains(display))
                {
                    curWidth = screen.Bounds.Width;
                    curHeight = screen.Bounds.Height;
                }
            }
            // set custom indents based on user choice
            int leftDisplayArea = 0;
            int rightDisplayArea = 0; 
            int topDisplayArea = 0;
            int bottomDisplayArea = 0;
            // A margin of -1 asks for default margins: 5% of the longer side on every edge.
            // Margins of 0 from the shorter overloads fall into the percentage branch and give the
            // full display.
            if ((topMargin == -1) || (bottomMargin == -1) || (leftMargin == -1) || (rightMargin == -1))
            {

                // user did not choose custom indents set standard ones.
                int margin;
                // Example: on a 1920x1080 screen the margin is 96, so X runs 96..1824 and Y runs
                // 96..984.
                if (curWidth > curHeight)
                {
                    margin = (int)(curWidth * 0.05f);
                }
                else
                {
                    margin = (int)(curHeight * 0.05f);
                }
                leftDisplayArea = margin;
                rightDisplayArea = curWidth - margin;
                topDisplayArea = margin;
                bottomDisplayArea = curHeight - margin;
            }
            else // working with the user data
            {
                // Margins are percentages of each side, using integer division. Example: on
                // 1920x1080 with all margins 5, X runs 96..1824 and Y runs 54..1026.
                leftDisplayArea = (curWidth * leftMargin) / 100;
                rightDisplayArea = curWidth - (curWidth * rightMargin) / 100;
                topDisplayArea = (curHeight * topMargin) / 100;
                bottomDisplayArea = curHeight - (curHeight * bottomMargin) / 100;
            }

            //Tweak to limit the area in which we crosshairs are run.
            string argsLeft = string.Format("XGridPts={0},{1}", new object[] { leftDisplayArea, rightDisplayArea});
            string argsTop = string.Format("YGridPts={0},{1}", new object[] { topDisplayArea, bottomDisplayArea });

            // The grid strings are joined with a space and sent as the tabcal arguments.
            launchWindowsCalibration(argsLeft + " " + argsTop);
        }

        /// <summary>
        /// Default on-board calibration with 5 on every margin.
        /// </summary>
        private void customOnBoardCalibration()
        {
            customOnBoardCalibration(5, 5, 5, 5);
        }

        /// <summary>
        /// Shows the on-board calibration form for the current controller with the given margins,
        /// then reads the fields back.
        /// </summary>
        private void customOnBoardCalibration(int topMargin, int bottomMargin, int leftMargin, int rightMargin)
        {
            myControllerCalibrationForm = new ControllerCalibrationForm(
                                                                        touchController, //addition for remote device polling
                                                                        topMargin,
                                                                        bottomMargin,
                                                                        leftMargin,
                                                                        rightMargin);
            string errorMessage;
            // setScreen returns an empty string on success; any other text is an error, which is
            // shown without opening the form.
            errorMessage = myControllerCalibrationForm.setScreen();
            if (errorMessage == "")
            {
                // Polling stays paused while the dialog is open, because the calibration form is
                // given the controller itself.
                pausePolling = true;
                no_GetFields = true;
                myControllerCalibrationForm.ShowDialog();
                myControllerCalibrationForm.Dispose();
                myControllerCalibrationForm = null;
                // Polling and field reads resume only if the controller still exists; GetFields
                // runs first, followed by a 300 ms pause.
                if (touchController != null)
                {
                    GetFields();
                    Thread.Sleep(300);
                    pausePolling = false;
                    no_GetFields = false;
                }
            }
            else
            {
                MessageBox.Show(errorMessage);
            }
        }

        #endregion Controller Options

        #region Mouse Mode

        /// <summary>
        /// The button only flips the checkbox; the device is changed by its CheckedChanged handler.
        /// </summary>
        private void button_MouseMode_Click(object sender, EventArgs e)
        {
            checkBox_MouseMode.Checked = !checkBox_MouseMode.Checked;
        }

        private void checkBox_MouseMode_CheckedChanged(object sender, EventArgs e)
        {
            // A disabled checkbox sends nothing, so the code can change Checked while the box is
            // disabled without touching the device.
            if (checkBox_MouseMode.Enabled)
            {
                // Only the ZXY200 types switch between HID mouse mode and single-touch mode; for
                // other types the checkbox changes nothing.
                switch (touchController.touchControllerType)
                {
                    case TouchController.TouchControllerType.ZXY200_TYPE_B:
                    case TouchController.TouchControllerType.ZXY200_TYPE_A1:
                    case TouchController.TouchControllerType.ZXY200_TYPE_A2:

                        if (checkBox_MouseMode.Checked)
                        {
                            touchController.SetDeviceMode(TouchController.DeviceMode.HID_MOUSE);
                        }
                        else
                        {
                            touchController.SetDeviceMode(TouchController.DeviceMode.SINGLE_TOUCH);
                        }
                        
                        return;
                }
            }
        }
        #endregion Mouse Mode

        #region Point Click Mode

        /// <summary>
        /// Same as mouse mode: the button flips the checkbox and the handler sends the new state.
        /// </summary>
        private void button_PointClickMode_Click(object sender, EventArgs e)
        {
            checkBox_PointClickMode.Checked = !checkBox_PointClickMode.Checked;
        }

        private void checkBox_PointClickMode_CheckedChanged(object sender, EventArgs e)
        {
            // Point-click mode is sent only when the checkbox is enabled and only for the three
            // ZXY200 types.
            if (checkBox_PointClickMode.Enabled)
            {

                switch (touchController.touchControllerType)
                {
                    case TouchController.TouchControllerType.ZXY200_TYPE_B:
                    case TouchController.TouchControllerType.ZXY200_TYPE_A1:
                    case TouchController.TouchControllerType.ZXY200_TYPE_A2:

                        touchController.SetPointClickMode(checkBox_PointClickMode.Checked);
                        break;
                }
            }
        }
        #endregion Point Click Mode

        /// <summary>
        /// Works out which calibration controls are usable. It first disables and hides everything,
        /// then enables controls only for USB controllers that are not the primary video-wall
        /// controller.
        /// </summary>
        private void enableCalibrationButtons()
        {

            button_InstallWizard_Calibrate.Enabled = false;
            label_InstallWizard_Step3_Text.ForeColor = System.Drawing.Color.Black;
            label_InstallWizard_Step3_RunAsAdmin_Message.Visible = false;
            button_CustomWindowsCalibration.Enabled = false;
            label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message.Visible = false;

            // Controllers on other port types keep all calibration controls disabled.
            if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB)
            {

                ///Fix Bug 23213 - bHidden-Hide Calibration button for the primary controller
                if (bIsPrimaryVideoWallsController() == false)
                {
                    // On-board support enables the wizard button without any admin check;
                    // otherwise Windows calibration needs OS major version 6 or later, admin
                    // rights and mouse mode turned off.
                    if (touchController.OnBoardCalibration_isSupported)
                    {
                        button_InstallWizard_Calibrate.Enabled = true;
                    }
                    else
                    {
                        // Without admin rights the wizard step is shown in red with a run-as-admin
                        // message and the button stays disabled.
                        if (OSInfo.Version.Major >= 6)
                        {
                            if (CommonFunctions.UserHasAdminRights())
                            {
                                if (checkBox_MouseMode.Checked != true)
                                {///Fix: Bug#78, "Mouse Mode" should disable "Calibrate Touch Screen" for Windows 7 and above
                                    button_InstallWizard_Calibrate.Enabled = true;
                                }
                            }
                            else
                            {
                                button_InstallWizard_Calibrate.Enabled = false;
                                label_InstallWizard_Step3_Text.ForeColor = System.Drawing.Color.Red;
                                label_InstallWizard_Step3_RunAsAdmin_Message.Visible = true;
                            }
                        }
                    }

                    // The custom Windows calibration button follows the same version, admin and
                    // mouse-mode rules, whether or not on-board calibration is supported.
                    if (OSInfo.Version.Major >= 6)
                    {
                        if (CommonFunctions.UserHasAdminRights())
                        {
                            if (checkBox_MouseMode.Checked != true)
                            {///Fix: Bug#78, "Mouse Mode" should disable "Calibrate Touch Screen" for Windows 7 and above
                                button_CustomWindowsCalibration.Enabled = true;
                            }
                        }
                        else
                        {
                            button_CustomWindowsCalibration.Enabled = false;
                            if ((touchController.touchControllerType == TouchController.TouchControllerType.ZXY500))
                            {
                                label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message.Visible = false;
                            }
                        }
                    }

                    // Whatever its enabled state, the custom Windows calibration button is hidden
                    // here.
                    button_CustomWindowsCalibration.Visible = false; //Bug #27103 - Task - Hide the Custom Windows Calibration button

                } //Fix Bug 23213 - bHidden-Hide Calibration button for the primary controller
            }
        }

        /// <summary>
        /// Shuts down the controller, shows an exit message for three seconds, records the exit
        /// reason and closes the form.
        /// </summary>
        private void closeMe(ExitType errorCode, string strErrorMessage)
        {
            if (touchController != null)
            {
                if (touchController.commsPort != null)
                {
                    // In APP mode, raw data mode is turned off before disconnecting; the
                    // controller is then disposed and cleared so nothing else can use it.
                    if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                    {
                        touchController.SetRawDataMode(false);
                    }

                    touchController.Disconnect();
                }
                touchController.Dispose();
                touchController = null;
            }

            string displayMessage = strErrorMessage;
            if (errorCode != ExitType.Normal)
            {
                // For example, PortInUse produces "SelsaRex exit code = PortInUse (2)" followed by
                // a new line and the given message.
                displayMessage = "SelsaRex exit code = " + errorCode.ToString() + " (" + ((int)errorCode).ToString() + ")" + "\r\n" + strErrorMessage;
            }

            Console.WriteLine(strErrorMessage);
            // Application.DoEvents lets the wait message draw before the UI thread sleeps for 3
            // seconds.
            waitForm = new WaitForm(displayMessage, this.Location, this.Size);
            waitForm.startMessage();
            Application.DoEvents();
            System.Threading.Thread.Sleep(3000);

            waitForm.closeMessage();
            waitForm = null;
            // ExitReason is set before Close so code that runs on closing can read it.
            ExitReason = errorCode;
            Close();
        }

        #region Active Area

        /// <summary>
        /// Redraws the active-area panel in order: axes, then the active rectangle, then points P1
        /// and P2 placed within that rectangle.
        /// </summary>
        private void panel_ActiveArea_Bezel_Inner_Paint(object sender, PaintEventArgs e)
        {
            activeArea_DrawAxes();
            Rectangle activeAreaWindow = activeArea_DrawRectangle();
            activeArea_DrawPoint("P1", activeAreaWindow);
            activeArea_DrawPoint("P2", activeAreaWindow);
        }

        #endregion
    }
}
