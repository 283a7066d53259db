/*
 * Runs a guided calibration of a multi-touch controller as a state machine: startStateMachine
 * picks the first state, checkState advances one step per call and drives the form's panel and
 * labels, and sampleData, called between those steps, accumulates touch or release readings for
 * the current state. The preparation state restores factory settings, measures first-touch-mode
 * metrics and adjusts those thresholds, and detects the sensor size. The user then touches a
 * series of targets from CENTRE to RIGHT, each reduced by processPseudoTouch to a signal level and
 * an X/Y bin position. processData finally turns the stored signals into touch, palm and
 * interpolator thresholds, derives axis swap and inversion from the target positions, and writes
 * all of it to the controller. eState, stateSeconds, target, the bin arrays and the pseudoTouch
 * arrays are the state these calls share.
 */
using System;
using System.Windows.Forms;
using System.Management;

using Bratetor.SolriTro;

namespace WelleRel
{
    /// <summary>
    /// Calibration sequence for the controller types accepted by startStateMachine; the panel,
    /// labels and touchController fields it drives are inherited from BasicSetup and set by the
    /// constructor.
    /// </summary>
    public class BasicSetup_MT : BasicSetup
    {
        /// <summary>
        /// Number of X bins; sampleData divides the raw X reading by 51 to pick a bin, so the
        /// resulting index has to stay below 80.
        /// </summary>
        const int NUM_X_BINS = 80;
        /// <summary>
        /// Number of Y bins; sampleData divides the raw Y reading by 85 to pick a bin, so the
        /// resulting index has to stay below 48.
        /// </summary>
        const int NUM_Y_BINS = 48;

        /// <summary>
        /// First-touch-mode value read before preparation forces the mode to 1; it is written back
        /// once the second first-touch-mode sample has been taken.
        /// </summary>
        private ushort firstTouchModeSetting;

        /// <summary>
        /// Set only when preparation raised FTM_ON_THRESHOLD, so restoreSettings can reapply the
        /// raised value after a factory restore.
        /// </summary>
        private bool ftmOnThreshold_Modified;
        /// <summary>
        /// Set only when preparation raised FTM_OFF_THRESHOLD; like the on flag, it lets
        /// restoreSettings keep the value after a factory restore.
        /// </summary>
        private bool ftmOffThreshold_Modified;

        /// <summary>
        /// BASELINE_DIFF read while the target is shown; the on-threshold candidate is this value
        /// plus the on safety margin.
        /// </summary>
        private ushort firstTouchModeOnMetricMaxValue;
        /// <summary>
        /// Holds the controller's current on threshold, replaced by the candidate only when the
        /// candidate is larger, and reapplied by restoreSettings.
        /// </summary>
        private ushort firstTouchModeOnThreshold;
        /// <summary>
        /// Largest first-touch-mode status value seen across the two samples taken during
        /// preparation.
        /// </summary>
        private ushort firstTouchModeOffMetric;
        /// <summary>
        /// Holds the controller's current off threshold, replaced only by a larger candidate, and
        /// reapplied by restoreSettings.
        /// </summary>
        private ushort firstTouchModeOffThreshold;

        /// <summary>
        /// Only stores the form controls and the controller; nothing is read from the controller
        /// until startStateMachine and checkState run.
        /// </summary>
        public BasicSetup_MT(Panel new_panel_Form, Label new_label_Guidance, Label new_label_UserMessage, TouchController new_touchController)
        {
            panel_Form = new_panel_Form;
            label_Guidance = new_label_Guidance;
            label_UserMessage = new_label_UserMessage;
            touchController = new_touchController;
        }

        /// <summary>
        /// Accepts only the four listed controller types, starting in PREP_CONTROLLER with a Z gate
        /// of 120; any other type throws before any state is set.
        /// </summary>
        public override void startStateMachine()
        {
            TouchController.TouchControllerType type = touchController.touchControllerType;
            switch (type)
            {
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    eState = States.PREP_CONTROLLER;
                    zxy200Settings = new ZXY200Settings();
                    zxy200Settings.pseudoUpperThreshold = 120;
                    break;
                default:
                    // exception
                    throw new System.Exception();
            }
        }
        /// <summary>
        /// Starting value for every per-bin minimum and the cap on the smallest target signal used
        /// in processData.
        /// </summary>
        const int ZXY200_TOUCH_MINIMUM_VALUE = 2000;


        /// <summary>
        /// Maximum touch count read during preparation; restoreSettings writes it back after a
        /// factory restore, and processData compares it with the palm limit.
        /// </summary>
        ushort maxTouches = 1;
        /// <summary>
        /// Added to the measured baseline difference, e.g. 150 + 10 gives an on-threshold candidate
        /// of 160.
        /// </summary>
        ushort firstTouchModeOnThresholdSafetyMargin = 10;
        /// <summary>
        /// Multiplies the off metric, e.g. 100 * 1.4 gives an off-threshold candidate of 140; the
        /// ushort cast drops any fraction.
        /// </summary>
        float firstTouchModeOffThresholdSafetyMargin = 1.4f;

        /// <summary>
        /// Created by startStateMachine; sampleData and checkState read it, so it must exist before
        /// either runs.
        /// </summary>
        ZXY200Settings zxy200Settings;
        /// <summary>
        /// Holds the Z gate for touch samples; checkState lowers it by 10 after each failed touch
        /// round.
        /// </summary>
        private class ZXY200Settings
        {
            public int pseudoUpperThreshold { get; set; }
        };

        /// <summary>
        /// Set by getSensorSize at the end of preparation; it selects the palm table row, the
        /// interpolator bias and the floor in getThresholdEstimate.
        /// </summary>
        private SensorSize sensorSize;
        enum SensorSize
        {
            SS_NONE,
            SS_7, // only exists on 150
            SS_10, // only exists on 150
            SS_12, // exists on both 150 and 200
            SS_15, // only exists on 150
            SS_19, // only exists on 150
            SS_22, // exists on both 150 and 200
            SS_32, // exists on both 150 and 200
            SS_46,
            SS_55,
            SS_65,
            SS_72,
            SS_84
        };

        /// <summary>
        /// Counts failed five-call touch rounds for the current target; reaching 10 ends in
        /// FAILED_NO_TOUCH.
        /// </summary>
        int retryCount;
        /// <summary>
        /// Counts accepted samples in the current state: Z readings above the gate in GET_TOUCH,
        /// low-Z readings in RELEASE_TOUCH.
        /// </summary>
        int touchSamplesValid;

        /// <summary>
        /// Per-bin accumulators: sum of Z, smallest Z and sample count for each X bin; Y bins below
        /// follow the same layout.
        /// </summary>
        private int[] touchSumX = new int[NUM_X_BINS];
        private int[] touchMinX = new int[NUM_X_BINS];
        private int[] touchSamplesX = new int[NUM_X_BINS];
        private int[] touchSumY = new int[NUM_Y_BINS];
        private int[] touchMinY = new int[NUM_Y_BINS];
        private int[] touchSamplesY = new int[NUM_Y_BINS];

        /// <summary>
        /// Indexed by target number; processPseudoTouch fills one entry per target and processData
        /// reads entries 1 to 5.
        /// </summary>
        private int[] pseudoTouchSignal = new int[6];
        private int[] pseudoTouchX = new int[6];
        private int[] pseudoTouchY = new int[6];

        /// <summary>
        /// Results computed by processData and written to the controller in its final step.
        /// </summary>
        private ushort finalTouchUpperThreshold;
        private ushort finalPalmThreshold;
        private ushort finalInterpolatorBias;

