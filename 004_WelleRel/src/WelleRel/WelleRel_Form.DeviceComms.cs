/*
 * Mirrors the attached touch controller's settings into the form's controls, reacts to
 * acknowledgements from the comms layer, handles application and bootloader devices appearing or
 * disappearing, runs firmware updates, and polls the controller on a timer to drive the status
 * LEDs. On attach, the GUI is set up for the controller type and then GetFields fills the
 * controls; for a ZXY100 it may rewrite the flex position in memory, and applicationDeviceAttached
 * then writes that back. After a successful acknowledgement, delegate_ACKorNAK calls GetFields
 * again, unless reFetchGUIData says no; a failed serial acknowledgement is treated as a device
 * removal. A firmware update sets pausePolling, no_GetFields and bDisableChangesToGUI; the
 * polling, refetch and removal handlers read these shared flags and stand down while they are set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;
using System.IO;

namespace WelleRel
{
    public partial class WelleRel_Form : Form
    {
        /// <summary>
        /// Reads the current settings from the controller into the GUI, by a different route for
        /// each controller family. It returns false if there is no controller or a required read
        /// fails. It returns true only when a ZXY100 reported its flex position as RIGHT or BOTTOM
        /// and that was normalised here, so the caller knows the device still needs the rewritten
        /// values. touchController.commsOK reports whether the read succeeded, separately from the
        /// return value.
        /// </summary>
        private bool GetFields()
        {
            Bratetor.SolriTro.TouchController.ConfigParam configParam;
            bool rotateFlexPos = false;
            ushort uValue = 0;

            if (touchController == null)
            {
                return false;
            }

            // Comms are assumed good at the start; each failure path below clears this flag, and
            // callers such as applicationDeviceAttached check it after this method returns.
            touchController.commsOK = true;

            switch (touchController.touchControllerType)
            {
                // For an unknown type no settings are read, but execution still continues to the
                // active-area block below.
                case Bratetor.SolriTro.TouchController.TouchControllerType.UNKNOWN:
                    touchController.commsOK = false;
                    break;

                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100:

                    //======================================================
                    // Software Version Report
                    //======================================================

                    touchController.zxy100.GetVersionsReport();

                    // A report that is still null after its request counts as a comms failure.
                    // Returning here leaves the later controls holding their previous values.
                    if (touchController.zxy100.versionsReport == null)
                    {
                        touchController.commsOK = false;
                        return false;
                    }



                    //======================================================
                    // Basic Settings
                    //======================================================

                    touchController.zxy100.GetBasicSettingsReport();
                    if (touchController.zxy100.basicSettingsReport == null)
                    {
                        touchController.commsOK = false;
                        return false;
                    }

                    // Each setting is pushed into its control and then the matching graphic is
                    // redrawn, so the drawing always follows the new control value.
                    DisableTrackBarControlAndUpdateValue(trackBar_GlassThickness, touchController.zxy100.basicSettingsReport.GlassThickness);
                    UpdateGraphics_GlassThickness();

                    DisableTrackBarControlAndUpdateValue(trackBar_TouchThreshold, touchController.zxy100.basicSettingsReport.UpperThreshold);
                    UpdateGraphics_TouchThreshold();

                    DisableTrackBarControlAndUpdateValue(trackBar_LowerTouchThreshold, touchController.zxy100.basicSettingsReport.LowerThreshold);
                    UpdateGraphics_LowerTouchThreshold();



                    //======================================================
                    // Advanced Settings
                    //======================================================

                    touchController.zxy100.GetAdvancedSettingsReport();
                    if (touchController.zxy100.advancedSettingsReport == null)
                    {
                        touchController.commsOK = false;
                        return false;
                    }

                    // Get Number of Multi-Touch

                    if (touchController.zxy100.advancedSettingsReport.DeviceMode == Bratetor.SolriTro.ZXY100.DeviceMode.CLASSIC_MOUSE)
                    {
                        // In classic mouse mode only one touch is possible, so the touch-count
                        // slider is pinned at 1 and locked together with its +/- buttons.
                        DisableCheckBoxControlAndUpdateValue(this.checkBox_MouseMode, true);
                        DisableTrackBarControlAndUpdateValue(this.trackBar_NumberOfTouches, 1);

                        this.trackBar_NumberOfTouches.Enabled = false;
                        this.button_Increase_NumberOfTouches.Enabled = false;
                        this.button_Decrease_NumberOfTouches.Enabled = false;
                    }
                    else
                    {
                        DisableCheckBoxControlAndUpdateValue(this.checkBox_MouseMode, false);
                        // In every other mode, the numeric value of the DeviceMode enum is used
                        // directly as the number of touches.
                        DisableTrackBarControlAndUpdateValue(trackBar_NumberOfTouches, (ushort)touchController.zxy100.advancedSettingsReport.DeviceMode);

                        this.trackBar_NumberOfTouches.Enabled = true;
                        this.button_Increase_NumberOfTouches.Enabled = true;
                        this.button_Decrease_NumberOfTouches.Enabled = true;
                    }

                    // Redrawn after either branch, so the graphic matches whichever value was just
                    // set.
                    UpdateGraphics_NumberOfTouches();
                    enableCalibrationButtons();



                    // POINT CLICK MODE
                    DisableCheckBoxControlAndUpdateValue(this.checkBox_PointClickMode, touchController.zxy100.advancedSettingsReport.PointClickMode);
                    

                    // FLEX POSITION

                    switch (touchController.zxy100.advancedSettingsReport.FlexPosition)
                    {
                        // Any other flex position leaves the report as it was, and rotateFlexPos
                        // stays false.
                        default:
                            break;

                        // RIGHT is rewritten as LEFT with both axis flips toggled. For example,
                        // RIGHT with X=false and Y=true becomes LEFT with X=true and Y=false. Only
                        // the in-memory report changes here; rotateFlexPos tells the caller to
                        // send it to the device.
                        case Bratetor.SolriTro.ZXY100.FlexPosition.RIGHT:
                            touchController.zxy100.advancedSettingsReport.XAxisIsFlipped = !touchController.zxy100.advancedSettingsReport.XAxisIsFlipped;
                            touchController.zxy100.advancedSettingsReport.YAxisIsFlipped = !touchController.zxy100.advancedSettingsReport.YAxisIsFlipped;
                            touchController.zxy100.advancedSettingsReport.FlexPosition = Bratetor.SolriTro.ZXY100.FlexPosition.LEFT;
                            rotateFlexPos = true;
                            break;

                        // BOTTOM is normalised to TOP in the same way, by toggling both flips.
                        case Bratetor.SolriTro.ZXY100.FlexPosition.BOTTOM:
                            touchController.zxy100.advancedSettingsReport.XAxisIsFlipped = !touchController.zxy100.advancedSettingsReport.XAxisIsFlipped;
                            touchController.zxy100.advancedSettingsReport.YAxisIsFlipped = !touchController.zxy100.advancedSettingsReport.YAxisIsFlipped;
                            touchController.zxy100.advancedSettingsReport.FlexPosition = Bratetor.SolriTro.ZXY100.FlexPosition.TOP;
                            rotateFlexPos = true;
                            break;

                        case Bratetor.SolriTro.ZXY100.FlexPosition.LEFT:
                            break;

                        case Bratetor.SolriTro.ZXY100.FlexPosition.TOP:
                            break;
                    }

                    DisableCheckBoxControlAndUpdateValue(this.checkBox_InvertXAxis, touchController.zxy100.advancedSettingsReport.XAxisIsFlipped);
                    DisableCheckBoxControlAndUpdateValue(this.checkBox_InvertYAxis, touchController.zxy100.advancedSettingsReport.YAxisIsFlipped);
                    // Swap-XY is derived from the flex position, not read from the device. It is
                    // ticked only for TOP, which includes a BOTTOM that was rewritten to TOP
                    // above.
                    DisableCheckBoxControlAndUpdateValue(this.checkBox_SwapXY, (touchController.zxy100.advancedSettingsReport.FlexPosition == Bratetor.SolriTro.ZXY100.FlexPosition.TOP));
                    

                    break;

                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110:
                    // ZXY110 settings are read by config parameter index. These indices differ
                    // from the ZXY150-and-later branch: for example, index 2 is glass thickness
                    // here but invert-X there.
                    configParam = null;

                    // Get Number of Multi-Touch

                    configParam = touchController.GetConfigParam(0);
                    // On this controller a parameter 0 value of 0 means mouse mode; any other
                    // value is the touch count itself.
                    if (configParam.Value == 0)
                    {
                        DisableCheckBoxControlAndUpdateValue(this.checkBox_MouseMode, true);
                        DisableTrackBarControlAndUpdateValue(this.trackBar_NumberOfTouches, 1);

                        this.trackBar_NumberOfTouches.Enabled = false;
                        this.button_Increase_NumberOfTouches.Enabled = false;
                        this.button_Decrease_NumberOfTouches.Enabled = false;
                    }
                    else
                    {
                        DisableCheckBoxControlAndUpdateValue(this.checkBox_MouseMode, false);
                        DisableTrackBarControlAndUpdateValue(trackBar_NumberOfTouches, configParam.Value);

                        this.trackBar_NumberOfTouches.Enabled = true;
                        this.button_Increase_NumberOfTouches.Enabled = true;
                        this.button_Decrease_NumberOfTouches.Enabled = true;
                    }

                    UpdateGraphics_NumberOfTouches();
                    enableCalibrationButtons();

                    // POINT CLICK MODE
                    configParam = touchController.GetConfigParam(14);
                    // Convert.ToBoolean on a ushort gives true for any non-zero value. The same
                    // conversion is used for the axis checkboxes below.
                    DisableCheckBoxControlAndUpdateValue(this.checkBox_PointClickMode, Convert.ToBoolean(configParam.Value));

                    // GLASS THICKNESS
                    configParam = touchController.GetConfigParam(2);
                    DisableTrackBarControlAndUpdateValue(trackBar_GlassThickness, configParam.Value);
                    UpdateGraphics_GlassThickness();

                    // UPPER THRESHOLD
                    configParam = touchController.GetConfigParam(4);
                    DisableTrackBarControlAndUpdateValue(trackBar_TouchThreshold, configParam.Value);
                    UpdateGraphics_TouchThreshold();

                    // LOWER THRESHOLD
                    configParam = touchController.GetConfigParam(3);
                    DisableTrackBarControlAndUpdateValue(trackBar_LowerTouchThreshold, configParam.Value);
                    UpdateGraphics_LowerTouchThreshold();

                    configParam = touchController.GetConfigParam(5);
                    DisableCheckBoxControlAndUpdateValue(this.checkBox_InvertXAxis, Convert.ToBoolean(configParam.Value));

                    configParam = touchController.GetConfigParam(6);
                    DisableCheckBoxControlAndUpdateValue(this.checkBox_InvertYAxis, Convert.ToBoolean(configParam.Value));

                    configParam = touchController.GetConfigParam(7);
                    DisableCheckBoxControlAndUpdateValue(this.checkBox_SwapXY, Convert.ToBoolean(configParam.Value));

                    // PALM REJECTION THRESHOLD
                    configParam = touchController.GetConfigParam(44);
                    // Palm rejection comes from parameter 44 on this family, while the
                    // ZXY150-and-later branch uses parameter 5.
                    uValue = configParam.Value;
                    DisableTrackBarControlAndUpdateValue(trackBar_PalmRejectionThreshold, uValue);
                    UpdateGraphics_PalmRejectionThreshold();

                    break;

                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY150:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY200:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY300:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY500:

                    // Counts the attempts for the max-touches read, which is the only read in this
                    // branch that is retried.
                    int retryCount = 0;

                    // Show Multi-Sensor Configuration

                    if (bIsPrimaryVideoWallsController())
                    {
                        // The video-wall grid comes from status values 60 (columns) and 59 (rows),
                        // and their product is the sensor count. For example, 2 columns by 3 rows
                        // gives 6.
                        vw_numColumns = touchController.GetStatusValue(60).Value;
                        vw_numRows = touchController.GetStatusValue(59).Value;
                        vw_numSlaves = vw_numRows * vw_numColumns;
                        List<string> items = new List<string>();
                        string selectedItem = "";

                        // Every divisor i of the sensor count gives one layout of i columns by
                        // count/i rows. For 6 this yields "1 x 6 = 6 x 1", "2 x 3 = 3 x 2", "3 x 2
                        // = 2 x 3" and "6 x 1 = 1 x 6". If the count is 0 the loop does not run,
                        // and the list and the selection stay empty.
                        for (int i = 1; i <= vw_numSlaves; i++)
                        {
                            if (vw_numSlaves % i == 0)
                            {
                                int col = i;
                                int row = vw_numSlaves / i;
                                string newItem = col.ToString() + " x " + row.ToString() + " = " + row.ToString() + " x " + col.ToString();
                                items.Add(newItem);

                                // The layout matching the device's current columns and rows
                                // becomes the selected item. With 2 columns and 3 rows, that is "2
                                // x 3 = 3 x 2".
                                if ((col == vw_numColumns) && (row == vw_numRows))
                                {
                                    selectedItem = newItem;
                                }
                            }

                        }

                        // Cleared first so that repeated GetFields calls do not pile up duplicate
                        // entries.
                        comboBox_MultiSensor_Options.Items.Clear();
                        DisableComboBoxAndAddValues(comboBox_MultiSensor_Options, items, selectedItem, "=");

                        // Both layout panels are invalidated so they repaint from the new grid
                        // values.
                        panel_MultiSensor_Landscape.Invalidate();
                        panel_MultiSensor_Portrait.Invalidate();
                    }
                    

                    // Get - Max Touches

                    configParam = null;
                    
                    // Parameter 8 is requested up to 30 times, sleeping after every attempt,
                    // including the one that succeeds. If all 30 attempts return null, this is
                    // treated as a comms failure.
                    while ((configParam == null) && (retryCount < 30))
                    {
                        configParam = touchController.GetConfigParam(8);
                        Thread.Sleep(ZXY110_PALM_REJECT_LIMIT_HIGH);
                        retryCount++;
                    }
                    if (configParam == null)
                    {
                        touchController.commsOK = false;
                        return false;
                    }
                    DisableTrackBarControlAndUpdateValue(trackBar_NumberOfTouches, configParam.Value);

                    UpdateGraphics_NumberOfTouches();
                    enableCalibrationButtons();



                    // Get - Touch Threshold

                    configParam = touchController.GetConfigParam(1);
                    uValue = configParam.Value;
                    // The device value is clamped into the slider's range, because setting a
                    // TrackBar Value outside Minimum..Maximum throws ArgumentOutOfRangeException.
                    // For example, a reported value below Minimum is shown as Minimum.
                    if ((int)uValue < trackBar_TouchThreshold.Minimum)
                        uValue = (ushort)trackBar_TouchThreshold.Minimum;
                    if ((int)uValue > trackBar_TouchThreshold.Maximum)
                        uValue = (ushort)trackBar_TouchThreshold.Maximum;

                    DisableTrackBarControlAndUpdateValue(trackBar_TouchThreshold, uValue);
                    UpdateGraphics_TouchThreshold();



                    // Get - Invert-X

                    configParam = touchController.GetConfigParam(2);
                    // In this family, parameters 2, 3 and 4 hold invert-X, invert-Y and swap-XY.
                    DisableCheckBoxControlAndUpdateValue(this.checkBox_InvertXAxis, Convert.ToBoolean(configParam.Value));



                    // Get - Invert-Y

                    configParam = touchController.GetConfigParam(3);
                    DisableCheckBoxControlAndUpdateValue(this.checkBox_InvertYAxis, Convert.ToBoolean(configParam.Value));



                    // Get - Invert-X-Y

                    configParam = touchController.GetConfigParam(4);
                    DisableCheckBoxControlAndUpdateValue(this.checkBox_SwapXY, Convert.ToBoolean(configParam.Value));


                    // Get - Palm Rejection Threshold
                    // NB: the Palm Rejection Threshold is retrieved using config param 5

                    configParam = touchController.GetConfigParam(5);
                    uValue = configParam.Value;
                    DisableTrackBarControlAndUpdateValue(trackBar_PalmRejectionThreshold, uValue);
                    UpdateGraphics_PalmRejectionThreshold();

                    break;
            }

            // ====================================
            // Get Active Area
            // ====================================

            if (touchController.TouchActiveArea_isSupported)
            {
                // The active area is read through GetConfigParamMapping, which turns a logical
                // parameter ID into the index for this controller type, so one block serves every
                // type that supports it. It is skipped when any branch above returned early.
                configParam = touchController.GetConfigParam(touchController.GetConfigParamMapping(Bratetor.SolriTro.TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_TL_X));
                DisableNumericControlAndUpdateValue(this.numericUpDown_ActiveArea_TL_X, configParam.Value);

                configParam = touchController.GetConfigParam(touchController.GetConfigParamMapping(Bratetor.SolriTro.TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_TL_Y));
                DisableNumericControlAndUpdateValue(this.numericUpDown_ActiveArea_TL_Y, configParam.Value);

                configParam = touchController.GetConfigParam(touchController.GetConfigParamMapping(Bratetor.SolriTro.TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_BR_X));
                DisableNumericControlAndUpdateValue(this.numericUpDown_ActiveArea_BR_X, configParam.Value);

                configParam = touchController.GetConfigParam(touchController.GetConfigParamMapping(Bratetor.SolriTro.TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_BR_Y));
                DisableNumericControlAndUpdateValue(this.numericUpDown_ActiveArea_BR_Y, configParam.Value);

                activeArea_DrawDisplay();
            }
            
                                    
            return rotateFlexPos;   
        }
        /// <summary>
        /// Called for each acknowledgement from the comms layer, and works in two independent
        /// steps. First it shows a green or red result label, except for quiet message codes or
        /// while polling is paused. Then it either treats a failure as a possible disconnection or
        /// rereads the settings into the GUI.
        /// </summary>
        private void delegate_ACKorNAK(object sender, Bratetor.SolriTro.AcknowledgeEventArgs e)
        {
            Bratetor.SolriTro.MsgCode msgCode = e.msgCode;

            if (visibleCommsResult(msgCode) && (pausePolling == false))
            {
                // ========================
                // Visible CommsResult
                // ========================

                this.label_Ack.Visible = false;
                this.label_Ack.Invalidate();

                // For the two bootloader-start codes the label is made visible again below, but
                // its text and colour are left unchanged.
                if (e.ACK)
                {
                    switch (msgCode)
                    {
                        case Bratetor.SolriTro.MsgCode.START_BOOTLOADER_FROM_APPLICATION:
                            break;

                        // H7 PROTOCOL: 'MSGCODE_START_BOOTLOADER_FROM_APPLICATION_H7' is not a 'CommsResult', so do not flag it as an update
                        case Bratetor.SolriTro.MsgCode.MSGCODE_START_BOOTLOADER_FROM_APPLICATION_H7:
                            break;

                        default:
                            this.label_Ack.BackColor = Color.Green;
                            this.label_Ack.Text = "Updated controller";
                            break;
                    }
                }
                else
                {
                    // A NAK also marks comms as broken, which code checking commsOK will see.
                    this.label_Ack.BackColor = Color.Red;
                    this.label_Ack.Text = "Transmit error";

                    if (touchController != null)
                    {
                        touchController.commsOK = false;
                    }
                }

                this.label_Ack.Visible = true;
                this.showCommsResultTimer.Enabled = true;
                this.label_Ack.Invalidate();
            }

            // ========================
            // ReFetch GUI Data
            // ========================

            if (e.TxFail == true || e.ACK == false)
            {
                // Dis-connected

                if (bControllerConnected == true)
                {
                    // need to ensure the device is really disconnected
                    if (touchController == null || touchController.commsPort == null)
                        return;
                    // Only a serial port failure on a connected controller is handled as a device
                    // removal here, and only when GUI changes are allowed. During a firmware
                    // update bDisableChangesToGUI is true, so this path is skipped.
                    if (touchController.commsPort.commsPortType == Bratetor.SolriTro.CommsPort.CommsPortType.SERIAL && bDisableChangesToGUI == false)
                    {
                        delegate_ApplicationDeviceRemoved(this, new EventArgs());
                    }
                }
                // Every failed or NAKed message is counted, whether or not a controller is
                // connected.
                this.nakCount++;
            }
            else
            {                
                // A successful ACK of a command that may change settings triggers a full reread.
                // The flex-position result is not written back from this path; only
                // applicationDeviceAttached does that.
                if (reFetchGUIData(msgCode))
                {
                    // ReFetch GUI Data

                    bool rotateFlexPos = GetFields();
                }
            }
        }
        /// <summary>
        /// Returns false for the listed message codes, which then show no Updated/Transmit-error
        /// label; every other code returns true.
        /// </summary>
        private bool visibleCommsResult(Bratetor.SolriTro.MsgCode cmd)
        {
            bool bVisibleCommsResult = true;

            switch (cmd)
            {
                case Bratetor.SolriTro.MsgCode.CONTROLLER_RESET:
                case Bratetor.SolriTro.MsgCode.SET_RAW_MODE:
                case Bratetor.SolriTro.MsgCode.GET_SINGLE_TOUCH_DATA:
                case Bratetor.SolriTro.MsgCode.GET_SINGLE_RAW_DATA:
                case Bratetor.SolriTro.MsgCode.GET_SYSTEM_REPORT:
                case Bratetor.SolriTro.MsgCode.GET_CONFIG_PARAM_VALUE:
                case Bratetor.SolriTro.MsgCode.GET_STATUS_VALUE:
                    bVisibleCommsResult = false;
                    break;
            }

            return bVisibleCommsResult;
        }
        /// <summary>
        /// Decides whether an ACK should cause GetFields to run. It returns false for everything
        /// while no_GetFields is set (the firmware update path sets it) and for the listed codes,
        /// and true for all other codes.
        /// </summary>
        private bool reFetchGUIData(Bratetor.SolriTro.MsgCode msgCode)
        {
            // ====================================
            // ReFetchGUIData
            // ====================================
            bool confirmRefetch = true;

            if (no_GetFields == true)
            {
                return false;
            }

            switch (msgCode)
            {
                // After a factory reset the handler waits before returning true, so the reread
                // happens only after that pause. The sleep blocks whatever thread raised the
                // acknowledgement.
                case Bratetor.SolriTro.MsgCode.RESTORE_FACTORY_SETTINGS:
                    Thread.Sleep(ZXY200_PALM_REJECT_LIMIT_HIGH);
                    break;

                //------------------------------------------------------------
                // Do not ReFetchGUIData (because commands does not return a reliable ACK/NAK)
                //------------------------------------------------------------
                case Bratetor.SolriTro.MsgCode.CONTROLLER_RESET:

                case Bratetor.SolriTro.MsgCode.SET_RAW_MODE:
                case Bratetor.SolriTro.MsgCode.GET_SINGLE_TOUCH_DATA:
                case Bratetor.SolriTro.MsgCode.GET_SINGLE_RAW_DATA:
                case Bratetor.SolriTro.MsgCode.GET_SYSTEM_REPORT:
                case Bratetor.SolriTro.MsgCode.GET_CONFIG_PARAM_VALUE:
                case Bratetor.SolriTro.MsgCode.GET_STATUS_VALUE:
                case Bratetor.SolriTro.MsgCode.SET_SCANNED_DATA_MODE:
                case Bratetor.SolriTro.MsgCode.SET_SILENT_TOUCH_DATA_MODE:
                case Bratetor.SolriTro.MsgCode.START_BOOTLOADER_FROM_APPLICATION:
                
                //------------------------------------------------------------
                // and do not ReFetchGUIData when switching to the bootloader
                //------------------------------------------------------------
                case Bratetor.SolriTro.MsgCode.MSGCODE_START_BOOTLOADER_FROM_APPLICATION_H7:
                    confirmRefetch = false;
                    break;
            }
            return confirmRefetch;
        }

        /// <summary>
        /// Order matters here: controller-specific details, GUI layout and soft keys are set up for
        /// the type before GetFields fills the controls. The rest runs only if those reads kept
        /// commsOK true.
        /// </summary>
        private void applicationDeviceAttached()
        {
            manageControllerSpecificDetails();

            SetupGUIForControllerType();
            SetupSoftKeys();
            bool rotateFlexPos = GetFields();
            if (touchController.commsOK == false) return;

            switch (touchController.touchControllerType)
            {
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100:
                    // Writes back the flex position and axis flips that GetFields normalised, so
                    // the device matches what the checkboxes show.
                    if (rotateFlexPos)
                    {
                        touchController.zxy100.SetFlexPosition(touchController.zxy100.advancedSettingsReport.FlexPosition);

                        // Set Advanced Settings
                        touchController.zxy100.SetAxisFlips(touchController.zxy100.advancedSettingsReport.XAxisIsFlipped, touchController.zxy100.advancedSettingsReport.YAxisIsFlipped);
                    }

                    break;

                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY150:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY200:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY300:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY500:

                    // numTouches is used here as the count of status words to read. statusfield is
                    // the first status index, which differs for the ZXY110.
                    int numTouches = 6;
                    byte statusfield = 0x11;
                    if (touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110)
                        statusfield = 0x25;

                    // Store Unique ID in controller class
                    touchController.UniqueProcessorID = "";
                    for (int i = 0; i < numTouches; i++)
                    {
                        Bratetor.SolriTro.TouchController.StatusValue newStatusValue = touchController.GetStatusValue((byte)(statusfield + i));
                        ushort newWord = newStatusValue.Value;

                        byte MSB = (byte)(newWord >> 8);
                        byte LSB = (byte)(newWord & (ushort)byte.MaxValue); ;

                        // Each 16-bit word is appended low byte first, as two hex digits per byte.
                        // For example, the word 0x1234 adds "3412", and six words give a
                        // 24-character ID.
                        touchController.UniqueProcessorID += LSB.ToString("X2") + MSB.ToString("X2");
                    }

                    break;
            }
        }
        /// <summary>
        /// Stops polling and the LED timer first, so nothing talks to the vanished device. When GUI
        /// changes are allowed, it closes the child forms, hides the pages and drops the
        /// controller. The log is always flushed. The application closes with DeviceDisconnection
        /// unless a firmware update is in progress or an exit reason is already set.
        /// </summary>
        private void delegate_ApplicationDeviceRemoved(object sender, EventArgs e)
        {
            pausePolling = true;
            timer_updateLEDs.Enabled = false;

            Bratetor.SolriTro.ElroNia.LogHeader("delegate_ApplicationDeviceRemoved");

            // Only take action when GUI has already been completed are attached devices.

            if (bDisableChangesToGUI == false)
            {
                // Close additional forms

                if (myIntegrationTestsForm != null) myIntegrationTestsForm.Close();
                if (myBasicSetupForm != null) myBasicSetupForm.Close();
                if (myLargeRawDataForm != null) myLargeRawDataForm.Close();
                if (myControllerCalibrationForm != null) myControllerCalibrationForm.Close();
                HideGUIPages();

                // Disconnect controller

                bControllerConnected = false;
                bForceFirmwareUpdate = false;

                // While bDisableChangesToGUI is true, as during a firmware update, the controller
                // object is kept so the update can carry on after the device re-enumerates.
                if (touchController != null) touchController.Disconnect();
                touchController = null;
            }

            Bratetor.SolriTro.ElroNia.FlushAll("Device Removed");

            if (Bratetor.SolriTro.FirmwareUpdate.bFirmwareUpdateInProgress == false)
            {
                if (ExitReason == ExitType.Unknown)
                {
                    closeMe(ExitType.DeviceDisconnection, "Connection to device lost");
                }
            }
        }
        /// <summary>
        /// Runs when the controller shows up in bootloader mode. It sets bForceFirmwareUpdate so
        /// that the firmware dialog opened at the end warns the user, then shows the form on the
        /// firmware page, where that tab exists.
        /// </summary>
        private void bootloaderDeviceAttached()
        {
            // Only take action when GUI has already been completed are attached devices.

            if (bDisableChangesToGUI == false)
            {
                bForceFirmwareUpdate = true;

                if (this.waitForm != null)
                {
                    this.waitForm.closeMessage();
                    this.waitForm = null;
                }
                
                SetupGUIForControllerType();

                // setup of softkeys
                SetupSoftKeys();

                if (this.tabControl_Main.Contains(this.tabPage_FirmwareUpdate))
                    this.tabControl_Main.SelectedTab = this.tabPage_FirmwareUpdate;
                this.Show();
                
                button_FirmwareUpdate_Click(this, new EventArgs());
            }
        }
        /// <summary>
        /// Also called at the end of a successful firmware update. In both cases it marks the
        /// controller as disconnected and restarts the new-device search timer, so the device is
        /// picked up again when it reappears.
        /// </summary>
        private void delegate_BootloaderDeviceRemoved(object sender, EventArgs e)
        {

            Bratetor.SolriTro.ElroNia.LogHeader("delegate_BootloaderDeviceRemoved disableGUI:" + bDisableChangesToGUI.ToString());

            // Only take action when GUI has already been completed are attached devices.

            if (bDisableChangesToGUI == false)
            {
                bForceFirmwareUpdate = false;
                HideGUIPages();
            }
            
            // Update Global Variables
            bControllerConnected = false;
            this.timer_LookForNewDevices.Enabled = true;
            Bratetor.SolriTro.ElroNia.LogHeader("END delegate_BootloaderDeviceRemoved device:" + bControllerConnected.ToString());
        }
        /// <summary>
        /// Lets the user pick a firmware file, checks it, runs the update while showing progress,
        /// and then either closes the application on error or restores the GUI and starts looking
        /// for the device again.
        /// </summary>
        private void button_FirmwareUpdate_Click(object sender, EventArgs e)
        {
            this.button_FirmwareUpdate_Browse.Enabled = false;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            // update Filter to suit the device type
            string sPostFix = "*.zyf";
            // The file mask is "*.zyf" or, for isElvezaHidEtsDevice devices, "*.zyfs".
            if (touchController.commsPort.isElvezaHidEtsDevice())
                sPostFix += "s";

            List<string> prefix_array = new List<String>();
            prefix_array = Bratetor.SolriTro.FirmwareUpdate.FirmwareUpdate_getFilePrefix(ref touchController);

            // Builds a single filter of the form "description|mask;mask;". For example, prefixes
            // "A" and "B" give "ZYF Bratetor Firmware files (*.zyf)|A*.zyf;B*.zyf;".
            openFileDialog1.Filter = "ZYF Bratetor Firmware files (" + sPostFix + ")|";
            foreach (string fileMask in prefix_array)
            {
                openFileDialog1.Filter += fileMask + sPostFix + ";";
            }
            if (bForceFirmwareUpdate == true)
            {
                this.tabControl_Main.SelectedTab = this.tabPage_FirmwareUpdate;
                MessageBox.Show("The attached " + touchController.touchControllerType.ToString() + " touch controller does not contain a firmware so will not work until it is re-programmed.", "WARNING!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // Set Initial Directory

            openFileDialog1.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            // In trappedMode the dialog starts two directory levels above the current one: the
            // parent of the current directory, then that parent's parent.
            if (trappedMode == true)
            {
                System.IO.DirectoryInfo myDirectory = System.IO.Directory.GetParent(System.IO.Directory.GetCurrentDirectory());
                openFileDialog1.InitialDirectory = myDirectory.Parent.FullName;
            }

            // A Directory.GetFiles pattern whose extension is exactly three characters also
            // matches longer extensions that begin with them, so "*.zyf" finds ".zyfs" files too.
            // The EndsWith check below keeps a single match only if it has the right extension for
            // this device.
            string[] fileList = System.IO.Directory.GetFiles(openFileDialog1.InitialDirectory, touchController.touchControllerType.ToString() + "*.zyf");
            if (fileList.Length == 1)
            {
                // only one firmware exists in the initial directory - so is pre-selected for the user
                if (fileList[0].EndsWith(sPostFix.Replace("*", "")))
                {
                    openFileDialog1.FileName = fileList[0];
                }
            }

            // Disable LEDs

            this.timer_updateLEDs.Enabled = false;

            // Cancel or an empty file name skips the update, but the LED timer is still re-enabled
            // below.
            if (openFileDialog1.ShowDialog(this) != DialogResult.Cancel)
            {
                if (openFileDialog1.FileName != "")
                {
                    // An empty string means the file passed the checks; any other text is the list
                    // of reasons it failed.
                    string sReasons = Bratetor.SolriTro.FirmwareUpdate.FirmwareUpdate_FileChecks(openFileDialog1.FileName, ref touchController);
                    if (sReasons != "")
                    {
                        MessageBox.Show(sReasons, "Firmware Update Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        // Disable GUI

                        bDisableChangesToGUI = true;
                        bForceFirmwareUpdate = false;

                        // From here on, bDisableChangesToGUI makes the device-removed handlers
                        // leave the controller alone while it re-enumerates, pausePolling stops
                        // LED polling and the acknowledgement label, and no_GetFields blocks
                        // refetches.
                        fwUpdateRecoveryNeeded = true;

                        this.Enabled = false;

                        // Ensure all other communications are stopped

                        pausePolling = true;
                        no_GetFields = true;

                        Bratetor.SolriTro.ElroNia.tsLog(1, "Manual Setup-->Firmware Update");
                        // Call Firmware Update

                        Bratetor.SolriTro.FirmwareUpdate.runFirmwareUpdate(openFileDialog1.FileName, ref touchController);

                        // Waits on the UI thread. Application.DoEvents keeps the form painting and
                        // the progress display updating, and the loop ends when the update
                        // finishes or reports an error.
                        while (Bratetor.SolriTro.FirmwareUpdate.bFirmwareUpdateInProgress)
                        {
                            this.vShowBootloaderProgress(Bratetor.SolriTro.FirmwareUpdate.Progress);
                            Application.DoEvents();
                            Thread.Sleep(ZXY110_PALM_REJECT_LIMIT_HIGH);

                            if (Bratetor.SolriTro.FirmwareUpdate.bFirmwareUpdateError == true)
                            {
                                break;
                            }
                        }
                        // On error the application closes with the progress message. On success
                        // the GUI is re-enabled and the bootloader-removed handler restarts the
                        // device search.
                        if (Bratetor.SolriTro.FirmwareUpdate.bFirmwareUpdateError == true)
                        {
                            // NON RECOVERABLE ERROR
                            closeMe(ExitType.FWUpdateError, Bratetor.SolriTro.FirmwareUpdate.Progress.Message);
                        }
                        else
                        {
                            // Enable GUI

                            this.Enabled = true;
                            bDisableChangesToGUI = false;

                            delegate_BootloaderDeviceRemoved(this, new EventArgs());
                        }                        
                    }
                }
            }



            // Re-Enable LEDs Timer

            enableUpdateLEDSTimer();

            // After a failed update, bDisableChangesToGUI stays true, so the browse button is left
            // disabled.
            if (this.bDisableChangesToGUI == false)
                this.button_FirmwareUpdate_Browse.Enabled = true;
        }
        /// <summary>
        /// The progress bar's range is reset on every call to the same constant that
        /// vShowBootloaderProgress treats as complete, so the value passed in must lie within
        /// 0..that constant, or the Value setter throws.
        /// </summary>
        private void vUpdateFirmwareProgress(string statusString, int percentComplete)
        {
            this.label_FirmwareUpdate_Status.Text = statusString;
            this.progressBar_FirmwareUpdate.Minimum = 0;
            this.progressBar_FirmwareUpdate.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;

            this.progressBar_FirmwareUpdate.Value = percentComplete;
        }
        private void vShowBootloaderProgress(Bratetor.SolriTro.BootloaderProgressEventArgs e)
        {
            // A null progress object means there is nothing new yet, and the display is left as it
            // is.
            if (e == null)
            {
                // No Update
                return;
            }
            string statusString = "Connected to: " + e.commsPortMode.ToString() + "\n";

            // Any message containing "ERR" is treated as fatal: the user is told to replug the
            // controller and the application exits.
            if (e.Message.Contains("ERR"))
            {
                MessageBox.Show(e.Message + "\n" + "Please unplug and re-plug the controller, then restart this program.", "WARNING!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Application.Exit();
                return;
            }

            // A percentage equal to the progress bar maximum is shown as complete, with a fixed
            // message in place of the device's own text.
            if (e.PercentComplete == ZXY110_PALM_REJECT_LIMIT_HIGH)
            {
                statusString += "Firmware Update Complete.";
                vUpdateFirmwareProgress(statusString, ZXY110_PALM_REJECT_LIMIT_HIGH);
            }
            else
            {
                statusString += e.Message;
                vUpdateFirmwareProgress(statusString, e.PercentComplete);
            }
        }

        /// <summary>
        /// Asks for a new ZXY100 system report, except on isElvezaHidEtsDevice ports, where this
        /// does nothing.
        /// </summary>
        private void updateSystemReport()
        {
            if (!touchController.commsPort.isElvezaHidEtsDevice())
            {
                touchController.zxy100.UpdateSystemReport();
            }
        }
        /// <summary>
        /// Turns the timer off first, then turns it back on only when a controller and port exist
        /// and the port is not an isElvezaHidEtsDevice one. In every other case the LEDs stay
        /// unpolled.
        /// </summary>
        private void enableUpdateLEDSTimer()
        {
            this.timer_updateLEDs.Enabled = false;

            if (touchController != null && touchController.commsPort != null)
            {
                if (touchController.commsPort.isElvezaHidEtsDevice())
                {
                    this.timer_updateLEDs.Enabled = false;
                }
                else
                {
                    Bratetor.SolriTro.ElroNia.tsLog(2, "enableUpdateLEDSTimer ...");
                    this.timer_updateLEDs.Enabled = true;
                    Bratetor.SolriTro.ElroNia.tsLog(2, "Done");
                }
            }
        }
        /// <summary>
        /// Each guard below turns the LEDs off and returns, so polling happens only for a
        /// connected, unpaused controller running its application, with the firmware page and the
        /// child windows closed.
        /// </summary>
        private void updateLEDSTimer_Tick(object sender, EventArgs e)
        {
            if (bControllerConnected == false)
            {
                turnOffLEDs();
                return;
            }
                        
            if (pausePolling == true)
            {
                turnOffLEDs();
                return;
            }

            if (this.touchController == null)
            {
                turnOffLEDs();
                return;
            }
            if (this.touchController.commsPort == null)
            {
                turnOffLEDs();
                return;
            }

            // only update LEDs when the controller runs its application
            if (this.touchController.commsPort.commsPortMode != Bratetor.SolriTro.CommsPort.CommsPortMode.APP)
            {
                turnOffLEDs();
                return;
            }

            // not if firmware update page is active
            if (this.tabControl_Main.SelectedIndex == this.tabControl_Main.TabPages.IndexOf(this.tabPage_FirmwareUpdate))
            {
                turnOffLEDs();
                return;
            }

            // not if integration tests window is open
            if (this.myIntegrationTestsForm != null && this.myIntegrationTestsForm.Visible == true)
            {
                turnOffLEDs();
                return;
            }

            // not if basic setup window is open
            if (this.myBasicSetupForm != null && this.myBasicSetupForm.Visible == true)
            {
                turnOffLEDs();
                return;
            }

            // not if controller calibration window is active
            if (this.myControllerCalibrationForm != null && this.myControllerCalibrationForm.Visible == true)
            {
                turnOffLEDs();
                return;
            }
                        
            // These flags record which Manual Setup sub-tab is showing, which decides the extra
            // reads made on this tick.
            bool sensitivityScreen = false;
            bool palmRejectionScreen = false;
            bool pressureStyusScreen = false;
            bool isZXY110 = false;

            if (this.tabControl_Main.SelectedIndex == this.tabControl_Main.TabPages.IndexOf(this.tabPage_ManualSetup))
            {
                if (this.tabControl_ManualSetup.SelectedIndex == this.tabControl_ManualSetup.TabPages.IndexOf(this.tabPage_Sensitivity))
                {
                    sensitivityScreen = true;
                }
                else if (this.tabControl_ManualSetup.SelectedIndex == this.tabControl_ManualSetup.TabPages.IndexOf(this.tabPage_PalmRejection))
                {
                    palmRejectionScreen = true;
                }
                else if (this.tabControl_ManualSetup.SelectedIndex == this.tabControl_ManualSetup.TabPages.IndexOf(this.tabPage_PressureSensing))
                {
                    pressureStyusScreen = true;
                }
            }

            if (touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110)
            {
                isZXY110 = true;
            }

            // Over USB every enabled read is made on every tick. On the sensitivity screen a
            // ZXY100 asks for raw data, and the signal level is read for any controller type.
            if (touchController.commsPort.commsPortType == Bratetor.SolriTro.CommsPort.CommsPortType.USB)
            {
                if (sensitivityScreen)
                {
                    if (touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100)                
                        touchController.zxy100.GetSingleRawReport_NoRetry();
                    readCurrentSignalLevel();
                }
                else
                {
                    if (touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100)
                        touchController.zxy100.GetSingleTouchReport_NoRetry();
                }

                if (palmRejectionScreen)
                {
                    readPalmRejectWeight();
                }

                if (pressureStyusScreen)
                {
                    readPressureSignalLevel();
                }

                if (isZXY110)
                {
                    readFrequency();
                }
                else if (touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100)
                {
                    touchController.zxy100.UpdateSystemReport();
                }
            }
            else if (touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100 &&
                        touchController.commsPort.commsPortType == Bratetor.SolriTro.CommsPort.CommsPortType.SERIAL)
            {
                // ZXY100 only

                this.serialCommsTickCounter++;
                // Over serial, the counter alternates 1, 0, 1, 0 on successive ticks. Tick 0 asks
                // for the system report; tick 1 asks for a single raw or touch report and reads
                // the signal level. Each kind of request therefore goes out every other tick.
                if (this.serialCommsTickCounter == 2)
                    this.serialCommsTickCounter = 0;

                if (sensitivityScreen)
                {
                    if (this.serialCommsTickCounter == 0)
                        touchController.zxy100.UpdateSystemReport();
                    else
                    {
                        touchController.zxy100.GetSingleRawReport_NoRetry();
                        readCurrentSignalLevel();
                    }
                }
                else
                {
                    if (this.serialCommsTickCounter == 0)
                        touchController.zxy100.UpdateSystemReport();
                    else
                    {
                        touchController.zxy100.GetSingleTouchReport_NoRetry();
                        readCurrentSignalLevel();
                    }
                }


            }

            // Reached after any combination not handled above, such as a serial controller that is
            // not a ZXY100, in which case only the LED display is refreshed.
            updateLEDs();
        }
        /// <summary>
        /// Hides all four LED labels and clears the status text. The polling tick calls this
        /// whenever it decides not to poll.
        /// </summary>
        private void turnOffLEDs()
        {
            this.label_LED_Noise.Visible = false;
            this.label_LED_Touch.Visible = false;
            this.label_LED_Palm.Visible = false;
            this.label_LED_Failsafe.Visible = false;
            vUpdateStatus("");
        }

    }
}
