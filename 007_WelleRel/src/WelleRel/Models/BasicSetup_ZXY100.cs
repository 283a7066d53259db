/*
 * Runs a polled state machine that configures a ZXY100 touch controller automatically. It restores
 * defaults and equalizes the sensor, then guides the user to hold a finger on a sequence of
 * targets and lift it again. A raw-data event handler finds each frame's peak X and Y wire values
 * and their positions, and sets the pseudo-touch flags and the per-target minimum peaks that
 * checkState reads on each call. StartStateMachine must run first: it subscribes the handler and
 * enters PREP_CONTROLLER. After that, checkState is called repeatedly, and most states advance
 * stateSeconds by one per call. When every target has been released, processData works out the
 * flex position and axis flips from where the corner targets peaked and writes them, with the
 * final thresholds, to the controller.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Windows.Forms;
using Bratetor.SolriTro;
using static Bratetor.SolriTro.ZXY100;

namespace WelleRel.Models
{
    /// <summary>
    /// Class defines controller configuration state machine and communication with USB controller.
    /// Implements the abstract class, BasicSetup. 
    /// </summary>
    public class BasicSetup_ZXY100 : BasicSetup
    {
        /// <summary>
        /// Debug flag for the basic setup
        /// </summary>
        private const bool DebugComms = false;

        // Debug string declaration
        private string sysRptStr1 = null;
        /// <summary>
        /// sysRptStr1 keeps the first captured report text from the "dNAE" marker onward and is the
        /// reference for every later capture. sysRptStr2 holds each later capture, and checkState
        /// shows it when a debug noise failure occurs.
        /// </summary>
        private string sysRptStr2 = null;

        /// <summary>
        /// Coarse sensitivity value sent to the controller. StartStateMachine sets it to 1 and
        /// BEFORE_CHANGING_GLASS_THICKNESS raises it by one. GET_TOUCH treats 4 as the last value
        /// and fails instead of raising it further.
        /// </summary>
        private byte glassThickness;
        /// <summary>
        /// Deactivation threshold that a frame's X and Y peaks must both exceed to count as
        /// touched. GET_TOUCH lowers it step by step toward the observed signal.
        /// </summary>
        private ushort pseudoLowerThr;
        /// <summary>
        /// Activation threshold, always recomputed as pseudoLowerThr plus DEBOUNCE rather than set
        /// on its own.
        /// </summary>
        private ushort pseudoUpperThr;
        /// <summary>
        /// Axis flips chosen by the orientation cases in processData and written to the controller
        /// with SetAxisFlips.
        /// </summary>
        private bool invertX;
        private bool invertY;
        /// <summary>
        /// Largest single-wire value in the latest raw frame for each axis, excluding the first and
        /// last wires. The raw-data handler writes these and checkState reads them.
        /// </summary>
        private ushort frameMaxValue_X;
        private ushort frameMaxValue_Y;
        /// <summary>
        /// Larger of the two axis peaks for the latest frame. BEFORE_CHANGING_GLASS_THICKNESS uses
        /// it to seed the next threshold and to check that the finger has been lifted.
        /// </summary>
        private ushort frameMaxValue;
        /// <summary>
        /// isPseudoTouched follows the latest frame. wasPseudoTouched latches true once
        /// MAX_WAS_TOUCHED_COUNTER touched frames have arrived since the last wipeTouchSamples
        /// call.
        /// </summary>
        private bool isPseudoTouched;
        private bool wasPseudoTouched;

        /// <summary>
        /// Floor for both the usable signal and the deactivation threshold. A peak or threshold
        /// below 20 means the current coarse sensitivity is not enough.
        /// </summary>
        protected const byte MIN_LOWER_THR_SETTING = 20;

        /// <summary>
        /// Amount taken off the deactivation threshold in processData before it is written, giving
        /// margin below the weakest signal seen.
        /// </summary>
        protected const byte FINAL_LOWER_THR_ADJUSTMENT = 5;

        protected const byte FIRST_SETTING_COARSE_SENSITIVITY = 1;
        /// <summary>
        /// Starting deactivation threshold, also used again after a sensitivity change when the
        /// frame peak is below 10.
        /// </summary>
        protected const byte FIRST_SETTING_LOWER_THR = 49;

        /// <summary>
        /// Step used by GET_TOUCH when lowering the deactivation threshold, either just under the
        /// observed peak or after a touch drops out.
        /// </summary>
        protected const byte THRESHOLD_ADJUSTMENT = 3;

        #region Public API

        /// <summary>
        /// BasicSetup_ZXY100 Constructor stores the form controls and the touch controller
        /// </summary>
        /// <param name="_panelForm">The form panel to display information on whilst setup occurs.</param>
        /// <param name="_guidanceLabel">The label to place guiding text in.</param>
        /// <param name="_userMessageLabel">The label to place information for the user in.</param>
        /// <param name="_touchController">Passes the entire touch controller object as a reference.</param>
        public BasicSetup_ZXY100(Panel _panelForm, Label _guidanceLabel, Label _userMessageLabel,
            TouchController _touchController)
        {
            // Stores the form controls and controller in base-class fields, which every state in
            // checkState uses to draw guidance and send commands.
            panel_Form = _panelForm;
            label_Guidance = _guidanceLabel;
            label_UserMessage = _userMessageLabel;
            touchController = _touchController;
        }

        /// <summary>
        /// Performs loading of glass thickness and Pseudo Thresholds, followed by indicating start of basic setup and preparing controller for state machine design.
        /// Electrical parameters are modified to ensure that trying to establish basic setup sensor settings are done based on the correct electrical parameters.
        /// </summary>
        public override void StartStateMachine()
        {
            // Only ZXY100 controllers are handled; any other controller type raises an exception
            // before any state is touched.
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
            {
                glassThickness = 1; // 1 = Minimum
                pseudoLowerThr = FIRST_SETTING_LOWER_THR;
                // Note debounce added to pseudo upper, after determining lower in code

                eState = States.PREP_CONTROLLER;
                // From here on, every raw frame updates the peaks and touch flags, but frames only
                // arrive once PREP_CONTROLLER turns raw data mode on.
                touchController.zxy100.zxy100RawDataEvent += new TouchController.ZXY100RawDataEvent(delegate_ZXY100_TouchController_RawDataBuffer);
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Function is deliberately not defined.
        /// </summary>
        public override void sampleData()
        {

        }

        /// <summary>
        ///***************************************************
        /// State Machine for Basic Setup of ZXY100 controllers.
        /// Switch/case for each state it could be in with functionality before transition to next state defined.
        /// </summary>
        /// <returns>Returns description of state and is needed for the constant polling to trigger state transition, see base for abstract.
        /// Note that only COMPLETE and LockedDown should be the only cases which exit or do not re-poll ..Else others will repoll!</returns>
        public override int checkState()
        {
            // Used only for the debug trace: the modulo keeps the last five digits of the
            // millisecond clock, so 1234567890123 prints as 90123.
            long msTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            if (DebugText)
            {
                Console.WriteLine("=== CHECKSTATE : " + (msTime % 100000) + " @@ " + eState);
            }

            // During the touch states the user message label shows live threshold and peak values
            // when DebugText is on. Otherwise it holds an empty string.
            if (eState == States.GET_TOUCH || eState == States.RELEASE_TOUCH)
            {
                String debugStr = "";
                if (DebugText)
                {
                    debugStr = "Testing ...";
                    debugStr += "\nCoarse Sensitivity: " + glassThickness;
                    debugStr += "\nActivation Threshold: " + pseudoUpperThr;
                    debugStr += "\nDeactivation Threshold: " + pseudoLowerThr;
                    debugStr += "\nframeMax_X:Y=" + frameMaxValue_X + ":" + frameMaxValue_Y;
                    debugStr += "\nstateSeconds=" + stateSeconds;
                    debugStr += "\nis/was touched=" + isPseudoTouched + "/" + wasPseudoTouched;
                }
                label_UserMessage.Text = debugStr;
                label_UserMessage.Visible = true;
            }
            else
            {
                label_UserMessage.Text = "";
                label_UserMessage.Visible = false;
            }

            // Noise check for devices that are not isElvezaHidEtsDevice, run on each call in the
            // enum range from GET_TOUCH up to but not including COMPLETE. The first call stores
            // the baseline-delta report text from the "dNAE" marker onward. Each later call
            // compares its text with that reference, and any ordinal difference ends setup with
            // FAILED_NOISE before the state switch runs.
            if (!touchController.commsPort.isElvezaHidEtsDevice()
                && eState >= States.GET_TOUCH && eState < States.COMPLETE)
            {
                // look for noise;
                touchController.zxy100.GetSystemResetReportDelta();
                if (sysRptStr1 == null)
                {
                    sysRptStr1 = touchController.zxy100SysReports.SystemResetReportString
                        (ZXY100SysReports.jobType.baselineDelta);
                    sysRptStr1 = sysRptStr1.Substring(sysRptStr1.IndexOf("dNAE"));
                }
                else
                {
                    sysRptStr2 = touchController.zxy100SysReports.SystemResetReportString
                        (ZXY100SysReports.jobType.baselineDelta);
                    sysRptStr2 = sysRptStr2.Substring(sysRptStr2.IndexOf("dNAE"));
                    if (!sysRptStr2.Equals(sysRptStr1, StringComparison.Ordinal))
                    {
                        eState = States.FAILED_NOISE;
                        stateSeconds = 0;
                        return (int)eState;
                    }
                }
            }

            // Each case does its entry work only when stateSeconds is 0, then counts calls to
            // decide when to move on, so all timeouts below are measured in calls to checkState.
            switch (eState)
            {
                case States.PREP_CONTROLLER:
                case States.CHANGING_GLASS_THICKNESS:
                    // Remembered so the code can notice if restoreSettings has moved eState to
                    // FAILED_RESTORE_SETTINGS during the entry work.
                    States loopState = eState;
                    if (stateSeconds == 0)
                    {
                        bool restore = false;
                        target = TargetId.CENTRE;
                        label_Guidance.Visible = false;
                        label_UserMessage.Visible = false;
                        // The panel is drawn on directly, so clearing it removes the previous
                        // target drawing before the new message appears.
                        using (Graphics g = panel_Form.CreateGraphics()) { g.Clear(Color.White); }
                        String txt = "";
                        switch (eState)
                        {
                            case States.PREP_CONTROLLER:
                                txt = "Setting factory defaults\nand equalizing sensor\n\nDO NOT TOUCH THE SENSOR\n";
                                restore = true;
                                break;
                            case States.CHANGING_GLASS_THICKNESS:
                                txt = "TOUCH SEQUENCE RESTART\n\nChanging coarse sensitivity\nand re-equalizing sensor\n\nDO NOT TOUCH THE SENSOR\n";
                                break;
                            default:
                                txt = "ERROR";
                                break;
                        }
                        label_Guidance.Text = txt;
                        label_Guidance.ForeColor = Color.Red;
                        label_Guidance.Visible = true;
                        // Factory settings are restored only on the first preparation. A
                        // sensitivity restart keeps the current setup and just rewrites the
                        // parameters below.
                        if (restore)
                        {
                            restoreSettings();
                        }
                        // Skipped when the restore failed, so no parameters are written and the
                        // next call runs the FAILED_RESTORE_SETTINGS case instead.
                        if (eState == loopState)
                        {
                            // Not disabling at final setup also prevents 'Device has changed' - Deal with this twice
                            touchController.DisableFlashWrite();
                            touchController.zxy100.SetDeviceMode(TouchController.DeviceMode.SINGLE_TOUCH);
                            // Writes single-touch mode, thresholds of 100/100, the current coarse
                            // sensitivity and four config parameters between DisableFlashWrite and
                            // EnableFlashWrite.
                            touchController.zxy100.SetTouchThresholds(100, 100);
                            touchController.zxy100.SetGlassThickness(glassThickness);
                            touchController.SetConfigParam((byte)ConfigParams.ParamIndex.SPARE_6, (byte)0);
                            touchController.SetConfigParam((byte)ConfigParams.ParamIndex.RAW_SCALE_MULTI, (byte)0);
                            touchController.SetConfigParam((byte)ConfigParams.ParamIndex.RESET_MASK, (byte)0);
                            touchController.SetConfigParam((byte)ConfigParams.ParamIndex.CYCLE_PERIOD_MS, (byte)1);
                            touchController.EnableFlashWrite();
                            if (!touchController.commsPort.isElvezaHidEtsDevice())
                            {
                                // The baseline report is taken after the parameter writes, before
                                // the noise comparisons that begin in GET_TOUCH.
                                touchController.zxy100.BaseLineSystemResetReport();
                            }
                            // Raw data mode is what makes the controller raise the frames that the
                            // subscribed handler processes.
                            if (touchController.rawDataState != TouchController.RawDataState.RawDataMode)
                            {
                                touchController.SetRawDataMode(true);
                            }
                        }
                    }
                    // Leaves the remaining steps to the failure state that restoreSettings
                    // selected.
                    if (eState != loopState)
                    {
                        // glass changed whilst waiting for controller to be prepped!
                        break;
                    }

                    int recalibSeconds = 2;

                    // Trace: the first call moves stateSeconds from 0 to 1 and the second from 1
                    // to 2. The third call sees 2, equalizes the sensor and clears the samples,
                    // and the sixth call reaches 6 and enters GET_TOUCH.
                    if (stateSeconds == recalibSeconds)
                    {
                        touchController.ForceEqualization();
                        wipeTouchSamples();
                        // Every stored minimum peak is reset to ushort.MaxValue so that the
                        // handler's keep-the-smaller rule records the first touched frame for each
                        // target.
                        for (int i = 0; i < maxValues_X.Length; i++)
                        {
                            maxValues_X[i] = ushort.MaxValue;
                        }
                        for (int i = 0; i < maxValues_Y.Length; i++)
                        {
                            maxValues_Y[i] = ushort.MaxValue;
                        }
                    }

                    if (++stateSeconds >= (recalibSeconds + 4)) { eState = States.GET_TOUCH; stateSeconds = 0; }

                    break;

                case States.BEFORE_CHANGING_GLASS_THICKNESS:
                    // Entry work: plays the restart tones, raises the coarse sensitivity and picks
                    // a new starting threshold.
                    if (stateSeconds == 0)
                    {
                        PlayTones(TonePattern.FailRestart);
                        glassThickness++;

                        // Seeds the threshold from the last frame's peak when it is 10 or more: a
                        // peak of 15 gives a lower threshold of 40 and an upper of 42. Smaller
                        // peaks fall back to 49.
                        if (frameMaxValue >= 10)
                        {
                            pseudoLowerThr = (ushort)((frameMaxValue * 2) + 10);
                        }
                        else
                        {
                            pseudoLowerThr = FIRST_SETTING_LOWER_THR;
                        }
                        pseudoUpperThr = (ushort)(pseudoLowerThr + DEBOUNCE);
                        label_Guidance.Visible = false;
                        using (Graphics g = panel_Form.CreateGraphics()) { g.Clear(Color.White); }
                        label_Guidance.Text = "REMOVE FINGER FROM SENSOR";
                        label_Guidance.ForeColor = Color.Red;
                        label_Guidance.Visible = true;
                        wipeTouchSamples();
                    }

                    // Samples are wiped again on the second call. The third call waits, and only
                    // the fourth call checks that the finger is off the sensor.
                    stateSeconds++;
                    if (stateSeconds == 2)
                    {
                        wipeTouchSamples();
                    }
                    if (stateSeconds < 4) { break; }
                    // A peak below 20 means the sensor is quiet enough to re-equalize with the new
                    // sensitivity. Otherwise the finger is taken as still present and setup fails.
                    if (frameMaxValue < MIN_LOWER_THR_SETTING)
                    {
                        eState = States.CHANGING_GLASS_THICKNESS;
                        stateSeconds = 0;
                        break;
                    }

                    eState = States.FAILED_NO_RELEASE;
                    stateSeconds = 0;

                    break;

                case States.GET_TOUCH:
                    // Entry work clears the touch flags and draws the current target. CENTRE gets
                    // a place-finger prompt and the other targets get a move-along-the-arrow
                    // prompt.
                    if (stateSeconds == 0)
                    {
                        wipeTouchSamples();
                        PlayTones(TonePattern.FingerDown);
                        label_Guidance.Visible = false;
                        using (Graphics g = panel_Form.CreateGraphics()) { g.Clear(Color.White); }
                        if (target == TargetId.CENTRE)
                        {
                            label_Guidance.Text = "Place your finger on target " + getTargetNum(target) + "\n and do not remove it\n\n";
                        }
                        else
                        {
                            label_Guidance.Text = "Move a finger along the arrow to \ntarget " + getTargetNum(target) + " and hold it on the number\n\n";
                        }
                        label_Guidance.Text += "Only one finger should be in\ncontact with the sensor\n";
                        label_Guidance.ForeColor = Color.Blue;
                        label_Guidance.Visible = true;
                        DrawTarget(target);
                    }
                    stateSeconds++;

                    // The weaker of the two axis peaks decides whether there is enough signal,
                    // because the handler needs both axes above the threshold.
                    ushort minFrame = frameMaxValue_X;
                    if (frameMaxValue_Y < minFrame) { minFrame = frameMaxValue_Y; }

                    // With no usable signal after 7 calls, the coarse sensitivity is raised, or
                    // setup fails once it has reached 4.
                    if (minFrame < MIN_LOWER_THR_SETTING)
                    {
                        if (stateSeconds >= 7)
                        {
                            if (glassThickness == 4)
                            {
                                eState = States.FAILED_NO_TOUCH;
                            }
                            else
                            {
                                eState = States.BEFORE_CHANGING_GLASS_THICKNESS;
                            }
                            stateSeconds = 0;
                        }
                    }
                    else
                    {
                        if (stateSeconds >= 3)
                        {
                            // After at least 3 calls, a latched touch that is still present
                            // finishes this target. Setting stateSeconds to 0 keeps the drop-out
                            // check below from running in the same call.
                            if (wasPseudoTouched && isPseudoTouched)
                            {
                                eState = States.RELEASE_TOUCH;
                                stateSeconds = 0;
                            }
                            // Threshold above the signal and no touch latched yet: the threshold
                            // is lowered to just under the signal. For example, a weaker peak of
                            // 40 with a threshold of 49 gives a lower threshold of 37 and an upper
                            // of 39. Setting stateSeconds to 1 restarts the 3-call wait without
                            // repeating the entry work.
                            if (!wasPseudoTouched && pseudoLowerThr > minFrame && minFrame > MIN_LOWER_THR_SETTING)
                            {
                                pseudoLowerThr = (ushort)(minFrame - THRESHOLD_ADJUSTMENT);
                                stateSeconds = 1;
                            }
                        }
                        // A latched touch that has dropped out lowers the threshold by 3 and
                        // restarts the target from its entry work. If the threshold falls below
                        // 20, the sensitivity is raised or setup fails at 4.
                        if (stateSeconds >= 1 && wasPseudoTouched && !isPseudoTouched)
                        {
                            pseudoLowerThr -= THRESHOLD_ADJUSTMENT;
                            if (pseudoLowerThr < MIN_LOWER_THR_SETTING)
                            {
                                eState = (glassThickness == 4) ? States.FAILED_NO_TOUCH : States.BEFORE_CHANGING_GLASS_THICKNESS;
                            }
                            stateSeconds = 0;
                        }
                    }
                    // Recomputed on every call so the activation threshold always sits DEBOUNCE
                    // above any lowered deactivation threshold.
                    pseudoUpperThr = (ushort)(pseudoLowerThr + DEBOUNCE);
                    break;

                case States.RELEASE_TOUCH:
                    // The touch flags are wiped on entry, so isPseudoTouched is true later only if
                    // a frame since then crossed the threshold.
                    if (stateSeconds == 0)
                    {
                        PlayTones(TonePattern.FingerUp);
                        label_Guidance.Visible = false;
                        using (Graphics g = panel_Form.CreateGraphics()) { g.Clear(Color.White); }
                        label_Guidance.Text = "REMOVE FINGER FROM SENSOR";
                        label_Guidance.ForeColor = Color.Red;
                        label_Guidance.Visible = true;
                        wipeTouchSamples();
                    }
                    stateSeconds++;
                    // The first call only waits, so at least one more round of frames arrives
                    // before release is judged.
                    if (stateSeconds < 2) { break; }
                    if (!isPseudoTouched)
                    {
                        // Targets are visited in the integer order of TargetId. Passing PISS_MAX
                        // means every target has been touched and released.
                        target += 1;
                        if ((int)target <= (int)TargetId.PISS_MAX)
                        {
                            eState = States.GET_TOUCH;
                            stateSeconds = 0;
                        }
                        else
                        {
                            eState = States.UPDATING_CONTROLLER;
                            stateSeconds = 0;
                        }
                    }
                    // After a transition stateSeconds is 0, so this only fails when the finger is
                    // still down on the tenth call.
                    if (stateSeconds < 10) { break; }

                    eState = States.FAILED_NO_RELEASE;
                    stateSeconds = 0;

                    break;

                case States.UPDATING_CONTROLLER:
                    if (stateSeconds == 0)
                    {
                        // Raw frames are stopped before processData so the handler cannot change
                        // the peaks or thresholds while they are being written.
                        if (touchController.rawDataState == TouchController.RawDataState.RawDataMode)
                        {
                            touchController.zxy100.zxy100RawDataEvent -= new TouchController.ZXY100RawDataEvent(delegate_ZXY100_TouchController_RawDataBuffer);
                            touchController.SetRawDataMode(false);
                        }
                        label_Guidance.Visible = false;
                        using (Graphics g = panel_Form.CreateGraphics()) { g.Clear(Color.White); }
                        label_Guidance.ForeColor = Color.Blue;
                        label_Guidance.Text = "Basic Setup Complete\n\nUpdating controller ...";
                        label_Guidance.Visible = true;

                        processData();

                        label_Guidance.Visible = false;
                        label_Guidance.ForeColor = Color.Blue;
                        label_Guidance.Text = "Basic Setup Complete\n\nController has been updated";
                        label_Guidance.Visible = true;

                        // eState is set to COMPLETE before stopStateMachine, which makes it skip
                        // restoreSettings and so keeps the settings just written.
                        eState = States.COMPLETE;
                        stopStateMachine();
                    }
                    break;


                case States.FAILED_UNKNOWN_ERROR:
                case States.FAILED_NO_TOUCH:
                case States.FAILED_NO_RELEASE:
                case States.FAILED_NOISE:
                    // The panel is cleared on every call, but the message, tones and stop happen
                    // only on entry.
                    using (Graphics g = panel_Form.CreateGraphics()) { g.Clear(Color.White); }

                    if (stateSeconds == 0)
                    {
                        PlayTones(TonePattern.FailRestart);
                        label_Guidance.Visible = false;
                        label_UserMessage.Visible = false;
                        label_Guidance.ForeColor = Color.Red;
                        switch (eState)
                        {
                            case States.FAILED_NO_TOUCH:
                                label_Guidance.Text = "ERROR: Unable to detect touch\n\n Please see Integration Manual";
                                break;
                            case States.FAILED_NO_RELEASE:
                                label_Guidance.Text = "ERROR: Unable to confirm touch removal\n\nProbable noise issue";
                                break;
                            case States.FAILED_NOISE:
                                label_Guidance.Text = "ERROR: Noise events detected\nwhich invalidate automatic setup";
                                if (DebugText)
                                {
                                    label_UserMessage.Text = "Data " + sysRptStr2;
                                    label_UserMessage.Visible = true;
                                }
                                break;
                            case States.FAILED_UNKNOWN_ERROR:
                                label_Guidance.Text = "ERROR: Unknown error";
                                break;
                            default:
                                break;
                        }
                        label_Guidance.Visible = true;
                        // stopStateMachine leaves eState as COMPLETE, so this call returns
                        // COMPLETE rather than the failure state.
                        stopStateMachine();
                    }
                    break;

                case States.FAILED_RESTORE_SETTINGS:
                    // No restore is retried here: stopStateMachine skips restoreSettings when this
                    // is the current state.
                    using (Graphics g = panel_Form.CreateGraphics()) { g.Clear(Color.White); }

                    if (stateSeconds == 0)
                    {
                        PlayTones(TonePattern.FailRestart);
                        label_Guidance.Visible = false;
                        label_UserMessage.Visible = false;
                        label_Guidance.ForeColor = Color.Red;
                        label_Guidance.Text = "Failed to RestoreFactorySettings  - please re-start the Basic Setup";
                        label_Guidance.Visible = true;
                        stopStateMachine();
                    }
                    break;

                case States.COMPLETE:
                    break;
                default:
                    throw new Exception();
            }
            // The returned value is the state after this call's work, which may already be the
            // next state.
            return (int)eState;
        }

        /// <summary>
        /// Restores settings back to factory default before state machine will run
        /// </summary>
        /// <returns>Notifies success of controller restore</returns>
        public override bool restoreSettings()
        {
            bool result = false;
            // For isElvezaHidEtsDevice controllers with a firmware revision above 60, the
            // BOOT_TIME_MS parameter is read before the factory restore and written back
            // afterwards, so its value survives. For example, revision 61 is preserved this way
            // and revision 60 is restored plainly.
            if (touchController.commsPort.isElvezaHidEtsDevice())
            {
                ushort fw_rev = touchController.GetStatusValue((byte)ZXY100.StatusIndex.FIRMWARE_REVISION).Value;
                byte id = (byte)ConfigParams.ParamIndex.BOOT_TIME_MS;
                ushort locked = 0;
                if (fw_rev > 60)
                {
                    locked = touchController.GetConfigParam(id).Value;
                }
                result = touchController.RestoreFactorySettings();
                if (fw_rev > 60)
                {
                    touchController.SetConfigParam(id, locked);
                }
            }
            else
            {
                result = touchController.RestoreFactorySettings();
            }

            // On failure the state machine is sent to FAILED_RESTORE_SETTINGS, whichever caller
            // made the restore.
            if (!result)
            {
                eState = States.FAILED_RESTORE_SETTINGS;
                stateSeconds = 0;
            }
            return result;
        }

        /// <summary>
        /// Stops the statemachine and ensures failure if errors occur to notify user that basic setup can't run
        /// </summary>
        public override void stopStateMachine()
        {
            // Unsubscribes the frame handler and leaves raw data mode first, so no frames arrive
            // while settings are restored.
            touchController.zxy100.zxy100RawDataEvent  -= new TouchController.ZXY100RawDataEvent(delegate_ZXY100_TouchController_RawDataBuffer);
            if (touchController.rawDataState == TouchController.RawDataState.RawDataMode)
            {
                touchController.SetRawDataMode(false);
            }
            // Restores defaults after every stop except a completed run or a failed restore. It
            // then always leaves eState as COMPLETE, which ends polling.
            if (eState != States.COMPLETE && eState != States.FAILED_RESTORE_SETTINGS)
            {
                restoreSettings();
            }
            eState = States.COMPLETE;
        }
        #endregion Public API

        #region Private API

        /// <summary>
        /// Controller specific sample reset operation wipes the touchsamples.
        /// </summary>
        protected override void wipeTouchSamples()
        {
            // Only the touch counter and flags are cleared. The per-target peaks and their
            // locations are kept across targets for processData.
            wasTouchedCounter = (byte)0;
            wasPseudoTouched = false;
            isPseudoTouched = false;
        }

        /// <summary>
        /// Method is to determine where corners and sides are based on the activation lines in X and Y which are registered for specifics of the presses.
        /// </summary>
        protected override void processData()
        {
            // Final thresholds: the lower value drops by 5, the upper is lower plus DEBOUNCE, and
            // both are clamped to 12..100 so the byte casts below cannot overflow. For example, 37
            // becomes 32/34, and 15 becomes 10/12 and is clamped to 12/12.
            pseudoLowerThr -= FINAL_LOWER_THR_ADJUSTMENT;
            pseudoUpperThr = (ushort)(pseudoLowerThr + DEBOUNCE);
            if (pseudoUpperThr < 12)
            {
                pseudoUpperThr = 12;
            }
            if (pseudoLowerThr < 12)
            {
                pseudoLowerThr = 12;
            }
            if (pseudoUpperThr > 100)
            {
                pseudoUpperThr = 100;
            }
            if (pseudoLowerThr > 100)
            {
                pseudoLowerThr = 100;
            }

            // The corner peak positions are rotated by the screen orientation before being
            // compared, so the cases below are judged in screen terms.
            InitialiseScreenOrientation();

            dumpMaxValLocations("Initial");
            // P2 Wire = [0,1]
            // P5 Wire = [1,2]
            // P3 Wire = [2,3]
            // P4 Wire = [3,0]

            rotateBasicSetupSamples100(osScreenAngle);
            dumpMaxValLocations("Post Rotation");

            bool positionResolved = false;

            // Each pass tries one orientation case, and the first whose peak-position ordering
            // matches wins. The default case is reached when i is 8, so the loop always ends,
            // falling back to LEFT with no flips.
            for (int i = 0; !positionResolved; i++)
            {
                switch (i)
                {
                    case 0: // sensor IS NOT FLIPPED AND IS NOT ROTATED
                        // Matches when targets 2 and 3 peaked on lower X wires than targets 4 and
                        // 5, and targets 2 and 5 peaked on lower Y wires than targets 3 and 4.
                        if (maxValueLocations_X[2] < maxValueLocations_X[5]
                            && maxValueLocations_X[2] < maxValueLocations_X[4]

                            && maxValueLocations_X[3] < maxValueLocations_X[5]
                            && maxValueLocations_X[3] < maxValueLocations_X[4]

                            && maxValueLocations_Y[2] < maxValueLocations_Y[3]
                            && maxValueLocations_Y[2] < maxValueLocations_Y[4]

                            && maxValueLocations_Y[5] < maxValueLocations_Y[3]
                            && maxValueLocations_Y[5] < maxValueLocations_Y[4]
                            )
                        {
                            // 0 RIGHT - OK
                            flexPosition = FlexPosition.LEFT;
                            invertX = false;
                            invertY = false;
                            positionResolved = true;
                        }
                        break;
                    case 1: // sensor IS NOT FLIPPED BUT IS ROTATED 90 AHTI-CLOCKWISE
                        if (maxValueLocations_X[5] < maxValueLocations_X[2]
                            && maxValueLocations_X[5] < maxValueLocations_X[3]

                            && maxValueLocations_X[4] < maxValueLocations_X[2]
                            && maxValueLocations_X[4] < maxValueLocations_X[3]

                            && maxValueLocations_Y[5] < maxValueLocations_Y[4]
                            && maxValueLocations_Y[5] < maxValueLocations_Y[3]

                            && maxValueLocations_Y[2] < maxValueLocations_Y[4]
                            && maxValueLocations_Y[2] < maxValueLocations_Y[3]
                        )
                        {
                            // 0 BOTTOM - OK
                            flexPosition = FlexPosition.LEFT;
                            invertX = true;
                            invertY = false;
                            positionResolved = true;
                        }
                        break;
                    case 2: // sensor IS X FLIPPED BUT IS NOT ROTATED
                        if (maxValueLocations_X[5] < maxValueLocations_X[4]
                            && maxValueLocations_X[5] < maxValueLocations_X[3]

                            && maxValueLocations_X[2] < maxValueLocations_X[4]
                            && maxValueLocations_X[2] < maxValueLocations_X[3]

                            && maxValueLocations_Y[5] < maxValueLocations_Y[2]
                            && maxValueLocations_Y[5] < maxValueLocations_Y[3]

                            && maxValueLocations_Y[4] < maxValueLocations_Y[2]
                            && maxValueLocations_Y[4] < maxValueLocations_Y[3]
                            )
                        {
                            // 0 TOP - OK
                            flexPosition = FlexPosition.TOP;
                            invertX = false;
                            invertY = false;
                            positionResolved = true;
                        }
                        break;
                    case 3: // sensor IS X FLIPPED BUT IS ROTATED -90 DEGS
                        if (maxValueLocations_X[2] < maxValueLocations_X[3]
                            && maxValueLocations_X[2] < maxValueLocations_X[4]

                            && maxValueLocations_X[5] < maxValueLocations_X[3]
                            && maxValueLocations_X[5] < maxValueLocations_X[4]

                            && maxValueLocations_Y[2] < maxValueLocations_Y[5]
                            && maxValueLocations_Y[2] < maxValueLocations_Y[4]

                            && maxValueLocations_Y[3] < maxValueLocations_Y[5]
                            && maxValueLocations_Y[3] < maxValueLocations_Y[4]
                        )
                        {
                            // 0 TOP - OK
                            flexPosition = FlexPosition.TOP;
                            invertX = true;
                            invertY = false;
                            positionResolved = true;
                        }
                        break;
                    case 4: // sensor IS BOTH X AND Y FLIPPED BUT IS NOT ROTATED
                        if (maxValueLocations_X[4] < maxValueLocations_X[3]
                            && maxValueLocations_X[4] < maxValueLocations_X[2]

                            && maxValueLocations_X[5] < maxValueLocations_X[3]
                            && maxValueLocations_X[5] < maxValueLocations_X[2]

                            && maxValueLocations_Y[4] < maxValueLocations_Y[5]
                            && maxValueLocations_Y[4] < maxValueLocations_Y[2]

                            && maxValueLocations_Y[3] < maxValueLocations_Y[5]
                            && maxValueLocations_Y[3] < maxValueLocations_Y[2]
                        )
                        {
                            // 180 LEFT - OK
                            flexPosition = FlexPosition.LEFT;
                            invertX = true;
                            invertY = true;
                            positionResolved = true;
                        }
                        break;

                    case 5: // sensor IS Y FLIPPED BUT IS NOT ROTATED
                        if (maxValueLocations_X[3] < maxValueLocations_X[4]
                            && maxValueLocations_X[3] < maxValueLocations_X[5]

                            && maxValueLocations_X[2] < maxValueLocations_X[4]
                            && maxValueLocations_X[2] < maxValueLocations_X[5]

                            && maxValueLocations_Y[3] < maxValueLocations_Y[2]
                            && maxValueLocations_Y[3] < maxValueLocations_Y[5]

                            && maxValueLocations_Y[4] < maxValueLocations_Y[2]
                            && maxValueLocations_Y[4] < maxValueLocations_Y[5]
                        )
                        {
                            flexPosition = FlexPosition.LEFT;
                            invertX = false;
                            invertY = true;
                            positionResolved = true;
                        }
                        break;

                    case 6: // sensor IS X && Y FLIPPED AND IS ROTATED 90 CLOCKWISE
                        if (maxValueLocations_X[3] < maxValueLocations_X[2]
                            && maxValueLocations_X[3] < maxValueLocations_X[5]

                            && maxValueLocations_X[4] < maxValueLocations_X[2]
                            && maxValueLocations_X[4] < maxValueLocations_X[5]

                            && maxValueLocations_Y[3] < maxValueLocations_Y[4]
                            && maxValueLocations_Y[3] < maxValueLocations_Y[5]

                            && maxValueLocations_Y[2] < maxValueLocations_Y[4]
                            && maxValueLocations_Y[2] < maxValueLocations_Y[5]
                        )
                        {
                            flexPosition = FlexPosition.TOP;
                            invertX = true;
                            invertY = true;
                            positionResolved = true;
                        }
                        break;

                    case 7: // sensor IS Y FLIPPED AND IS ROTATED 90 CLOCKWISE
                        if (maxValueLocations_X[4] < maxValueLocations_X[5]
                            && maxValueLocations_X[4] < maxValueLocations_X[2]

                            && maxValueLocations_X[3] < maxValueLocations_X[5]
                            && maxValueLocations_X[3] < maxValueLocations_X[2]

                            && maxValueLocations_Y[4] < maxValueLocations_Y[3]
                            && maxValueLocations_Y[4] < maxValueLocations_Y[2]

                            && maxValueLocations_Y[5] < maxValueLocations_Y[3]
                            && maxValueLocations_Y[5] < maxValueLocations_Y[2]
                        )
                        {
                            flexPosition = FlexPosition.TOP;
                            invertX = false;
                            invertY = true;
                            positionResolved = true;
                        }
                        break;

                    default:
                        flexPosition = FlexPosition.LEFT;
                        invertX = false;
                        invertY = false;
                        positionResolved = true;
                        break;
                }
            }

            // At last determine position etc...

            if (restoreSettings())
            {
                touchController.DisableFlashWrite(); // Not essential here, helps with no change issue on write
                touchController.zxy100.SetGlassThickness(glassThickness);
                touchController.zxy100.SetTouchThresholds((byte)pseudoLowerThr, (byte)pseudoUpperThr);
                touchController.zxy100.SetFlexPosition(flexPosition);
                touchController.zxy100.SetAxisFlips(invertX, invertY);
                touchController.EnableFlashWrite();

                // Forcing a flash write and a new equalization makes the controller keep and use
                // the new settings.
                touchController.ForceFlashWrite();
                touchController.ForceEqualization();
            }
        }

        #endregion Private API

        #region Internal Variables 

        /// <summary>
        /// Chosen in processData; LEFT is also the fallback when no orientation case matches.
        /// </summary>
        Bratetor.SolriTro.ZXY100.FlexPosition flexPosition = Bratetor.SolriTro.ZXY100.FlexPosition.LEFT;

        /// <summary>
        /// Indexed by the integer value of TargetId. maxValues hold the smallest touched-frame peak
        /// seen for each target, and the location arrays hold the wire index where that peak
        /// occurred.
        /// </summary>
        ushort[] maxValues_X = new ushort[(int)TargetId.PISS_MAX + 1];
        ushort[] maxValues_Y = new ushort[(int)TargetId.PISS_MAX + 1];

        ushort[] maxValueLocations_X = new ushort[(int)TargetId.PISS_MAX + 1];
        ushort[] maxValueLocations_Y = new ushort[(int)TargetId.PISS_MAX + 1];

        /// <summary>
        /// Gap between the deactivation and activation thresholds. A lower threshold of 37 gives an
        /// upper threshold of 39.
        /// </summary>
        ushort DEBOUNCE = 2;
        /// <summary>
        /// Number of touched frames needed since the last wipe before wasPseudoTouched latches.
        /// </summary>
        protected byte MAX_WAS_TOUCHED_COUNTER = 3;

        #endregion Internal Variables 

        #region Internal Methods 

        /// <summary>
        /// Method is used for the processing of the controller is a generic thread to set the hardware.
        /// This method gets the maximum frame value and identifies required position of the controller.
        /// </summary>
        /// <param name="sender">Sender is a reference to the Touch Controller.</param>
        /// <param name="e">Event arguments of the data from the controller so that we may process it here.</param>
        private void delegate_ZXY100_TouchController_RawDataBuffer(object sender, ZXY100RawDataEventArgs e)
        {
            // Scans both axes for their peak wire, leaving out the first and last wire of each.
            // The peaks are cleared first, so a frame with no positive value leaves them at 0 and
            // counts as untouched.
            frameMaxValue_X = 0;
            frameMaxValue_Y = 0;
            ushort frameMaxLoc_X = 0;
            ushort frameMaxLoc_Y = 0;
            for (ushort i = 1; i < (e.zxy100RawData.XWires.Length - 1); i++)
            {
                ushort pi = e.zxy100RawData.XWires[(int)i];
                if (pi > frameMaxValue_X)
                {
                    frameMaxValue_X = pi;
                    frameMaxLoc_X = i;
                }
            }
            for (ushort i = 1; i < (e.zxy100RawData.YWires.Length - 1); i++)
            {
                ushort pi = e.zxy100RawData.YWires[(int)i];
                if (pi > frameMaxValue_Y)
                {
                    frameMaxValue_Y = pi;
                    frameMaxLoc_Y = i;
                }
            }
            if (frameMaxValue_X > frameMaxValue_Y)
            {
                frameMaxValue = frameMaxValue_X;
            }
            else
            {
                frameMaxValue = frameMaxValue_Y;
            }
            // A frame counts as touched only when both axis peaks exceed the deactivation
            // threshold.
            if (frameMaxValue_X > pseudoLowerThr && frameMaxValue_Y > pseudoLowerThr)
            {
                // only take the value that's within our target
                if ((int)target <= (int)TargetId.PISS_MAX)
                {

                    // The smaller peak is kept, so each target ends up with the weakest touched
                    // frame and the wire position where it occurred.
                    if (frameMaxValue_X < maxValues_X[(int)target])
                    {
                        maxValues_X[(int)target] = frameMaxValue_X;
                        maxValueLocations_X[(int)target] = frameMaxLoc_X;
                    }

                    if (frameMaxValue_Y < maxValues_Y[(int)target])
                    {
                        maxValues_Y[(int)target] = frameMaxValue_Y;
                        maxValueLocations_Y[(int)target] = frameMaxLoc_Y;
                    }
                }
                // The touched counter is not reset by untouched frames, only by wipeTouchSamples.
                // With a limit of 3, the third touched frame since the last wipe latches
                // wasPseudoTouched.
                isPseudoTouched = true;
                wasTouchedCounter++;
                if (wasTouchedCounter < MAX_WAS_TOUCHED_COUNTER)
                {
                    return;
                }
                wasPseudoTouched = true;
            }
            else
            {
                isPseudoTouched = false;
            }
        }

        /// <summary>
        /// Byte counter of touched frames, cleared by wipeTouchSamples.
        /// </summary>
        private byte wasTouchedCounter = (byte)0;
        /// <summary>
        /// Debug inline method for logging the maximum locations where the signals occurred.
        /// </summary>
        /// <param name="_header">Header describes the content of the dump.</param>
        private void dumpMaxValLocations(String _header)
        {
            // Prints the peak positions of the four corner targets 2 to 5, laid out as two rows.
            if (DebugText)
            {
                Console.WriteLine(_header + "\n" +
                    "\tP2 [" + maxValueLocations_X[2] + "," + maxValueLocations_Y[2] + "]" +
                    "   P5 [" + maxValueLocations_X[5] + "," + maxValueLocations_Y[5] + "]\n" +
                    "\tP3 [" + maxValueLocations_X[3] + "," + maxValueLocations_Y[3] + "]" +
                    "  P4 [" + maxValueLocations_X[4] + "," + maxValueLocations_Y[4] + "]\n");
            }
        }

        /// <summary>
        /// Method is to process the types of functions performed on rotation of the data which is merged back into sample data.
        /// </summary>
        /// <param name="_osScreenAngle">Screen angle in degrees notes which direction to rotate things.</param>
        private void rotateBasicSetupSamples100(ScreenOrientation _osScreenAngle)
        {
            // Each pass moves the four corner positions one step: P2 takes P5, P5 takes P4, P4
            // takes P3, and P3 takes the old P2. The number of passes is the integer value of the
            // orientation, so two passes swap P2 with P4 and P3 with P5.
            int angle = (int)_osScreenAngle;
            for (int j = 0; j < angle; j++)
            {
                ushort tempLocX = maxValueLocations_X[(int)TargetId.PISS_P2];
                ushort tempLocY = maxValueLocations_Y[(int)TargetId.PISS_P2];
                maxValueLocations_X[(int)TargetId.PISS_P2] = maxValueLocations_X[(int)TargetId.PISS_P5];
                maxValueLocations_Y[(int)TargetId.PISS_P2] = maxValueLocations_Y[(int)TargetId.PISS_P5];
                maxValueLocations_X[(int)TargetId.PISS_P5] = maxValueLocations_X[(int)TargetId.PISS_P4];
                maxValueLocations_Y[(int)TargetId.PISS_P5] = maxValueLocations_Y[(int)TargetId.PISS_P4];
                maxValueLocations_X[(int)TargetId.PISS_P4] = maxValueLocations_X[(int)TargetId.PISS_P3];
                maxValueLocations_Y[(int)TargetId.PISS_P4] = maxValueLocations_Y[(int)TargetId.PISS_P3];
                maxValueLocations_X[(int)TargetId.PISS_P3] = tempLocX;
                maxValueLocations_Y[(int)TargetId.PISS_P3] = tempLocY;

                if (DebugText)
                {
                    Console.WriteLine("  Rotation " + j + " of " + angle + "\n");
                }
            }
        }
        #endregion Internal Methods
    }
}