        /// <summary>
        /// Orientation flags, each 0 or 1, chosen by the axis decision in processData.
        /// </summary>
        private ushort finalSwapAxes;
        private ushort finalInvertX;
        private ushort finalInvertY;

        /// <summary>
        /// Clears all sample counts and sums and resets every minimum to the touch minimum, so the
        /// next state starts counting from zero.
        /// </summary>
        protected override void wipeTouchSamples()
        {
            touchSamplesValid = 0;
            for (int loop = 0; loop < NUM_X_BINS; loop++)
            {
                touchSumX[loop] = touchSamplesX[loop] = 0;
                touchMinX[loop] = ZXY200_TOUCH_MINIMUM_VALUE;
            }
            for (int loop = 0; loop < NUM_Y_BINS; loop++)
            {
                touchSumY[loop] = touchSamplesY[loop] = 0;
                touchMinY[loop] = ZXY200_TOUCH_MINIMUM_VALUE;
            }
        }

        /// <summary>
        /// Does work only in GET_TOUCH and RELEASE_TOUCH; other states leave every counter
        /// untouched.
        /// </summary>
        public override void sampleData()
        {
            switch (eState)
            {
                case States.GET_TOUCH:
                    {
                        // Initialised to zero so the debug line prints zeros for X and Y when the
                        // sample is rejected.
                        ushort z = 0, x = 0, y = 0;

                        // TOUCH_MAX_Z is the sample's strength; only readings above the current
                        // gate become samples.
                        z = touchController.GetStatusValue(Bratetor.SolriTro.TouchController.TSC_STATUS.TOUCH_MAX_Z).Value;

                        // The gate starts at 120 and drops by 10 per failed round, so weak touches
                        // are accepted after enough retries.
                        if (z > zxy200Settings.pseudoUpperThreshold)
                        {
                            x = touchController.GetStatusValue(Bratetor.SolriTro.TouchController.TSC_STATUS.TOUCH_X).Value;
                            y = touchController.GetStatusValue(Bratetor.SolriTro.TouchController.TSC_STATUS.TOUCH_Y).Value;

                            touchSamplesValid++;

                            // Raw coordinates become bin indices by integer division, e.g. X 1020
                            // becomes bin 20 and Y 850 becomes bin 10.
                            x = (ushort)(x / 51);
                            y = (ushort)(y / 85);

                            // Sums weight each bin by Z, so processPseudoTouch later favours the
                            // bin with the most and strongest samples.
                            touchSumX[x] += z;
                            touchSamplesX[x]++;

                            // Keeps the smallest Z per bin; the bins start at the touch minimum,
                            // so only smaller readings replace it.
                            if (touchMinX[x] > z)
                            {
                                touchMinX[x] = z;
                            }

                            touchSumY[y] += z;
                            touchSamplesY[y]++;

                            if (touchMinY[y] > z)
                            {
                                touchMinY[y] = z;
                            }
                        }

                        if (DebugText) Console.WriteLine("=== SAMPLE >>> x:{0} y:{1} min:{2} - numValid={3}\n", x, y, z, touchSamplesValid);
                        break;
                    }
                // Counts readings whose TOUCH_Z is below 50 as signs the finger has lifted;
                // checkState needs five of them.
                case States.RELEASE_TOUCH:
                    {
                        const ushort TOUCH_Z_MAX_FOR_GOOD_RELEASE = 50;
                        if (touchController.GetStatusValue(TouchController.TSC_STATUS.TOUCH_Z).Value < TOUCH_Z_MAX_FOR_GOOD_RELEASE)
                        {
                            touchSamplesValid++;
                        }
                        if (DebugText) Console.WriteLine("=== SAMPLE releases - numValid={0}\n", touchSamplesValid);
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs one step per call: refreshes the user-message label, handles the current state, and
        /// returns the state as an int; each active state uses stateSeconds == 0 for its one-time
        /// setup and advances stateSeconds itself.
        /// </summary>
        public override int checkState()
        {
            // Millisecond clock used only for the debug trace, which prints it modulo 100000.
            long x = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;

            if(DebugText) Console.WriteLine("=== CHECKSTATE : "+ (x % 100000) +" @@ " + eState.ToString());

            // During touch and release the user-message label is shown; it holds the gate and step
            // count only with DebugText on, otherwise it is empty.
            if ((eState == States.GET_TOUCH) || (eState == States.RELEASE_TOUCH))
            {
                String tempString = "";

                if (DebugText) 
                {
                    tempString = "Testing threshold: " + zxy200Settings.pseudoUpperThreshold;
                    tempString += ", stateSeconds:" + stateSeconds.ToString("D2");
                }

                label_UserMessage.Text = tempString;
                label_UserMessage.Visible = true;
            }
            else
            {
                label_UserMessage.Text = "";
                label_UserMessage.Visible = false;
            }

            switch (eState)
            {
                // Preparation steps through a timeline keyed on stateSeconds: setup at 0,
                // untouched sample at fmStart, second sample at fmStart + 2, and exit once
                // stateSeconds reaches fmStart + 4.
                case States.PREP_CONTROLLER:
                    {
                        // One-time setup: resets retries, selects the centre target, reads the
                        // touch count, restores factory settings and forces a known first-touch
                        // mode and orientation.
                        if (stateSeconds == 0)
                        {
                            retryCount = 0;
                            target = TargetId.CENTRE;
                            label_Guidance.Visible = false;
                            label_UserMessage.Visible = false;

                            // Clears whatever was drawn on the panel before the warning text is
                            // shown.
                            using (System.Drawing.Graphics g = panel_Form.CreateGraphics()) g.Clear(System.Drawing.Color.White);

                            String str = "";

                            str = "Setting factory defaults\nand equalizing sensor\n\nDO NOT TOUCH THE SENSOR\n";

                            // Read before restoreSettings so that restoreSettings can write the
                            // same count back after the factory reset.
                            maxTouches = touchController.GetConfigParam(TouchController.TSC_SETTINGS.MAXIMUM_NO_OF_TOUCHES).Value;
                            int doRestore = 1;

                            label_Guidance.Text = str;
                            label_Guidance.ForeColor = System.Drawing.Color.Red;

                            label_Guidance.Visible = true;

                            // doRestore is 1 here, so factory settings are always restored at the
                            // start of preparation.
                            if (doRestore != 0)
                                restoreSettings();

                            // Saved after the restore and before forcing mode 1, so the value
                            // written back later is the post-restore one.
                            firstTouchModeSetting = touchController.GetConfigParam(TouchController.TSC_SETTINGS.FIRST_TOUCH_MODE).Value;

                            // Mode 1 and neutral orientation are set between DisableFlashWrite and
                            // EnableFlashWrite; the same pairing brackets the other temporary
                            // changes in this state.
                            touchController.DisableFlashWrite();
                            touchController.SetConfigParam(TouchController.TSC_SETTINGS.FIRST_TOUCH_MODE, 1);
                            touchController.SetConfigParam(TouchController.TSC_SETTINGS.INVERT_X, 0);
                            touchController.SetConfigParam(TouchController.TSC_SETTINGS.INVERT_Y, 0);
                            touchController.SetConfigParam(TouchController.TSC_SETTINGS.SWAP_X_AND_Y, 0);
                            touchController.EnableFlashWrite();
                        }


                        // Step at which the first sample is taken: 2 by default, 12 for ZXY300, 5
                        // for ZXY500. With 12, samples happen at 12 and 14 and the state ends on
                        // the call where stateSeconds was 15.
                        int fmStart = 2;

                        // how long until we sample this value
                        switch (touchController.touchControllerType)
                        {
                            case TouchController.TouchControllerType.ZXY300:
                                fmStart += 10;
                                break;
                            case TouchController.TouchControllerType.ZXY500:
                                fmStart += 3;
                                break;
                            default:
                                break;
                        }

                        if (stateSeconds == fmStart) // sample the FM metric now ... so we catch a few seconds with nothing touched and get a valid off-threshold metric and turn the target to BLACK
                        {
                            // First sample with nothing touching; the current on and off
                            // thresholds are read too, so later candidates are compared with the
                            // controller's actual values.
                            firstTouchModeOffMetric = touchController.GetStatusValue(Bratetor.SolriTro.TouchController.TSC_STATUS.FIRST_TOUCH_MODE).Value;
                            firstTouchModeOnThreshold = touchController.GetConfigParam(TouchController.TSC_SETTINGS.FTM_ON_THRESHOLD).Value;
                            firstTouchModeOffThreshold = touchController.GetConfigParam(TouchController.TSC_SETTINGS.FTM_OFF_THRESHOLD).Value;

                            // A black panel marks the end of the untouched period.
                            panel_Form.BackColor = System.Drawing.Color.Black;

                            // Discards any samples collected during the untouched period.
                            wipeTouchSamples();

                            touchController.DisableFlashWrite();
                            // Upper threshold is set to 999 during preparation and written back at
                            // the end of the second sample.
                            touchController.SetConfigParam(TouchController.TSC_SETTINGS.TOUCH_UPPER_THRESHOLD, 999);
                            touchController.EnableFlashWrite();
                        }
                        if (stateSeconds == (fmStart + 2)) //  sample the FM metric now ... so we catch a few seconds with something touch... and then turn the target to WHITE
                        {
                            ushort newFirstTouchModeMetric;

                            // The second sample replaces the off metric only when it is larger, so
                            // the off threshold is based on the higher of the two readings.
                            newFirstTouchModeMetric = touchController.GetStatusValue(Bratetor.SolriTro.TouchController.TSC_STATUS.FIRST_TOUCH_MODE).Value;

                            if(newFirstTouchModeMetric > firstTouchModeOffMetric)
                                firstTouchModeOffMetric = newFirstTouchModeMetric;

                            // BASELINE_DIFF is taken as the highest on metric; the on threshold
                            // must exceed it by the safety margin.
                            firstTouchModeOnMetricMaxValue = touchController.GetStatusValue(TouchController.TSC_STATUS.BASELINE_DIFF).Value;

                            touchController.DisableFlashWrite();
                            // Puts back the first-touch mode saved at setup, now that both metric
                            // samples are taken.
                            touchController.SetConfigParam(TouchController.TSC_SETTINGS.FIRST_TOUCH_MODE, firstTouchModeSetting);
                            touchController.EnableFlashWrite();


                            ushort firstTouchModOnThresh_potential;

                            // The on threshold only ever rises: with a current value of 170 and a
                            // candidate of 160, nothing is written and the flag stays clear.
                            firstTouchModOnThresh_potential = (ushort)(firstTouchModeOnMetricMaxValue + firstTouchModeOnThresholdSafetyMargin);
                            if (firstTouchModOnThresh_potential > firstTouchModeOnThreshold)
                            {
                                touchController.SetConfigParam(TouchController.TSC_SETTINGS.FTM_ON_THRESHOLD, firstTouchModOnThresh_potential);
                                firstTouchModeOnThreshold = firstTouchModOnThresh_potential;
                                ftmOnThreshold_Modified = true;
                            }


                            // The off threshold is adjusted only on controllers without
                            // FirstTouchModeOnPersist support; otherwise it is left as restored.
                            if (!touchController.FirstTouchModeOnPersist_isSupported)
                            {
                                // E.g. an off metric of 73 gives 73 * 1.4 = 102.2, cast to 102,
                                // written only if above the current off threshold.
                                ushort firstTouchModOffThresh_potential = (ushort)(firstTouchModeOffMetric * firstTouchModeOffThresholdSafetyMargin);
                                if (firstTouchModOffThresh_potential > firstTouchModeOffThreshold)
                                {
                                    touchController.SetConfigParam(TouchController.TSC_SETTINGS.FTM_OFF_THRESHOLD, firstTouchModOffThresh_potential);
                                    firstTouchModeOffThreshold = firstTouchModOffThresh_potential;
                                    ftmOffThreshold_Modified = true;
                                }
                            }

                            // Clears samples again so GET_TOUCH begins with empty bins.
                            wipeTouchSamples();

                            touchController.DisableFlashWrite();
                            touchController.SetConfigParam(TouchController.TSC_SETTINGS.TOUCH_UPPER_THRESHOLD, 999);

                            switch (touchController.touchControllerType)
                            {
                                case TouchController.TouchControllerType.ZXY500:
                                    // ZXY500 uses fast equalize trigger 50 while the targets are
                                    // touched; processData sets it to 200 before the final write.
                                    touchController.SetConfigParam(TouchController.TSC_SETTINGS._FAST_EQUALIZE_TRIGGER, 50);
                                    break;
                                default:
                                    break;
                            }

                            touchController.EnableFlashWrite();

                            // A white panel marks that the sensor is ready for the touch targets.
                            panel_Form.BackColor = System.Drawing.Color.White;
                        }
                        stateSeconds++;

                        // After the increment, stateSeconds at fmStart + 4 ends preparation, e.g.
                        // 6 in the default timing, which is the call where it was 5.
                        if (stateSeconds >= (fmStart + 4))
                        {
                            // Sensor size must be known before processData, which uses it for
                            // threshold floors and palm tables.
                            getSensorSize();

                            // The returned values are discarded; only the reads themselves matter
                            // here, as the debug message that follows records.
                            touchController.GetStatusValue(TouchController.TSC_STATUS.TOUCH_MIN_Z);
                            touchController.GetStatusValue(TouchController.TSC_STATUS.TOUCH_MAX_Z);

                            if (DebugText) 
                                Console.WriteLine("=== CLEARED PREVIOUS MIN MAX ===");

                            eState = States.GET_TOUCH;
                            stateSeconds = 0;
                        }
                        break;
                    }
                // Each target needs 10 accepted samples within five calls; otherwise the round is
                // retried with a lower Z gate.
                case States.GET_TOUCH:
                    {
                        // One-time setup for the current target: wipes bins, plays the finger-down
                        // tone, clears the panel, writes the instructions and draws the target.
                        if (stateSeconds == 0)
                        {
                            wipeTouchSamples();

                            PlayTones(TonePattern.FingerDown);
                            label_Guidance.Visible = false;

                            using (System.Drawing.Graphics g = panel_Form.CreateGraphics()) g.Clear(System.Drawing.Color.White);

                            // The centre target asks for a plain press; the other targets ask the
                            // user to slide a finger along the arrow to the number.
                            if (target == TargetId.CENTRE)
                            {
                                label_Guidance.Text = "Place your finger on target " + getTargetNum(target) + "\n and do not remove it\n\n";
                            }
                            else
                            {
                                label_Guidance.Text = "Move a finger along the arrow to \ntarget " + getTargetNum(target) + " and hold it on the number\n\n";
                            }

                            label_Guidance.Text += "Only one finger should be in\ncontact with the sensor\n";

                            label_Guidance.ForeColor = System.Drawing.Color.Blue;

                            label_Guidance.Visible = true;

                            drawTarget(target);
                        }

                        stateSeconds++;

                        // With 10 or more samples the touch is reduced to a signal and position
                        // stored under the target's index, and the release step follows.
                        if (touchSamplesValid >= 10)
                        {
                            processPseudoTouch((int)target);
                            eState = States.RELEASE_TOUCH;
                            stateSeconds = 0;
                        }
                        else
                        {
                            // Five calls without 10 samples end this round: bins are wiped, the
                            // retry count rises and the round restarts at stateSeconds 0.
                            if (stateSeconds >= 5) // we failed to get enough data
                            {
                                if (touchSamplesValid < 20) // very few samples ... probably noise
                                {
                                    // Lowers the Z gate by 10 without going below 0, e.g. 120,
                                    // 110, 100 over successive failed rounds.
                                    if (zxy200Settings.pseudoUpperThreshold > 10)
                                        zxy200Settings.pseudoUpperThreshold -= 10;
                                    else
                                        zxy200Settings.pseudoUpperThreshold = 0;

                                    if (DebugText) Console.WriteLine("=== !! Dropping PUT:{0} !! TSV:{1}\n", zxy200Settings.pseudoUpperThreshold, touchSamplesValid);

                                }
                                wipeTouchSamples();

                                retryCount++;
                                // After 10 failed rounds the state becomes FAILED_NO_TOUCH;
                                // stateSeconds is reset below, so the failure state runs its
                                // one-time branch.
                                if (retryCount >= 10)
                                {
                                    eState = States.FAILED_NO_TOUCH;
                                }

                                stateSeconds = 0;
                            }
                        }
                        break;
                    }
                // Waits for at least five low-Z readings before moving on; the check begins on the
                // second call.
                case States.RELEASE_TOUCH:
                    {
                        // One-time setup: finger-up tone, cleared panel and a red prompt to lift
                        // the finger.
                        if (stateSeconds == 0)
                        {
                            PlayTones(TonePattern.FingerUp);
                            label_Guidance.Visible = false;

                            using (System.Drawing.Graphics g = panel_Form.CreateGraphics()) g.Clear(System.Drawing.Color.White);

                            label_Guidance.Text = "REMOVE FINGER FROM SENSOR";
                            label_Guidance.ForeColor = System.Drawing.Color.Red;

                            label_Guidance.Visible = true;

                            // Release counting starts from zero; samples left from GET_TOUCH would
                            // otherwise count as releases.
                            wipeTouchSamples();

                        }
                        stateSeconds++;

                        if (stateSeconds >= 2) // not immediately
                        {
                            // Five readings below the release Z limit confirm the finger has
                            // lifted.
                            if (touchSamplesValid >= 5)
                            {
                                // Steps to the next target; the enum order decides the sequence,
                                // and passing RIGHT means every target has been touched.
                                target++;

                                if (target <= TargetId.RIGHT)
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
                            else // invalid touch release
                            {
                                // Without a confirmed release by the tenth call the run ends with
                                // FAILED_NO_RELEASE.
                                if (stateSeconds >= 10)
                                {
                                    eState = States.FAILED_NO_RELEASE;
                                    stateSeconds = 0;
                                }
                            }
                        }
                        break;
                    }
                // Computes and writes the results within a single call, showing an updating
                // message before and a completion message after.
                case States.UPDATING_CONTROLLER:
                    {
                        if (stateSeconds == 0)
                        {
                            label_Guidance.Visible = false;

                            using (System.Drawing.Graphics g = panel_Form.CreateGraphics()) g.Clear(System.Drawing.Color.White);

                            label_Guidance.ForeColor = System.Drawing.Color.Blue;
                            label_Guidance.Text = "Basic Setup Complete\n\nUpdating controller ...";
                            label_Guidance.Visible = true;


                            // processData performs the final controller write, so it must run
                            // before the state becomes COMPLETE.
                            processData();

                            label_Guidance.Visible = false;

                            label_Guidance.ForeColor = System.Drawing.Color.Blue;
                            label_Guidance.Text = "Basic Setup Complete\n\nController has been updated";
                            label_Guidance.Visible = true;

                            // COMPLETE is set before stopStateMachine so that restoreSettings is
                            // skipped and the values just written stay in place.
                            eState = States.COMPLETE;
                            stopStateMachine();
                        }
                        break;
                    }
                // Passive states: nothing happens on these calls, and the state is returned
                // unchanged.
                case States.BEFORE_CHANGING_GLASS_THICKNESS:
                case States.CHANGING_GLASS_THICKNESS:
                case States.COMPLETE:
                    break;

                // Failure states clear the panel on every call; on the first call they show the
                // matching error text and stop the machine.
                case States.FAILED_NO_TOUCH:
                case States.FAILED_NO_RELEASE:
                case States.FAILED_NOISE:
                case States.FAILED_UNKNOWN_ERROR:
                    {
                        using (System.Drawing.Graphics g = panel_Form.CreateGraphics()) g.Clear(System.Drawing.Color.White);

                        if (stateSeconds == 0)
                        {
                            PlayTones(TonePattern.FailRestart);
                            label_Guidance.Visible = false;
                            label_UserMessage.Visible = false;

                            label_Guidance.ForeColor = System.Drawing.Color.Red;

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
                                    break;
                                case States.FAILED_UNKNOWN_ERROR:
                                    label_Guidance.Text = "ERROR: Unknown error";
                                    break;
                            }

                            label_Guidance.Visible = true;

                            // stopStateMachine runs while eState is still a failure state, so it
                            // restores factory settings before the state becomes COMPLETE.
                            stopStateMachine();
                            eState = States.COMPLETE;
                        }
                        break;
                    }
            }

            // Callers receive the state as its enum number.
            return (int)eState;
        }

        /// <summary>
        /// Returns the result of the factory restore; only a successful restore is followed by
        /// writing back the touch count and any FTM thresholds raised during preparation.
        /// </summary>
        public override bool restoreSettings()
        {
            bool didRestore = touchController.RestoreFactorySettings();
            if (didRestore)
            {
                touchController.SetConfigParam(TouchController.TSC_SETTINGS.MAXIMUM_NO_OF_TOUCHES, maxTouches);

                if (ftmOnThreshold_Modified)
                {
                    touchController.SetConfigParam(TouchController.TSC_SETTINGS.FTM_ON_THRESHOLD, firstTouchModeOnThreshold);
                }
                if (ftmOffThreshold_Modified)
                {
                    touchController.SetConfigParam(TouchController.TSC_SETTINGS.FTM_OFF_THRESHOLD, firstTouchModeOffThreshold);
                }
            }

            return didRestore;
        }

        /// <summary>
        /// Restores settings unless the run already reached COMPLETE, where the controller holds
        /// the calibrated values.
        /// </summary>
        public override void stopStateMachine()
        {
            if (eState != States.COMPLETE)
            {
                restoreSettings();
            }
        }

        /// <summary>
        /// Turns the target signals into final thresholds, rotates the target positions to the
        /// screen orientation, selects axis flags, then restores factory settings and writes every
        /// result in one flash commit.
        /// </summary>
        protected override void processData()
        {
            // UT
            int UT_pseudoTouchMinimum = ZXY200_TOUCH_MINIMUM_VALUE;

            // Finds the weakest target signal among entries 1 to 5, starting from the touch
            // minimum, e.g. signals 900, 1100, 850, 1000 and 950 give 850.
            for (int loop = 1; loop < 6; loop++)
            {
                if (pseudoTouchSignal[loop] < UT_pseudoTouchMinimum)
                {
                    UT_pseudoTouchMinimum = pseudoTouchSignal[loop];
                }
            }
            if (UT_pseudoTouchMinimum > ZXY200_TOUCH_MINIMUM_VALUE)
                UT_pseudoTouchMinimum = ZXY200_TOUCH_MINIMUM_VALUE;

            // E.g. a minimum of 850 gives 527, capped to 300; a minimum of 400 gives 248.
            finalTouchUpperThreshold = getThresholdEstimate((ushort)UT_pseudoTouchMinimum);
            if (DebugText) Console.WriteLine("====== Selected UT: " + finalTouchUpperThreshold + " based on Min: " + UT_pseudoTouchMinimum);

            // The palm estimate depends on the selected upper threshold, so it must follow it.
            finalPalmThreshold = getPalmThresholdEstimate(finalTouchUpperThreshold);

            // puts limit on palm rej thresh to accommodate for calibration display taps ...
            int m_palmThreshLimit = 10;
            // The palm limit is 10, or for ZXY500 20 with 128 wires and 40 with 256 wires in
            // total.
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY500:
                    int totalWires = touchController.NumberOfWiresX + touchController.NumberOfWiresY;
                    switch (totalWires)
                    {
                        case 128:
                            m_palmThreshLimit = 20;
                            break;

                        case 256:
                            m_palmThreshLimit = 40;
                            break;

                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }
            // More supported touches than the limit turns palm rejection off, e.g. 20 touches with
            // limit 10 gives 0, while 20 with limit 20 keeps the estimate.
            if (maxTouches > m_palmThreshLimit)
                finalPalmThreshold = 0;

            if (DebugText) Console.WriteLine("====== Selected PalmT: " + finalPalmThreshold);

            // Also based on the upper threshold; only ZXY150 gets a computed bias, other types
            // keep the controller's current value.
            finalInterpolatorBias = getInterpolatorBiasEstimate(finalTouchUpperThreshold);
            if (DebugText) Console.WriteLine("====== Selected InterpolatorBias: " + finalInterpolatorBias);

            // Sets osScreenAngle, which decides how many times the target positions are rotated
            // below.
            initScreenOrientation();

            // Debug dumps before and after rotation show targets 2 to 5 in their grid positions.
            dumpMaxValLocationsMT("Initial");
            rotateBasicSetupSamplesMT((ScreenOrientation)(osScreenAngle));
            dumpMaxValLocationsMT("Post Rotation");
            
            // determine the axes switch


            if (pseudoTouchX[2] < pseudoTouchX[1])
            {
                // Style A, E/F
                if (pseudoTouchY[2] < pseudoTouchY[1])
                {
                    // A, F
                    if (pseudoTouchY[3] > pseudoTouchY[1])
                    {
                        // Reached when target 2 has smaller X and Y than target 1 and target 3 has
                        // larger Y: no swap and no inversion.
                        if (DebugText) Console.WriteLine("=== Select Axes Style A\n");

                        finalSwapAxes = 0;
                        finalInvertX = 0;
                        finalInvertY = 0;
                    }
                    else
                    {
                        // Target 2 smaller in X and Y than target 1, target 3 not larger in Y:
                        // swap the axes only.
                        if (DebugText) Console.WriteLine("=== Select Axes Style B\n");

                        finalSwapAxes = 1;
                        finalInvertX = 0;
                        finalInvertY = 0;
                    }

                }              
                else // D, F
                {
                    if (pseudoTouchY[3] < pseudoTouchY[1])
                    {
                        // Target 2 smaller in X but not in Y, target 3 smaller in Y than target 1:
                        // invert Y only.
                        if (DebugText) Console.WriteLine("=== Select Axes Style C\n");

                        finalSwapAxes = 0;
                        finalInvertX = 0;
                        finalInvertY = 1;
                    }
                    else
                    {
                        // Target 2 smaller in X but not in Y, target 3 not smaller in Y: swap the
                        // axes and invert X.
                        if (DebugText) Console.WriteLine("=== Select Axes Style D\n");
                        
                        finalSwapAxes = 1;
                        finalInvertX = 1;
                        finalInvertY = 0;
                    }
                }
            }
            else
            {
                // Style B, G/H
                if (pseudoTouchY[2] < pseudoTouchY[1])
                {
                    // E, G
                    if (pseudoTouchY[3] > pseudoTouchY[1])
                    {
                        // Target 2 not smaller in X, smaller in Y, target 3 larger in Y than
                        // target 1: invert X only.
                        if (DebugText) Console.WriteLine("=== Select Axes Style E\n");

                        finalSwapAxes = 0;
                        finalInvertX = 1;
                        finalInvertY = 0;
                    }
                    else
                    {
                        // Target 2 not smaller in X, smaller in Y, target 3 not larger in Y: swap
                        // the axes and invert Y.
                        if (DebugText) Console.WriteLine("=== Select Axes Style F\n");

                        finalSwapAxes = 1;
                        finalInvertX = 0;
                        finalInvertY = 1;
                    }
                }
                else
                {
                    if (pseudoTouchY[3] > pseudoTouchY[1])
                    {
                        // Target 2 smaller in neither axis, target 3 larger in Y than target 1:
                        // swap and invert both axes.
                        if (DebugText) Console.WriteLine("=== Select Axes Style G\n");

                        finalSwapAxes = 1;
                        finalInvertX = 1;
                        finalInvertY = 1;
                    }
                    else
                    {
                        // Target 2 smaller in neither axis, target 3 not larger in Y: invert both
                        // axes without swapping.
                        if (DebugText) Console.WriteLine("=== Select Axes Style H\n");

                        finalSwapAxes = 0;
                        finalInvertX = 1;
                        finalInvertY = 1;
                    }
                }
            }

            // Flash writes are disabled for the factory restore and all final settings;
            // ForceFlashWrite commits them at the end.
            touchController.DisableFlashWrite();

            restoreSettings(); // important to avoid overwriting the fail-safe first touch mode

            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY500:
                    // Returns ZXY500 fast equalize trigger to 200 after the value of 50 used while
                    // targets were touched.
                    touchController.SetConfigParam(TouchController.TSC_SETTINGS._FAST_EQUALIZE_TRIGGER, 200);
                    break;
                default:
                    break;
            }


            touchController.SetConfigParam(TouchController.TSC_SETTINGS.TOUCH_UPPER_THRESHOLD, finalTouchUpperThreshold);
            // The lower touch threshold is set to 0 only for ZXY150 sensors detected as 15, 19 or
            // 22 size.
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY150)
            {
                if (this.sensorSize == SensorSize.SS_15 ||
                    this.sensorSize == SensorSize.SS_19 ||
                    this.sensorSize == SensorSize.SS_22)
                {
                    touchController.SetConfigParam(TouchController.TSC_SETTINGS.TOUCH_LOWER_THRESHOLD, 0);
                }
            }
            touchController.SetConfigParam(TouchController.TSC_SETTINGS.PALM_THRESHOLD, finalPalmThreshold);
            touchController.SetConfigParam(TouchController.TSC_SETTINGS.INTERPOLATOR_BIAS, finalInterpolatorBias);
            touchController.SetConfigParam(TouchController.TSC_SETTINGS.SWAP_X_AND_Y, finalSwapAxes);
            touchController.SetConfigParam(TouchController.TSC_SETTINGS.INVERT_X, finalInvertX);
            touchController.SetConfigParam(TouchController.TSC_SETTINGS.INVERT_Y, finalInvertY);

            // Commits every setting written since DisableFlashWrite in one flash write.
            touchController.ForceFlashWrite();
        }

        /// <summary>
        /// Picks the X bin and the Y bin with the largest Z sum and stores their average Z,
        /// averaged over both axes, with the two bin indices under the target's index; bins with no
        /// samples are skipped.
        /// </summary>
        void processPseudoTouch(int targetIndex)
        {
            int localMaxXIndex = 0;
            int localMaxXSum = 0;
            int localMaxYIndex = 0;
            int localMaxYSum = 0;

            for (int x = 0; x < NUM_X_BINS; x++)
            {
                if (touchSamplesX[x] > 0)
                {
                    int val = touchSumX[x];

                    if (localMaxXSum < val)
                    {
                        localMaxXSum = val;
                        localMaxXIndex = x;
                    }
                }
            }

            for (int y = 0; y < NUM_Y_BINS; y++)
            {
                if (touchSamplesY[y] > 0)
                {
                    int val = touchSumY[y];
                    if (localMaxYSum < val)
                    {
                        localMaxYSum = val;
                        localMaxYIndex = y;
                    }
                }
            }

            // Without usable bins nothing is stored, so the target keeps its earlier values, zero
            // if never set.
            if ((touchSamplesX[localMaxXIndex] > 0) && ((localMaxYSum / touchSamplesY[localMaxYIndex]) > 0))
            {
                // E.g. an X bin with sum 12000 over 12 samples averages 1000, a Y bin with 9900
                // over 11 averages 900, giving a signal of 950.
                pseudoTouchSignal[targetIndex] = ((localMaxXSum / touchSamplesX[localMaxXIndex]) + (localMaxYSum / touchSamplesY[localMaxYIndex])) / 2;
                pseudoTouchX[targetIndex] = localMaxXIndex;
                pseudoTouchY[targetIndex] = localMaxYIndex;
            }
            else
            {
                if (DebugText) Console.WriteLine(" === >>> ERROR - assume that there was no touch ! \n");
            }

            if (DebugText) Console.WriteLine("====== Accumulate >>> T{0} Sig{1} X{2} Y{3} Target:{4}\n", targetIndex, pseudoTouchSignal[targetIndex], localMaxXIndex, localMaxYIndex, targetIndex);
        }

        /// <summary>
        /// Prints targets 2 to 5 in a two-by-two layout and returns at once when DebugText is off.
        /// </summary>
        private void dumpMaxValLocationsMT(String header)
        {
            if (DebugText == false)
                return;

            Console.WriteLine(header + "\n\tP2 [" + pseudoTouchX[2] + "," + pseudoTouchY[2] + "]   P5 [" + pseudoTouchX[5] + "," + pseudoTouchY[5] + "]\n" +
                                       "\tP3 [" + pseudoTouchX[3] + "," + pseudoTouchY[3] + "]  P4 [" + pseudoTouchX[4] + "," + pseudoTouchY[4] + "]\n");
        }


        /// <summary>
        /// Moves positions cyclically one place per step, with 5 going to 2, 4 to 5, 3 to 4 and 2
        /// to 3; the enum's numeric value is the step count, and four steps give back the starting
        /// layout. Target 1 is not moved.
        /// </summary>
        private void rotateBasicSetupSamplesMT(ScreenOrientation osScreenAngle)
        {
            int numRotations = (int)(osScreenAngle);

            for (int n = 0; n < numRotations; n++)
            {
                int temp_x = pseudoTouchX[2];
                int temp_y = pseudoTouchY[2];

                pseudoTouchX[2] = pseudoTouchX[5];
                pseudoTouchY[2] = pseudoTouchY[5];

                pseudoTouchX[5] = pseudoTouchX[4];
                pseudoTouchY[5] = pseudoTouchY[4];

                pseudoTouchX[4] = pseudoTouchX[3];
                pseudoTouchY[4] = pseudoTouchY[3];

                pseudoTouchX[3] = temp_x;
                pseudoTouchY[3] = temp_y;

                if (DebugText) Console.WriteLine("  Rotation " + n + " of " + numRotations + "\n");
            }
        }

        /// <summary>
        /// Dispatches to the size routine for the controller type; unlisted types throw.
        /// </summary>
        private void getSensorSize()
        {
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY150:
                    getSensorSize_ZXY150();
                    break;
                case TouchController.TouchControllerType.ZXY200:
                    getSensorSize_ZXY200();
                    break;
                case TouchController.TouchControllerType.ZXY300:
                    getSensorSize_ZXY300();
                    break;
                case TouchController.TouchControllerType.ZXY500:
                    getSensorSize_ZXY500();
                    break;
                default:
                    // exception
                    throw new System.Exception();
            }
        }

