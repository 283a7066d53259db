/*
 * Runs an interactive basic setup for a ZXY110 touch controller. A timed state machine guides the
 * user through touching a sequence of on-screen targets and tunes the touch threshold and coarse
 * sensitivity from live raw wire data, failing on noise; it then writes thresholds, sensitivity
 * and axis orientation to the controller. StartStateMachine resets the state and subscribes the
 * raw-data handler, and the host then calls checkState repeatedly, each call counting one tick in
 * stateSeconds and possibly advancing eState. The handler runs between those calls and shares its
 * results through fields: per-axis frame peaks, the isPseudoTouched and wasPseudoTouched flags,
 * and per-target peak locations. processData turns those locations into swap and invert settings,
 * and stopStateMachine unsubscribes the handler and restores factory settings unless setup reached
 * COMPLETE.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

#pragma warning disable CS1591

namespace WelleRel.Models
{
    /// <summary>
    /// Supplies the ZXY110-specific states, raw-data parsing and result processing on top of
    /// BasicSetup, from which the UI controls, touchController, eState, stateSeconds, target and
    /// DebugText used here are inherited.
    /// </summary>
    public class BasicSetup_ZXY110 : BasicSetup
    {
        #region Declare Variables

        /// <summary>
        /// Wire counts captured once in the constructor; the handler sizes the wire arrays from
        /// them and stops filling at their sum.
        /// </summary>
        private readonly ushort numWiresX;
        private readonly ushort numWiresY;
        /// <summary>
        /// Latest value per wire, allocated on the first accepted packet and overwritten piecewise
        /// as packets with different offsets arrive, so a peak search can span values from several
        /// packets.
        /// </summary>
        private ushort[] ui16XWireValues;
        private ushort[] ui16YWireValues;

        // Basic Setup States
        private byte glassThickness;
        /// <summary>
        /// Threshold the raw-data handler compares both axis peaks against; it starts at
        /// FIRST_SETTING_LOWER_THR, is lowered during GET_TOUCH, and is written to config parameter
        /// 3 by processData.
        /// </summary>
        private ushort pseudoLowerThr;
        /// <summary>
        /// Recomputed as pseudoLowerThr + DEBOUNCE (for example 49 + 6 = 55); written to config
        /// parameter 4 and shown in debug text, but the handler does not use it to detect touches.
        /// </summary>
        private ushort pseudoUpperThr;
        //
        private bool swapXY;
        /// <summary>
        /// Together with swapXY, chosen by processData from the pattern of target peak locations
        /// and written as 0 or 1 to config parameters 5 (invertX), 6 (invertY) and 7 (swapXY).
        /// </summary>
        private bool invertX;
        private bool invertY;
        //
        private ushort frameMaxValue_X;
        private ushort frameMaxValue_Y;
        private ushort frameMaxValue;
        /// <summary>
        /// isPseudoTouched reflects the latest packet only; wasPseudoTouched latches true after
        /// enough touched packets counted in wasTouchedCounter and stays true until
        /// wipeTouchSamples.
        /// </summary>
        private bool isPseudoTouched;
        private bool wasPseudoTouched;
        private byte wasTouchedCounter;
        /// <summary>
        /// Per-target lowest peak seen while touched, indexed by the target's enum value; reset to
        /// UInt16.MaxValue during preparation so any lower touched peak replaces it.
        /// </summary>
        private ushort[] maxValues_X = new ushort[6];
        private ushort[] maxValues_Y = new ushort[6];
        //
        private ushort[] maxValueLocations_X = new ushort[6];
        private ushort[] maxValueLocations_Y = new ushort[6];
        //
        private bool isControllerStable;
        private ushort controllerFirstTouchModeStatus;
        /// <summary>
        /// Watchdog for the stability wait: the timer counts ticks where status 11 reads 1, and
        /// setup fails with FAILED_NOISE once it exceeds the timeout.
        /// </summary>
        private ushort firstTouchModeTimer;
        private ushort firstTouchModeTimeout;
        /// <summary>
        /// Set when an unstable reading was seen, so the selected scan frequency is announced once
        /// stability arrives.
        /// </summary>
        private bool isNoiseDetected;
        /// <summary>
        /// Status value 9 captured when the controller becomes stable and written back to config
        /// parameter 18 in processData.
        /// </summary>
        private ushort stableDigitalPotValue;
        /// <summary>
        /// Values of config parameters 22 and 32 saved in PREP_CONTROLLER before setup overrides
        /// them, and written back in processData.
        /// </summary>
        private ushort defaultValue_DynamicEqualizeScans;
        private ushort defaultValue_FirstTouchProtectModeTimer;
        // Panel properties
        private Bratetor.SolriTro.TouchController.StatusValue statusValue;
        private Bratetor.SolriTro.TouchController.ConfigParam configParamValue;
        // Counters
        private ushort numFirstTouchModeActivations;
        private ushort numFrequencyHops;
        //
        protected const byte MIN_LOWER_THR_SETTING = 20;
        /// <summary>
        /// Gap between the lower and upper thresholds.
        /// </summary>
        private ushort DEBOUNCE = 6;
        /// <summary>
        /// Subtracted once from pseudoLowerThr in processData before the thresholds are written.
        /// </summary>
        protected const byte FINAL_LOWER_THR_ADJUSTMENT = 5;
        /// <summary>
        /// Number of touched packets counted before the next one latches wasPseudoTouched.
        /// </summary>
        protected byte MAX_WAS_TOUCHED_COUNTER = 3;
        protected const byte FIRST_SETTING_COARSE_SENSITIVITY = 1;
        /// <summary>
        /// Lower threshold at the start of setup and after each sensitivity increase.
        /// </summary>
        protected const byte FIRST_SETTING_LOWER_THR = 49;
        /// <summary>
        /// Step by which the lower threshold drops below a measured peak, or further after a
        /// latched touch is lost.
        /// </summary>
        protected const byte THRESHOLD_ADJUSTMENT = 3;

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the UI controls and controller in base-class fields; nothing runs until
        /// StartStateMachine is called.
        /// </summary>
        public BasicSetup_ZXY110(Panel _panelForm
            , Label _guidanceLabel
            , Label _userMessageLabel
            , Bratetor.SolriTro.TouchController _touchController)
        {
            panel_Form = _panelForm;
            label_Guidance = _guidanceLabel;
            label_UserMessage = _userMessageLabel;
            touchController = _touchController;

            // The raw-data handler relies on these counts for array sizes and for splitting wire
            // indexes between X and Y.
            numWiresX = touchController.NumberOfWiresX;
            numWiresY = touchController.NumberOfWiresY;
        }

        #endregion

        /// <summary>
        /// Must run before the first checkState call: it sets the starting sensitivity, threshold
        /// and state, subscribes the raw-data handler, and throws for any other controller type.
        /// </summary>
        public override void StartStateMachine()
        {
            if (touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110)
            {
                glassThickness = 1; // Will be incremented in GET_TOUCH
                pseudoLowerThr = FIRST_SETTING_LOWER_THR; // Used as the starting point for adjustment
                isControllerStable = false;
                controllerFirstTouchModeStatus = 0;
                eState = States.PREP_CONTROLLER;
                firstTouchModeTimer = 0;
                isNoiseDetected = false;

                // Using event handler methods
                touchController.rawDataPacketEvent += delegate_ZXY110_TouchController_RawDataBuffer;
            }
            else
                throw new Exception();
        }

        #region Process Control

        public override void sampleData()
        {
        }

        /// <summary>
        /// Called repeatedly by the host; each call updates the debug message, runs the noise
        /// checks, then handles eState, incrementing stateSeconds so each state measures its timing
        /// in calls. Returns the resulting state as an int.
        /// </summary>
        public override int checkState()
        {
            // Wall-clock milliseconds taken modulo 100000 so the debug line shows a short running
            // timestamp.
            long dbgTimeTicks = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            if (DebugText)
                Console.WriteLine("=== CHECKSTATE : " + (dbgTimeTicks % 100000) + " @@ " + eState);

            // Touch states show the debug message in the user label; every other state hides and
            // empties it.
            if (eState == States.GET_TOUCH || eState == States.RELEASE_TOUCH)
            {
                // The message stays empty unless DebugText is set, so in normal use the label is
                // visible but blank during touch states.
                string msg = "";

                if (DebugText)
                {
                    msg = "Testing coarse sensitivity = " + glassThickness +
                        ", activation threshold: " + pseudoUpperThr +
                        ", deactivation threshold: " + pseudoLowerThr;
                    msg += "\nframeMax_X:Y " + frameMaxValue_X + ":" + frameMaxValue_Y +
                        ", stateSeconds=" + stateSeconds +
                        ", is/was touched=" + isPseudoTouched + "/" + wasPseudoTouched;
                    Console.WriteLine("=== CHECKSTATE : " + msg + "\n");
                }

                // Make visible
                label_UserMessage.Text = msg;
                label_UserMessage.Visible = true;
            }
            else
            {
                label_UserMessage.Text = "";
                label_UserMessage.Visible = false;
            }

            // Noise monitoring
            if ((eState >= States.GET_TOUCH) && (eState < States.COMPLETE))
            {
                // Noise checks run for states whose enum value lies from GET_TOUCH up to, but not
                // including, COMPLETE; any single failing reading ends setup with FAILED_NOISE.
                bool fail = false;

                // Check frequency hops
                statusValue = touchController.GetStatusValue(2);
                // Statuses 2 and 11 must stay at 0, while 25 and 15 may not exceed their saved
                // baselines; a failure returns at once, so the state switch is skipped for this
                // call.
                if (statusValue.Value > 0)
                    fail = true;

                // detect multiple first touch mode activation
                statusValue = touchController.GetStatusValue(25);
                if (statusValue.Value > numFirstTouchModeActivations)
                    fail = true;

                // detect Frequency change
                statusValue = touchController.GetStatusValue(15);
                if (statusValue.Value > numFrequencyHops)
                    fail = true;

                // detect First touch excitation frequency change
                statusValue = touchController.GetStatusValue(11);
                if (statusValue.Value > 0)
                    fail = true;

                if (fail)
                {
                    eState = States.FAILED_NOISE;
                    stateSeconds = 0;
                    return ((int)eState);
                }
            }
            // Each case does entry work when stateSeconds is 0, then counts ticks for timeouts; a
            // transition zeroes stateSeconds so the next state runs its entry work on the
            // following call.
            switch (eState)
            {
                case States.PREP_CONTROLLER:
                case States.CHANGING_GLASS_THICKNESS:
                    // Entry work for both preparation states; target returns to CENTRE, so a
                    // sensitivity change restarts the whole target sequence.
                    if (0 == stateSeconds)
                    {
                        target = TargetId.CENTRE;

                        label_Guidance.Visible = false;
                        label_UserMessage.Visible = false;
                        using (Graphics g = panel_Form.CreateGraphics()) g.Clear(Color.White);

                        // Clear any existing guidance 
                        switch (eState)
                        {
                            case States.PREP_CONTROLLER:
                                vShowGuidanceString("Setting factory defaults\nand equalizing sensor\n\nDO NOT TOUCH THE SENSOR\n",
                                    Color.Red);
                                // Factory settings are restored before the values of parameters 22
                                // and 32 are saved below, so the saved values are the ones read
                                // after the restore.
                                restoreSettings();

                                // Get the things like noise immunity values
                                touchController.GetStatusValue(2);
                                // Status 2 is read without keeping the result; 25 and 15 become
                                // the baselines for the noise checks.
                                statusValue = touchController.GetStatusValue(25);
                                numFirstTouchModeActivations = statusValue.Value;
                                configParamValue = touchController.GetConfigParam(22);
                                defaultValue_DynamicEqualizeScans = configParamValue.Value;
                                configParamValue = touchController.GetConfigParam(32);
                                defaultValue_FirstTouchProtectModeTimer = configParamValue.Value;

                                // detect Frequency change
                                statusValue = touchController.GetStatusValue(15);
                                numFrequencyHops = statusValue.Value;

                                // Disable flash write as we do not want to write the something like coarse sensitivity until we assure that
                                // touch sensing is around the area of the target that user touched.
                                // Note: we write glass thickness with EnableFlashWrite()/ForceFlashWrite() in PROCESS_RESULTS
                                touchController.DisableFlashWrite();

                                // Working configuration for the touch sequence: parameter 2 gets
                                // the current glassThickness, 3 and 4 (the lower and upper
                                // thresholds in processData) get 100, 22 gets 0, 32 gets 10, and
                                // 5, 6 and 7 (later filled from invertX, invertY and swapXY) are
                                // cleared.
                                touchController.SetConfigParam(0, 1);
                                touchController.SetConfigParam(2, (ushort)glassThickness);
                                touchController.SetConfigParam(4, 100);
                                touchController.SetConfigParam(3, 100);
                                touchController.SetConfigParam(22, 0);
                                touchController.SetConfigParam(32, 10);

                                // Ensure that we don't have values that will prevent us getting a touch
                                touchController.SetConfigParam(5, 0);
                                touchController.SetConfigParam(6, 0);
                                touchController.SetConfigParam(7, 0);

                                // Start it up
                                touchController.SetRawDataMode(true);

                                // Prepare watchdog protection
                                configParamValue = touchController.GetConfigParam(32);
                                // Watchdog limit derived from parameter 32, which was just set to
                                // 10: 10 * 3 + 5 = 35 unstable ticks allowed.
                                firstTouchModeTimeout = (ushort)((configParamValue.Value * 3) + 5);
                                firstTouchModeTimer = 0;
                                break;

                            case States.CHANGING_GLASS_THICKNESS:
                                vShowGuidanceString("TOUCH SEQUENCE RESTART\n\nChanging coarse sensitivity\nand re-equalizing sensor\n\nDO NOT TOUCH THE SENSOR\n",
                                    Color.Red);
                                // On re-entry only the coarse sensitivity changes; the other
                                // overrides from PREP_CONTROLLER stay in place.
                                touchController.SetConfigParam(2, (ushort)glassThickness);
                                break;

                            default:
                                vShowGuidanceString("ERROR", Color.Red);
                                break;
                        }
                    }
                    else { }

                    // If we're using the "Analogue" controller, force an early equalization
                    // If we don't then hopping may skew the thresholds
                    const int TPERIOD = 3;
                    // Timeline from entry: tick 3 re-equalizes if already stable, clears touch
                    // flags and resets per-target peak minima; from tick 6 each call checks
                    // stability and moves to GET_TOUCH once the controller is known stable.
                    stateSeconds++;
                    if (stateSeconds == TPERIOD)
                    {
                        if (isControllerStable)
                        {
                            touchController.ForceEqualization();
                        }
                        wipeTouchSamples();

                        // MaxValue is the starting minimum so the first touched packet for each
                        // target sets both its peak and its location.
                        for (int i = 0; i < maxValues_X.Length; i++)
                            maxValues_X[i] = UInt16.MaxValue;
                        for (int i = 0; i < maxValues_Y.Length; i++)
                            maxValues_Y[i] = UInt16.MaxValue;
                    }

                    if (stateSeconds >= (TPERIOD + 3))
                    {
                        if (isControllerStable == false)
                        {
                            ushort watchdogTimeout;

                            // A status 11 value of 1 is treated as not stable; status 8 is divided
                            // by 1000 and rounded to two decimals for display, e.g. 1234 becomes
                            // 1.23.
                            statusValue = touchController.GetStatusValue(11);
                            controllerFirstTouchModeStatus = statusValue.Value;

                            statusValue = touchController.GetStatusValue(8);                            
                            decimal scanFreqMHz = statusValue.Value;
                            scanFreqMHz = scanFreqMHz / 1000;
                            scanFreqMHz = decimal.Round(scanFreqMHz, 2);
                            if (controllerFirstTouchModeStatus == 1) // Not stable
                            {
                                // One watchdog tick per call while unstable; with a timeout of 35
                                // the 36th unstable reading fails the setup.
                                firstTouchModeTimer++;

                                // Failed to establish a stable scan frequency after firstTouchModeTimeout
                                if (firstTouchModeTimer > firstTouchModeTimeout)
                                {
                                    eState = States.FAILED_NOISE;
                                    stateSeconds = 0;
                                    return ((int)eState);
                                }
                                else
                                {
                                    isNoiseDetected = true;
                                    // Ticks left before the watchdog fires, e.g. 35 - 10 = 25.
                                    watchdogTimeout = (ushort)(firstTouchModeTimeout - firstTouchModeTimer);
                                    vShowGuidanceString("Testing scan frequency: " + scanFreqMHz + "MHz\n\n\nDO NOT TOUCH THE SENSOR\nTimeout in " + watchdogTimeout,
                                            Color.Red);
                                }
                            }
                            else // Stable
                            {
                                // On the first stable reading the pot value is saved, the sensor
                                // re-equalized and the noise baselines refreshed; the move to
                                // GET_TOUCH happens on the next call through the stable branch.
                                statusValue = touchController.GetStatusValue(9);
                                stableDigitalPotValue = statusValue.Value;

                                if (isNoiseDetected)
                                    vShowGuidanceString("Selected scan frequency: " + scanFreqMHz + "MHz", Color.Blue);
                                touchController.ForceEqualization();
                                isControllerStable = true;

                                //
                                touchController.GetStatusValue(2);
                                statusValue = touchController.GetStatusValue(25);
                                numFirstTouchModeActivations = statusValue.Value;
                                // detect Frequency change
                                statusValue = touchController.GetStatusValue(15);
                                numFrequencyHops = statusValue.Value;
                            }
                        }
                        else // Controller stable
                        {
                            eState = States.GET_TOUCH;
                            stateSeconds = 0;
                        }
                    }

                    break;

                // Entry raises glassThickness and resets the threshold to its first setting; the
                // state then waits four ticks for the finger to lift before preparation runs again
                // at the new sensitivity.
                case States.BEFORE_CHANGING_GLASS_THICKNESS:
                    if (0 == stateSeconds)
                    {
                        PlayTones(TonePattern.FailRestart);

                        // Self increment thickness then redo State 1 to squeeze in noise event testing (frequency hop and /or high cross talk)
                        glassThickness++;
                        pseudoLowerThr = FIRST_SETTING_LOWER_THR;
                        pseudoUpperThr = (ushort)(pseudoLowerThr + DEBOUNCE);

                        vShowGuidanceString("REMOVE FINGER FROM SENSOR", Color.Red);
                        wipeTouchSamples();
                    }
                    else { }

                    stateSeconds++;
                    if (2 == stateSeconds)
                    {
                        // A second wipe at tick 2 discards touch flags gathered during the first
                        // ticks.
                        wipeTouchSamples();
                    }
                    else { }

                    if (stateSeconds >= 4)
                    {
                        // frameMaxValue is the larger axis peak, so both axes must be below 20 to
                        // count as released; otherwise setup ends with FAILED_NO_RELEASE.
                        if (frameMaxValue < MIN_LOWER_THR_SETTING)
                        {
                            eState = States.CHANGING_GLASS_THICKNESS;
                            stateSeconds = 0;
                        }
                        else
                        {
                            eState = States.FAILED_NO_RELEASE;
                            stateSeconds = 0;
                        }
                    }
                    else { }
                    break;

                // Waits for a held touch on the current target while adapting pseudoLowerThr to
                // the measured peak; the touch flags read here are set by the raw-data handler.
                case States.GET_TOUCH:
                    if (0 == stateSeconds)
                    {
                        wipeTouchSamples();

                        PlayTones(TonePattern.FingerDown);

                        // Display user instructions
                        string guidanceString = "";
                        if (target == TargetId.CENTRE)
                            guidanceString = "Place your finger on target " + getTargetNum(target)
                                + "\n and do not remove it\n\n";
                        else
                            guidanceString = "Move a finger along the arrow to \ntarget "
                                + getTargetNum(target) + " and hold it on the number\n\n";

                        guidanceString += "Only one finger should be in\ncontact with the sensor\n";

                        vShowGuidanceString(guidanceString, Color.Blue);

                        DrawTarget(target);
                    }
                    else { }

                    stateSeconds++;

                    // Take the smaller of the two axis maxima
                    ushort delta_x;
                    ushort delta_y;
                    ushort min_delta;

                    // min_delta is the weaker axis peak, e.g. X 60 and Y 45 give 45, matching the
                    // handler's need for both axes to exceed the threshold.
                    delta_x = frameMaxValue_X;
                    delta_y = frameMaxValue_Y;
                    min_delta = delta_x;

                    if (min_delta > delta_y)
                        min_delta = delta_y;

                    // No usable peak: after 7 ticks the sensitivity is raised, and at
                    // glassThickness 4 setup fails instead; starting from 1 this allows three
                    // increases.
                    if (min_delta < MIN_LOWER_THR_SETTING)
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
                        // From tick 3, a touch latched by the handler and still present moves to
                        // RELEASE_TOUCH; zeroing stateSeconds also stops the block below from
                        // running in this call.
                        if (stateSeconds >= 3)
                        {
                            // Analogue may take a few packets to settle
                            // Fire RELEASE_TOUCH early so we don't reject an early touch
                            if (wasPseudoTouched && isPseudoTouched)
                            {
                                eState = States.RELEASE_TOUCH;
                                stateSeconds = 0;
                            }

                            // Move the threshold if no touch has yet been detected and we're stable
                            if ((wasPseudoTouched == false) && (pseudoLowerThr > min_delta) && (min_delta > MIN_LOWER_THR_SETTING))
                            {
                                // While no touch has latched, the threshold drops to just under
                                // the measured peak, e.g. peak 40 with threshold 49 gives 37;
                                // stateSeconds returns to 1 so the three-tick settle starts over.
                                pseudoLowerThr = (ushort)(min_delta - THRESHOLD_ADJUSTMENT);
                                stateSeconds = 1;
                            }
                        }

                        if (stateSeconds >= 1)
                        {
                            // A touch that latched and then vanished lowers the threshold by 3
                            // more and restarts GET_TOUCH from its entry work; below 20 the
                            // sensitivity is raised instead.
                            if (wasPseudoTouched && (isPseudoTouched == false))
                            {
                                pseudoLowerThr -= THRESHOLD_ADJUSTMENT; // Only need to go down by a bit
                                if (pseudoLowerThr < MIN_LOWER_THR_SETTING)
                                {
                                    // Outside normal range so try a thicker glass
                                    eState = States.BEFORE_CHANGING_GLASS_THICKNESS;
                                }
                                stateSeconds = 0;
                            }
                        }
                    }

                    // Recomputed on every call so the debug text and processData see lower + 6.
                    pseudoUpperThr = (ushort)(pseudoLowerThr + DEBOUNCE);

                    break;

                // Waits for the finger to lift: from tick 2 a clear packet advances target,
                // returning to GET_TOUCH until past P5 and then going to UPDATING_CONTROLLER.
                case States.RELEASE_TOUCH:

                    if (0 == stateSeconds)
                    {
                        PlayTones(TonePattern.FingerUp);

                        vShowGuidanceString("REMOVE FINGER FROM SENSOR",
                            Color.Red);
                        wipeTouchSamples();
                    }
                    else { }

                    stateSeconds++;
                    if (stateSeconds >= 2)
                    {
                        if (false == isPseudoTouched)
                        {
                            // target advances by enum arithmetic, so the TargetId order defines
                            // the target sequence.
                            target = target + 1;
                            if (target <= TargetId.P5)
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
                        else { }

                        // This check follows a possible transition that zeroed stateSeconds, so it
                        // fires only while the finger stays down, giving FAILED_NO_RELEASE at tick
                        // 10.
                        if (stateSeconds >= 10)
                        {
                            eState = States.FAILED_NO_RELEASE;
                            stateSeconds = 0;
                        }
                        else { }
                    }
                    else { }
                    break;

                // Entry stops raw data before processData writes the final configuration; three
                // ticks later the state becomes COMPLETE.
                case States.UPDATING_CONTROLLER:
                    if (0 == stateSeconds)
                    {
                        if (touchController.rawDataState == Bratetor.SolriTro.TouchController.RawDataState.RawDataMode)
                        {
                            // Unsubscribing first means later packets cannot change the shared
                            // fields while processData reads them.
                            touchController.rawDataPacketEvent -= delegate_ZXY110_TouchController_RawDataBuffer;
                            touchController.SetRawDataMode(false);
                        }

                        vShowGuidanceString("Basic Setup Complete\n\nUpdating controller ...",
                                Color.Blue);

                        // Get rotation, thresholds and coarse sensitivity
                        processData();
                    }
                    else { }

                    stateSeconds++;
                    if (stateSeconds >= 3)
                    {
                        // eState is COMPLETE before stopStateMachine runs, so its factory-restore
                        // branch is skipped and the new settings stay.
                        eState = States.COMPLETE;
                        stopStateMachine();

                        vShowGuidanceString("Basic Setup Complete\n\nController has been updated",
                                Color.Blue);

                        // A final status 11 reading of 1 triggers one more equalization.
                        statusValue = touchController.GetStatusValue(11);
                        controllerFirstTouchModeStatus = statusValue.Value;
                        if (controllerFirstTouchModeStatus == 1) // Not stable
                        {
                            touchController.ForceEqualization();
                        }
                    }
                    else { }
                    break;

                case States.COMPLETE:
                    break;

                // Entry shows the failure text and calls stopStateMachine while eState still holds
                // the failure state, so factory settings are restored; eState then becomes
                // COMPLETE, so later calls do nothing.
                case States.FAILED_NO_TOUCH:
                case States.FAILED_NO_RELEASE:
                case States.FAILED_NOISE:
                case States.FAILED_UNKNOWN_ERROR:
                    using (Graphics g = panel_Form.CreateGraphics()) g.Clear(Color.White);
                    if (stateSeconds == 0)
                    {
                        PlayTones(TonePattern.FailRestart);

                        string msg = "";
                        switch (eState)
                        {
                            case States.FAILED_NO_TOUCH:
                                msg = "ERROR: Unable to detect touch" + "\n\n" + " Please see Integration Manual";
                                break;

                            case States.FAILED_NO_RELEASE:
                                msg = "ERROR: Unable to confirm touch removal" + "\n\n" + "Probable noise issue";
                                break;

                            case States.FAILED_NOISE:
                                msg = "ERROR: Noise events detected" + "\n" + "which invalidate automatic setup";
                                break;

                            case States.FAILED_UNKNOWN_ERROR:
                                msg = "ERROR: Unknown error";
                                break;
                        }

                        vShowGuidanceString(msg, Color.Red);

                        stopStateMachine();
                        eState = States.COMPLETE;
                    }
                    else { }
                    break;

                default:
                    // Any state not listed here raises an exception.
                    throw new Exception();
            }

            return ((int)eState);
        }

        /// <summary>
        /// Enables flash writing before the restore, undoing the DisableFlashWrite of
        /// PREP_CONTROLLER; returns the controller's result.
        /// </summary>
        public override bool restoreSettings()
        {
            touchController.EnableFlashWrite();

            return touchController.RestoreFactorySettings();
        }

        /// <summary>
        /// Can run after UPDATING_CONTROLLER already unsubscribed: removing a handler that is not
        /// attached has no effect, and raw mode is left only if still active.
        /// </summary>
        public override void stopStateMachine()
        {
            // Using event handler methods
            touchController.rawDataPacketEvent -= delegate_ZXY110_TouchController_RawDataBuffer;
            if (touchController.rawDataState == Bratetor.SolriTro.TouchController.RawDataState.RawDataMode)
            {
                touchController.SetRawDataMode(false);
            }

            // Restore settings that weren't completed
            if (eState != States.COMPLETE)
            {
                // Any state other than COMPLETE counts as an aborted setup, so the user label is
                // cleared and factory settings are restored.
                label_UserMessage.Text = "";
                label_UserMessage.Visible = false;

                vShowGuidanceString("Basic Setup aborted: Restore Factory Settings ...",
                    Color.Red);
                restoreSettings();
            }
            else { }
        }

        /// <summary>
        /// Hides the label and clears the panel drawing before setting text and colour; Invalidate
        /// plus Update then repaint the label immediately instead of waiting for the message loop.
        /// </summary>
        private void vShowGuidanceString(string _s, Color _c)
        {
            label_Guidance.Visible = false;
            using (Graphics g = panel_Form.CreateGraphics()) g.Clear(Color.White); // overwrite previous bad/good spot
            //
            label_Guidance.Text = _s;
            label_Guidance.ForeColor = _c;

            label_Guidance.Visible = true;
            label_Guidance.Invalidate(); // Force it to redraw
            label_Guidance.Update();
        }

        /// <summary>
        /// Zeroing the counter means wasPseudoTouched needs fresh touched packets to latch again.
        /// </summary>
        protected override void wipeTouchSamples()
        {
            wasTouchedCounter = 0;
            wasPseudoTouched = false;
            isPseudoTouched = false;
        }
        #endregion

        #region Process Data
        /// <summary>
        /// Converts the collected results into the final configuration: lowers the threshold,
        /// clamps both thresholds, rotates target locations for screen orientation, matches them to
        /// one of eight swap and invert patterns, and writes everything with one forced flash
        /// write.
        /// </summary>
        protected override void processData()
        {
            // Adjust pseudoLowerThr then update controller
            pseudoLowerThr -= FINAL_LOWER_THR_ADJUSTMENT;
            // Example: lower 37 becomes 32 and upper 38; each is clamped to 12..100 separately, so
            // a clamp can change their gap.
            pseudoUpperThr = (ushort)(pseudoLowerThr + DEBOUNCE);

            if (pseudoUpperThr < 12) pseudoUpperThr = 12;
            if (pseudoLowerThr < 12) pseudoLowerThr = 12;
            if (pseudoUpperThr > 100) pseudoUpperThr = 100;
            if (pseudoLowerThr > 100) pseudoLowerThr = 100;

            InitialiseScreenOrientation(); // get the correct value into osScreenAngle
            dumpMaxValLocations("Initial");
            // Rotation runs before matching, so the patterns below test locations in
            // screen-relative order.
            rotateBasicSetupSamples100(osScreenAngle);
            dumpMaxValLocations("Post Rotation");

            // The eight cases are tried in order and the first whose eight comparisons all hold
            // sets the flags and ends the loop.
            bool decisionMade = false;
            for (int i = 0; ((i <= 7) && (false == decisionMade)); i++)
            {
                switch (i)
                {
                    /* --- No switches --- */
                    case 0:
                        // Identity case: slots 2 and 3 have lower X than slots 4 and 5, and slots
                        // 2 and 5 have lower Y than slots 3 and 4.
                        if ((maxValueLocations_X[2] < maxValueLocations_X[5])
                            && (maxValueLocations_X[2] < maxValueLocations_X[4])
                            && (maxValueLocations_X[3] < maxValueLocations_X[5])
                            && (maxValueLocations_X[3] < maxValueLocations_X[4])
                            && (maxValueLocations_Y[2] < maxValueLocations_Y[3])
                            && (maxValueLocations_Y[2] < maxValueLocations_Y[4])
                            && (maxValueLocations_Y[5] < maxValueLocations_Y[3])
                            && (maxValueLocations_Y[5] < maxValueLocations_Y[4])
                            )
                        {
                            swapXY = false;
                            invertX = false;
                            invertY = false;
                            decisionMade = true;
                        }
                        break;

                    /* --- Invert X --- */
                    case 1:
                        // Each following case applies the same kind of test with the slots
                        // arranged for its own swap and invert combination.
                        if ((maxValueLocations_X[5] < maxValueLocations_X[2])
                            && (maxValueLocations_X[5] < maxValueLocations_X[3])
                            && (maxValueLocations_X[4] < maxValueLocations_X[2])
                            && (maxValueLocations_X[4] < maxValueLocations_X[3])
                            && (maxValueLocations_Y[5] < maxValueLocations_Y[4])
                            && (maxValueLocations_Y[5] < maxValueLocations_Y[3])
                            && (maxValueLocations_Y[2] < maxValueLocations_Y[4])
                            && (maxValueLocations_Y[2] < maxValueLocations_Y[3])
                            )
                        {
                            swapXY = false;
                            invertX = true;
                            invertY = false;
                            decisionMade = true;
                        }
                        break;

                    /* --- Swap XY, Invert X --- */
                    case 2:
                        if ((maxValueLocations_X[5] < maxValueLocations_X[4])
                            && (maxValueLocations_X[5] < maxValueLocations_X[3])
                            && (maxValueLocations_X[2] < maxValueLocations_X[4])
                            && (maxValueLocations_X[2] < maxValueLocations_X[3])
                            && (maxValueLocations_Y[5] < maxValueLocations_Y[2])
                            && (maxValueLocations_Y[5] < maxValueLocations_Y[3])
                            && (maxValueLocations_Y[4] < maxValueLocations_Y[2])
                            && (maxValueLocations_Y[4] < maxValueLocations_Y[3])
                            )
                        {
                            swapXY = true;
                            invertX = true;
                            invertY = false;
                            decisionMade = true;
                        }
                        break;

                    /* --- Swap XY --- */
                    case 3:
                        if ((maxValueLocations_X[2] < maxValueLocations_X[3])
                            && (maxValueLocations_X[2] < maxValueLocations_X[4])
                            && (maxValueLocations_X[5] < maxValueLocations_X[3])
                            && (maxValueLocations_X[5] < maxValueLocations_X[4])
                            && (maxValueLocations_Y[2] < maxValueLocations_Y[5])
                            && (maxValueLocations_Y[2] < maxValueLocations_Y[4])
                            && (maxValueLocations_Y[3] < maxValueLocations_Y[5])
                            && (maxValueLocations_Y[3] < maxValueLocations_Y[4])
                            )
                        {
                            swapXY = true;
                            invertX = false;
                            invertY = false;
                            decisionMade = true;
                        }
                        break;

                    /* --- Invert X and Y --- */
                    case 4:
                        if ((maxValueLocations_X[4] < maxValueLocations_X[3])
                            && (maxValueLocations_X[4] < maxValueLocations_X[2])
                            && (maxValueLocations_X[5] < maxValueLocations_X[3])
                            && (maxValueLocations_X[5] < maxValueLocations_X[2])
                            && (maxValueLocations_Y[4] < maxValueLocations_Y[5])
                            && (maxValueLocations_Y[4] < maxValueLocations_Y[2])
                            && (maxValueLocations_Y[3] < maxValueLocations_Y[5])
                            && (maxValueLocations_Y[3] < maxValueLocations_Y[2])
                            )
                        {
                            swapXY = false;
                            invertX = true;
                            invertY = true;
                            decisionMade = true;
                        }
                        break;

                    /* --- Invert Y --- */
                    case 5:
                        if ((maxValueLocations_X[3] < maxValueLocations_X[4])
                            && (maxValueLocations_X[3] < maxValueLocations_X[5])
                            && (maxValueLocations_X[2] < maxValueLocations_X[4])
                            && (maxValueLocations_X[2] < maxValueLocations_X[5])
                            && (maxValueLocations_Y[3] < maxValueLocations_Y[2])
                            && (maxValueLocations_Y[3] < maxValueLocations_Y[5])
                            && (maxValueLocations_Y[4] < maxValueLocations_Y[2])
                            && (maxValueLocations_Y[4] < maxValueLocations_Y[5])
                            )
                        {
                            swapXY = false;
                            invertX = false;
                            invertY = true;
                            decisionMade = true;
                        }
                        break;

                    /* --- Swap XY, Invert Y --- */
                    case 6:
                        if ((maxValueLocations_X[3] < maxValueLocations_X[2])
                            && (maxValueLocations_X[3] < maxValueLocations_X[5])
                            && (maxValueLocations_X[4] < maxValueLocations_X[2])
                            && (maxValueLocations_X[4] < maxValueLocations_X[5])
                            && (maxValueLocations_Y[3] < maxValueLocations_Y[4])
                            && (maxValueLocations_Y[3] < maxValueLocations_Y[5])
                            && (maxValueLocations_Y[2] < maxValueLocations_Y[4])
                            && (maxValueLocations_Y[2] < maxValueLocations_Y[5])
                            )
                        {
                            swapXY = true;
                            invertX = false;
                            invertY = true;
                            decisionMade = true;
                        }
                        break;

                    /* --- Swap XY, Invert X and Y --- */
                    case 7:
                        if ((maxValueLocations_X[4] < maxValueLocations_X[5])
                            && (maxValueLocations_X[4] < maxValueLocations_X[2])
                            && (maxValueLocations_X[3] < maxValueLocations_X[5])
                            && (maxValueLocations_X[3] < maxValueLocations_X[2])
                            && (maxValueLocations_Y[4] < maxValueLocations_Y[3])
                            && (maxValueLocations_Y[4] < maxValueLocations_Y[2])
                            && (maxValueLocations_Y[5] < maxValueLocations_Y[3])
                            && (maxValueLocations_Y[5] < maxValueLocations_Y[2])
                            )
                        {
                            swapXY = true;
                            invertX = true;
                            invertY = true;
                            decisionMade = true;
                        }
                        break;
                }
            }
            // With no match the identity mapping is written.
            if (!decisionMade)
            {
                swapXY = false;
                invertX = false;
                invertY = false;
            }

            // Flash writing is held off while parameters are set, then enabled and forced once so
            // all values are written together.
            touchController.DisableFlashWrite();

            touchController.SetConfigParam(0, 1);
            touchController.SetConfigParam(2, (ushort)glassThickness);
            touchController.SetConfigParam(3, pseudoLowerThr);
            touchController.SetConfigParam(4, pseudoUpperThr);

            // Convert.ToUInt16 turns each flag into 1 or 0.
            touchController.SetConfigParam(7, (ushort)Convert.ToUInt16(swapXY));
            touchController.SetConfigParam(5, (ushort)Convert.ToUInt16(invertX));
            touchController.SetConfigParam(6, (ushort)Convert.ToUInt16(invertY));

            // Writes back the saved pot value and the two parameters overridden in
            // PREP_CONTROLLER.
            touchController.SetConfigParam(18, stableDigitalPotValue);
            touchController.SetConfigParam(22, defaultValue_DynamicEqualizeScans);
            touchController.SetConfigParam(32, defaultValue_FirstTouchProtectModeTimer);

            touchController.EnableFlashWrite();
            touchController.ForceFlashWrite();

            touchController.ForceEqualization();
        }

        /// <summary>
        /// Raw date event handler delegate
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        void delegate_ZXY110_TouchController_RawDataBuffer(object sender, Bratetor.SolriTro.RawDataPacketEventArgs e)
        {
            #region Unpack Rawdata

            // Only packets whose first byte is 0 to 4 are parsed; any other first byte leaves the
            // handler without changing any state.
            int offset = e.DataBuffer[0];
            bool result = false;
            Byte[] ui8RawDataBuffer = new Byte[64];
            
            switch(offset)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    result = true;
                    ui8RawDataBuffer = e.DataBuffer;
                    break;

                default:
                    result = false;
                    ui8RawDataBuffer = null;
                    break;
            }
            #endregion
            #region Process Raw Data Buffer
            if (result)
            {
                // Axis peaks are recomputed from scratch for every accepted packet.
                frameMaxValue_X = 0;
                frameMaxValue_Y = 0;

                ushort maxLocationOnFrame_X = 0;
                ushort maxLocationOnFrame_Y = 0;

                // Arrays are allocated on the first accepted packet and reused afterwards.
                if (ui16XWireValues == null) ui16XWireValues = new ushort[numWiresX];
                if (ui16YWireValues == null) ui16YWireValues = new ushort[numWiresY];

                int dataIndex = 0;
                // Byte 0 is the packet offset; wire data starts at byte 1.
                offset = ui8RawDataBuffer[dataIndex++];

                // Extract X and Y strips    
                // 62 = maximum data length per packet in bytes
                // 2 = size of unsigned short in bytes
                const int MAX_CAPTURED_WIRE_ARRAYS_IN_PACKET = 62 / 2;
                // Packet n carries wires from n * 31 on, at most 31 of them, stopping at numWiresX
                // + numWiresY; with 40 X and 30 Y wires, offset 1 fills wires 31 to 61 and offset
                // 2 fills 62 to 69.
                for (int w = 0, wrapAroundWire = w + (offset * MAX_CAPTURED_WIRE_ARRAYS_IN_PACKET);
                                w < MAX_CAPTURED_WIRE_ARRAYS_IN_PACKET && wrapAroundWire < (numWiresX + numWiresY);
                                w++, wrapAroundWire++)
                {
                    byte byteL = ui8RawDataBuffer[dataIndex++];

                    // Two bytes per wire, low byte first: low 10 and high 1 give 266.
                    ushort wireValue = (ushort)((ui8RawDataBuffer[dataIndex++] << 8) + byteL);

                    /* --- X --- */
                    if (wrapAroundWire < numWiresX)
                    {
                        // Indexes below numWiresX are X wires and the rest map to Y from 0, so
                        // with 40 X wires, wire 45 goes to Y index 5.
                        ui16XWireValues[wrapAroundWire] = wireValue;
                    }
                    /* --- Y --- */
                    else
                    {
                        ui16YWireValues[wrapAroundWire - numWiresX] = wireValue;
                    }
                }
                
                // Tracking maximum value on each axis
                for (ushort i = 1; i < ui16XWireValues.Length - 1; ++i)
                {
                    // The first and last wire of each axis are skipped; strict > keeps the lowest
                    // index on ties, and an all-zero axis leaves peak and location at 0.
                    ushort currentWireValue = ui16XWireValues[i];
                    if (currentWireValue > frameMaxValue_X)
                    {
                        frameMaxValue_X = currentWireValue;
                        maxLocationOnFrame_X = i;
                    }
                }
                for (ushort i = 1; i < ui16YWireValues.Length - 1; ++i)
                {
                    ushort currentWireValue = ui16YWireValues[i];
                    if (currentWireValue > frameMaxValue_Y)
                    {
                        frameMaxValue_Y = currentWireValue;
                        maxLocationOnFrame_Y = i;
                    }
                }

                // The larger axis peak is kept for the release check in
                // BEFORE_CHANGING_GLASS_THICKNESS.
                if (frameMaxValue_X > frameMaxValue_Y)
                    frameMaxValue = frameMaxValue_X;
                else
                    frameMaxValue = frameMaxValue_Y;

                // Touch detected on both axes
                if (frameMaxValue_X > pseudoLowerThr && frameMaxValue_Y > pseudoLowerThr)
                {
                    // A touch needs both axis peaks above pseudoLowerThr; for targets up to P5 the
                    // lowest such peak and its wire index are kept per axis.
                    if (target <= TargetId.P5)
                    {
                        // The target's enum value is the array index, so it must stay below the
                        // array length of 6.
                        int targetIndex = (int)target;

                        if (frameMaxValue_X < maxValues_X[targetIndex])
                        {
                            maxValues_X[targetIndex] = frameMaxValue_X;
                            maxValueLocations_X[targetIndex] = maxLocationOnFrame_X;
                        }
                        if (frameMaxValue_Y < maxValues_Y[targetIndex])
                        {
                            maxValues_Y[targetIndex] = frameMaxValue_Y;
                            maxValueLocations_Y[targetIndex] = maxLocationOnFrame_Y;
                        }
                    }

                    // StateMachine
                    isPseudoTouched = true;
                    // With MAX_WAS_TOUCHED_COUNTER at 3, the fourth touched packet since the last
                    // wipe latches wasPseudoTouched; untouched packets do not reset the counter.
                    if (wasTouchedCounter < MAX_WAS_TOUCHED_COUNTER)
                    {
                        wasTouchedCounter++;
                    }
                    else
                    {
                        wasPseudoTouched = true;
                    }
                }
                else
                {
                    // An untouched packet clears isPseudoTouched but leaves wasPseudoTouched and
                    // the counter unchanged.
                    isPseudoTouched = false;
                }
            }
            #endregion
        }

        /// <summary>
        /// Displays touch coordinates for development
        /// </summary>
        /// <param name="_header">Header</param>
        private void dumpMaxValLocations(string _header)
        {
            // Prints P2 and P5 on the first line and P3 and P4 on the second, only when DebugText
            // is set.
            if (DebugText)
                Console.WriteLine(
                      _header + "\n\t"
                    + "P2 [" + maxValueLocations_X[(byte)TargetId.P2] + "," + maxValueLocations_Y[(byte)TargetId.P2] + "]"
                    + "   P5 [" + maxValueLocations_X[(byte)TargetId.P5] + "," + maxValueLocations_Y[(byte)TargetId.P5] + "]"
                    + "\n\t"
                    + "P3 [" + maxValueLocations_X[(byte)TargetId.P3] + "," + maxValueLocations_Y[(byte)TargetId.P3] + "]"
                    + "  P4 [" + maxValueLocations_X[(byte)TargetId.P4] + "," + maxValueLocations_Y[(byte)TargetId.P4] + "]"
                    + "\n"
                    );
        }

        /// <summary>
        /// Rotate touch locations stored by the app 
        /// </summary>
        /// <param name="_osScreenAngle">Orientation</param>
        private void rotateBasicSetupSamples100(ScreenOrientation _osScreenAngle)
        {
            // Each pass shifts locations one step around P2 <- P5 <- P4 <- P3 <- P2; with P2=a,
            // P3=b, P4=c, P5=d, one pass gives P2=d, P3=a, P4=b, P5=c.
            ushort tempMaxValueLocations_X;
            ushort tempMaxValueLocations_Y;
            // The pass count is the orientation's integer value; four passes bring every location
            // back to its start.
            int maxRotations = (int)_osScreenAngle;

            for (int r = 0; r < maxRotations; r++)
            {
                // Save Point 2 result
                tempMaxValueLocations_X = maxValueLocations_X[(byte)TargetId.P2];
                tempMaxValueLocations_Y = maxValueLocations_Y[(byte)TargetId.P2];

                // Replace Point 2 result with Point 5 result
                maxValueLocations_X[(byte)TargetId.P2] = maxValueLocations_X[(byte)TargetId.P5];
                maxValueLocations_Y[(byte)TargetId.P2] = maxValueLocations_Y[(byte)TargetId.P5];

                // Replace Point 5 result with Point 4 result
                maxValueLocations_X[(byte)TargetId.P5] = maxValueLocations_X[(byte)TargetId.P4];
                maxValueLocations_Y[(byte)TargetId.P5] = maxValueLocations_Y[(byte)TargetId.P4];

                // Replace Point 4 result with Point 3 result
                maxValueLocations_X[(byte)TargetId.P4] = maxValueLocations_X[(byte)TargetId.P3];
                maxValueLocations_Y[(byte)TargetId.P4] = maxValueLocations_Y[(byte)TargetId.P3];

                // Replace Point 3 result with saved Point 2 result
                maxValueLocations_X[(byte)TargetId.P3] = tempMaxValueLocations_X;
                maxValueLocations_Y[(byte)TargetId.P3] = tempMaxValueLocations_Y;

                if (DebugText)
                    Console.WriteLine("  Rotation " + r + " of " + maxRotations + "\n");
            }
        }
        #endregion
    }
}