        /// <summary>
        /// ZXY150 size comes from the wire spans: fewer than 24 sense wires means SS_7, otherwise
        /// 32 drive wires means SS_12, 39 means SS_22 and anything else SS_19; a zero resonance
        /// minimum overrides to SS_19.
        /// </summary>
        private void getSensorSize_ZXY150()
        {
            sensorSize = SensorSize.SS_19; // as the least sensitive algo

            ushort x1 = touchController.GetStatusValue(TouchController.TSC_STATUS.DRV_ORIGIN).Value;
            ushort x2 = touchController.GetStatusValue(TouchController.TSC_STATUS.DRV_SIZE).Value;
            ushort y1 = touchController.GetStatusValue(TouchController.TSC_STATUS.SEN_ORIGIN).Value;
            ushort y2 = touchController.GetStatusValue(TouchController.TSC_STATUS.SEN_SIZE).Value;

            // Spans include both end wires, e.g. origin 0 and size 31 give 32.
            ushort x_diff = (ushort)(1 + x2 - x1);

            ushort y_diff = (ushort)(1 + y2 - y1);

            if (y_diff < 24)
            {
                sensorSize = SensorSize.SS_7;
            }
            else
            {
                switch (x_diff)
                {
                    case 32:
                        sensorSize = SensorSize.SS_12;
                        break;
                    case 30:
                        sensorSize = SensorSize.SS_19;
                        break;
                    case 39:
                        sensorSize = SensorSize.SS_22;
                        break;
                    default:
                        sensorSize = SensorSize.SS_19;
                        break;
                }
            }

            //Now that we know the resonation freq ... possible to find a better estimate

            ushort resMinima = touchController.GetStatusValue(TouchController.TSC_STATUS.SENSE_RES_MINIMA).Value;

            if (resMinima == 0)
                sensorSize = SensorSize.SS_19;

            return;
        }

        /// <summary>
        /// Maps the resonance minimum to a size, e.g. 1500 gives SS_32; a value equal to a boundary
        /// such as 1270 falls into the next size up.
        /// </summary>
        private void getSensorSize_ZXY200()
        {
            sensorSize = SensorSize.SS_22; // as the least sensitive algo ?? Only very small sensors exist here ! 

            ushort resonanceFrequency = touchController.GetStatusValue(TouchController.TSC_STATUS.SENSE_RES_MIN).Value;

            if (resonanceFrequency < 1270)
            {
                sensorSize = SensorSize.SS_22;
            }
            else if (resonanceFrequency < 1590)
            {
                sensorSize = SensorSize.SS_32;
            }
            else if (resonanceFrequency < 1740)
            {
                sensorSize = SensorSize.SS_46;
            }
            else
            {
                sensorSize = SensorSize.SS_55;
            }
        }

        /// <summary>
        /// Same mapping for ZXY300 with its own boundaries, e.g. 1080 gives SS_72 and 1200 gives
        /// SS_84.
        /// </summary>
        private void getSensorSize_ZXY300()
        {
            sensorSize = SensorSize.SS_55; // as the least sensitive algo 

            ushort resonanceFrequency = touchController.GetStatusValue(TouchController.TSC_STATUS.SENSE_RES_MIN).Value;

            if (resonanceFrequency < 1010)
            {
                sensorSize = SensorSize.SS_55;
            }
            else if (resonanceFrequency < 1080)
            {
                sensorSize = SensorSize.SS_65;
            }
            else if (resonanceFrequency < 1170)
            {
                sensorSize = SensorSize.SS_72;
            }
            else
            {
                sensorSize = SensorSize.SS_84;
            }
        }

        /// <summary>
        /// ZXY500 gets no size, so getThresholdEstimate applies its 75 floor and the ZXY500 palm
        /// estimate uses wire count and resonance instead.
        /// </summary>
        private void getSensorSize_ZXY500()
        {
            sensorSize = SensorSize.SS_NONE;
        }


        /// <summary>
        /// Takes 62 percent of the weakest target signal, caps it at 300 and floors it at 50 for
        /// SS_22 or 75 otherwise, e.g. 100 gives 62, kept for SS_22 but raised to 75 for other
        /// sizes.
        /// </summary>
        private ushort getThresholdEstimate(ushort touchMin)
        {
            ushort result = (ushort)((touchMin * 62) / 100);

            if (result > 300)
                result = 300;
            
            if (sensorSize == SensorSize.SS_22)
            {
                if (result < 50)
                    result = 50;
            }
            else
            {
                if (result < 75)
                    result = 75;
            }

            return result;
        }

        /// <summary>
        /// Dispatches by controller type; any other type leaves the result at 0.
        /// </summary>
        private ushort getPalmThresholdEstimate(int touchUpperThreshold)
        {
            ushort result = 0;

            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY150:
                    result = getPalmThresholdEstimate_ZXY150(touchUpperThreshold);
                    break;

                case TouchController.TouchControllerType.ZXY200:
                    result = getPalmThresholdEstimate_ZXY200(touchUpperThreshold);
                    break;

                case TouchController.TouchControllerType.ZXY300:
                    result = getPalmThresholdEstimate_ZXY300(touchUpperThreshold);
                    break;

                case TouchController.TouchControllerType.ZXY500:
                    result = getPalmThresholdEstimate_ZXY500(touchUpperThreshold);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Picks a palm threshold from a row chosen by sensor size and a column from the upper
        /// threshold, e.g. UT 248 gives column 248 / 25 - 2 = 7; sizes without a row throw.
        /// </summary>
        private ushort getPalmThresholdEstimate_ZXY150(int touchUpperThreshold)
        {
            // Rows: General sizes ... 7", 10", 12", 15", 19", 22", 32" (??x## will be a variation of the ## size above it)
            // Cols: UT surrounding possible values.
            ushort[] Pd_7   = { 000, 300, 270, 240, 210, 210, 180, 180, 170, 170 }; 
            ushort[] Pd_10  = { 000, 290, 220, 200, 180, 180, 170, 170, 160, 160 }; 
            ushort[] Pd_12  = { 000, 280, 200, 180, 170, 170, 160, 160, 150, 150 }; 
            ushort[] Pd_15  = { 000, 000, 200, 200, 175, 175, 125, 125, 085, 085 }; 
            ushort[] Pd_19  = { 000, 000, 150, 150, 125, 125, 075, 075, 050, 050 }; 
            ushort[] Pd_22  = { 000, 000, 150, 150, 125, 125, 075, 075, 050, 050 }; 
            ushort[] Pd_32  = { 160, 130, 110, 100, 100, 100, 090, 090, 090, 090};

            ushort result = 0;
            // Columns are clamped to 0 to 9, so UT 50 uses column 0 and UT 300, which gives 10,
            // uses column 9.
            int utIndex = (touchUpperThreshold / 25) - 2;
            if (utIndex < 0) utIndex = 0;
            if (utIndex > 9) utIndex = 9;

            switch (sensorSize)
            {
                case SensorSize.SS_7:
                    result = Pd_7[utIndex];	
                    break;
                case SensorSize.SS_10:
                    result = Pd_10[utIndex];	
                    break;
                case SensorSize.SS_12:
                    result = Pd_12[utIndex];	
                    break;
                case SensorSize.SS_15:
                    result = Pd_15[utIndex];	
                    break;
                case SensorSize.SS_19:
                    result = Pd_19[utIndex];	
                    break;
                case SensorSize.SS_22:
                    result = Pd_22[utIndex];	
                    break;
                case SensorSize.SS_32:
                    result = Pd_32[utIndex];
                    break;
                default:
                    // exception
                    throw new System.Exception();
            }

            return result;
        }

        /// <summary>
        /// Each size array takes every fourth constant, so a column is a group of four V values;
        /// e.g. SS_32 with UT 100 gives column 2 and V10 = 245. Sizes other than 22, 32, 46 and 55
        /// throw.
        /// </summary>
        private ushort getPalmThresholdEstimate_ZXY200(int touchUpperThreshold)
        {
            const ushort V1 = 375; 
            const ushort V2 = 315;
            const ushort V3 = 225;
            const ushort V4 = 200;

            const ushort V5 = 285; 
            const ushort V6 = 280;
            const ushort V7 = 210;
            const ushort V8 = 160;

            const ushort V9  = 255;
            const ushort V10 = 245;
            const ushort V11 = 185;
            const ushort V12 = 150;

            const ushort V13 = 205;
            const ushort V14 = 225;
            const ushort V15 = 155;
            const ushort V16 = 120;

            const ushort V17 = 180;
            const ushort V18 = 190;
            const ushort V19 = 150;
            const ushort V20 = 100;

            const ushort V21 = 180;
            const ushort V22 = 190;
            const ushort V23 = 150;
            const ushort V24 = 100;

            const ushort V25 = 135;
            const ushort V26 = 155;
            const ushort V27 = 130;
            const ushort V28 = 090;

            const ushort V29 = 135;
            const ushort V30 = 155;
            const ushort V31 = 130;
            const ushort V32 = 090;

            const ushort V33 = 130;
            const ushort V34 = 125;
            const ushort V35 = 125;
            const ushort V36 = 085;
            
            const ushort V37 = 130;
            const ushort V38 = 125;
            const ushort V39 = 125;
            const ushort V40 = 085;

            ushort[] twoTwo = { V1, V5, V9, V13, V17, V21, V25, V29, V33, V37 };
            ushort[] threeTwo = { V2, V6, V10, V14, V18, V22, V26, V30, V34, V38 };
            ushort[] fourSix = { V3, V7, V11, V15, V19, V23, V27, V31, V35, V39 };
            ushort[] fiveFive = { V4, V8, V12, V16, V20, V24, V28, V32, V36, V40 };

            ushort result = 0;
            int utIndex = (touchUpperThreshold / 25) - 2;
            if (utIndex < 0) utIndex = 0;
            if (utIndex > 9) utIndex = 9;

            switch (sensorSize)
            {
                case SensorSize.SS_22:
                    result = twoTwo[utIndex];
                    break;
                case SensorSize.SS_32:
                    result = threeTwo[utIndex];
                    break;
                case SensorSize.SS_46:
                    result = fourSix[utIndex];
                    break;
                case SensorSize.SS_55:
                    result = fiveFive[utIndex];
                    break;
                default:
                    // exception
                    throw new System.Exception();
            }

            return result;
        }

        /// <summary>
        /// Same layout for ZXY300 with sizes 55, 65, 72 and 84, e.g. SS_72 with UT 150 gives column
        /// 4 and V19 = 145.
        /// </summary>
        private ushort getPalmThresholdEstimate_ZXY300(int touchUpperThreshold)
        {
            const ushort V1 = 460;
            const ushort V2 = 315;
            const ushort V3 = 300;
            const ushort V4 = 240;

            const ushort V5 = 410;
            const ushort V6 = 280;
            const ushort V7 = 240;
            const ushort V8 = 195;

            const ushort V9 = 310;
            const ushort V10 = 245;
            const ushort V11 = 210;
            const ushort V12 = 180;

            const ushort V13 = 280;
            const ushort V14 = 225;
            const ushort V15 = 155;
            const ushort V16 = 155;

            const ushort V17 = 220;
            const ushort V18 = 190;
            const ushort V19 = 145;
            const ushort V20 = 145;

            const ushort V21 = 220;
            const ushort V22 = 190;
            const ushort V23 = 145;
            const ushort V24 = 145;

            const ushort V25 = 180;
            const ushort V26 = 155;
            const ushort V27 = 105;
            const ushort V28 = 105;

            const ushort V29 = 180;
            const ushort V30 = 155;
            const ushort V31 = 105;
            const ushort V32 = 105;

            const ushort V33 = 145;
            const ushort V34 = 125;
            const ushort V35 = 095;
            const ushort V36 = 090;

            const ushort V37 = 145;
            const ushort V38 = 125;
            const ushort V39 = 095;
            const ushort V40 = 090;

            ushort[] A = { V1, V5, V9, V13, V17, V21, V25, V29, V33, V37 };
            ushort[] BC = { V2, V6, V10, V14, V18, V22, V26, V30, V34, V38 };
            ushort[] DEFG = { V3, V7, V11, V15, V19, V23, V27, V31, V35, V39 };
            ushort[] H = { V4, V8, V12, V16, V20, V24, V28, V32, V36, V40 };

            ushort result = 0;
            int utIndex = (touchUpperThreshold / 25) - 2;
            if (utIndex < 0) utIndex = 0;
            if (utIndex > 9) utIndex = 9;

            switch (sensorSize)
            {
                case SensorSize.SS_55:
                    result = A[utIndex];
                    break;
                case SensorSize.SS_65:
                    result = BC[utIndex];
                    break;
                case SensorSize.SS_72:
                    result = DEFG[utIndex];
                    break;
                case SensorSize.SS_84:
                    result = H[utIndex];
                    break;
                default:
                    // exception
                    throw new System.Exception();
            }

            return result;
        }

        /// <summary>
        /// Returns the value for the largest UT entry not above utVal, searching from the top;
        /// values below 75 fall back to the first entry. E.g. 128 wires and UT 180 match 150,
        /// giving 175. Wire totals other than 64, 128 and 256 throw.
        /// </summary>
        private int get_prwlSmallCells500(int wires, int utVal)
        {
            ushort[] UTs = { 050, 075, 100, 125, 150, 200, 250, 300 };

            ushort[] values64s = { 325, 250, 250, 225, 125, 125, 100, 100 };
            ushort[] values128 = { 400, 350, 250, 175, 175, 150, 125, 125 };
            ushort[] values256 = { 250, 150, 150, 150, 125, 075, 050, 050 };

            ushort[] valueSet;

            switch (wires)
            {
                case 64:
                    valueSet = values64s;
                    break;
                case 128:
                    valueSet = values128;
                    break;
                case 256:
                    valueSet = values256;
                    break;
                default:
                    throw new System.Exception();
            }

            for (int utn = (UTs.Length - 1); utn > 0; utn--)
            {
                if (UTs[utn] <= utVal)
                    return valueSet[utn];
            }

            return (valueSet[0]);
        }

        /// <summary>
        /// Same lookup with the large-cell values, e.g. 128 wires and UT 180 give 75.
        /// </summary>
        private int get_prwlLargeCells500(int wires, int utVal)
        {
            ushort[] UTs = { 050, 075, 100, 125, 150, 200, 250, 300 };

            ushort[] values64s = { 225, 175, 150, 125, 075, 050, 025, 025 };
            ushort[] values128 = { 150, 125, 125, 075, 075, 050, 025, 025 };
            ushort[] values256 = { 125, 125, 100, 100, 075, 050, 025, 025 };

            ushort[] valueSet;

            switch (wires)
            {
                case 64:
                    valueSet = values64s;
                    break;
                case 128:
                    valueSet = values128;
                    break;
                case 256:
                    valueSet = values256;
                    break;
                default:
                    throw new System.Exception();
            }

            for (int utn = (UTs.Length - 1); utn > 0; utn--)
            {
                if (UTs[utn] <= utVal)
                    return valueSet[utn];
            }

            return (valueSet[0]);
        }

        /// <summary>
        /// Interpolates between the small-cell and large-cell palm values by where the resonance
        /// frequency lies between the two reference frequencies for the wire count; x is not
        /// limited to 0..1, so frequencies outside the pair extrapolate.
        /// </summary>
        public ushort getPalmThresholdEstimate_ZXY500(int touchUpperThreshold)
        {
            ushort result;


            int totalWires = touchController.NumberOfWiresX + touchController.NumberOfWiresY;
            int sensorResFreq = touchController.GetStatusValue(Bratetor.SolriTro.TouchController.TSC_STATUS.SENSE_RES_MIN).Value;

            //for a 128 dual ended controller ...
            // large cell at 100 uT = 125, small cell = 200
            // large cell at 200 uT = 025, small cell = 50

            int resSmall = 0;
            int resLarge = 0;

            switch (totalWires)
            {
                case 64:
                    resSmall = 234;
                    resLarge = 360;
                    break;
                case 128:
                    resSmall = 216;
                    resLarge = 325;
                    break;
                case 256:
                    resSmall = 193;
                    resLarge = 264;
                    break;
                default:
                    throw new System.Exception();
            }

            float x = (float) (sensorResFreq - resSmall) / (float)(resLarge - resSmall);

            int smallsPrwlVal  = get_prwlSmallCells500(totalWires, touchUpperThreshold);
            int largesCellsPrwlVal = get_prwlLargeCells500(totalWires, touchUpperThreshold);

            // E.g. 128 wires at 270 give x = 54 / 109, about 0.495; with UT 180 that is 175 + (75
            // - 175) * 0.495 = 125.5, cast to 125.
            result = (ushort)(smallsPrwlVal + ((largesCellsPrwlVal - smallsPrwlVal) * x));

            return result;
        }

        /// <summary>
        /// Starts from the controller's current bias so types other than ZXY150 keep it unchanged.
        /// </summary>
        private ushort getInterpolatorBiasEstimate(int touchUpperThreshold)
        {
            ushort result = touchController.GetConfigParam(TouchController.TSC_SETTINGS.INTERPOLATOR_BIAS).Value;

            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY150)
            {
                result = getZXY150InterpolatorBiasEstimate(touchUpperThreshold);
            }

            return result;
        }

        /// <summary>
        /// Bias is 50 unless the upper threshold exceeds 120, then 45 for 10 to 15 size and 40 for
        /// 19 to 32; SS_7 stays at 50.
        /// </summary>
        private ushort getZXY150InterpolatorBiasEstimate(int touchUpperThreshold)
        {
            ushort result = 50;

            if (touchUpperThreshold > 120)
            {
                switch (sensorSize)
                {
                    case SensorSize.SS_10:
                        result = 45;
                        break;
                    case SensorSize.SS_12:
                        result = 45;
                        break;
                    case SensorSize.SS_15:
                        result = 45;
                        break;
                    case SensorSize.SS_19:
                        result = 40;
                        break;
                    case SensorSize.SS_22:
                        result = 40;
                        break;
                    case SensorSize.SS_32:
                        result = 40;
                        break;
                }
            }

            return result;
        }
    }
}
