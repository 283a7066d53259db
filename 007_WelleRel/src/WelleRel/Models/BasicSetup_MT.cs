using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;
using Bratetor.SolriTro;

namespace WelleRel.Models
{
    public class BasicSetup_MT : BasicSetup
    {

        #region PublicMethods
        /// <summary>
        /// Initialises a new instance of the BasicSetup State Machine object 
        /// </summary>
        /// <param name="_panelForm">Pointer to a form panel on which the BasicSetup routine draws targets</param>  
        /// <param name="_guidanceLabel">Pointer to a label on which the BasicSetup routine will display user directions</param>   
        /// <param name="_userMessageLabel">Pointer to a label on which the BasicSetup routine will display debug/monitoring feedback information</param>   
        /// <param name="_touchController">Initialised SolriTro.TouchController object</param>        
        public BasicSetup_MT(Panel _panelForm, Label _guidanceLabel, Label _userMessageLabel, TouchController _touchController)
        {
            panel_Form = _panelForm;
            label_Guidance = _guidanceLabel;
            label_UserMessage = _userMessageLabel;
            touchController = _touchController;
        }

        /// <summary>
        /// Starts the BasicSetup State Machine
        /// </summary>
        public override void StartStateMachine()
        {
            // Validate touchControllerType while initialising as ZXY500 for MT basic setup

            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY150
             || touchController.touchControllerType == TouchController.TouchControllerType.ZXY200
             || touchController.touchControllerType == TouchController.TouchControllerType.ZXY300
             || touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
            {
                eState = States.PREP_CONTROLLER;
                zxy200Settings = new ZXY200Settings();
                zxy200Settings.pseudoUpperThreshold = 120;
            }
            else
            {
                throw new System.Exception();
            }
        }


        /// <summary>
        /// Sample the touch data - called at every sample
        /// </summary>
        public override void sampleData()
        {
            ushort MinVal;
            int iBin;
            int jBin;

            switch (eState)
            {
                case States.GET_TOUCH:

                    // Error check - is there a valid touch
                    MinVal = 0;
                    iBin = 0;
                    jBin = 0;

                    MinVal = touchController.GetStatusValue(224).Value;
                    if (MinVal > zxy200Settings.pseudoUpperThreshold)
                    {
                        iBin = touchController.GetStatusValue(227).Value;
                        jBin = touchController.GetStatusValue(226).Value;

                        // Count number of valid touches
                        touchSamplesValid++;

                        // Convert to bin for MT Basic Setup Processing
                        iBin = (int)iBin / 51;
                        jBin = (int)jBin / 85;

                        // If there is a new minimum in the bin then record it
                        touchSumX[iBin] += MinVal;
                        touchSamplesX[iBin]++;
                        if (touchMinX[iBin] > MinVal)
                        {
                            touchMinX[iBin] = MinVal;
                        }

                        // If there is a new minimum in the bin then record it
                        touchSumY[jBin] += MinVal;
                        touchSamplesY[jBin]++;
                        if (touchMinY[jBin] > MinVal)
                        {
                            touchMinY[jBin] = MinVal;
                        }
                    }

                    if (DebugText)
                    {
                        Console.WriteLine("=== SAMPLE >>> x:{0} y:{1} min:{2} - numValid={3}\n", iBin, jBin, MinVal, touchSamplesValid);
                    }

                    break;

                case States.RELEASE_TOUCH:

                    // Error check - is there a valid touch
                    MinVal = 0;

                    // No touch = return a blank coordinate;
                    ushort ZXY150_RELEASE_THRESHOLD = 50;
                    MinVal = touchController.GetStatusValue(0).Value;
                    if (MinVal < ZXY150_RELEASE_THRESHOLD)
                    {
                        touchSamplesValid++;
                    }

                    if (DebugText)
                    {
                        Console.WriteLine("=== SAMPLE releases - numValid={0}\n", touchSamplesValid);
                    }

                    break;

                default:

                    // Do nothing
                    break;
            }
        }

        /// <remarks>
        /// Controls events within the Basic Controller MT SetUp state machine
        /// </remarks>
        public override int checkState()
        {
            long currentTimeMs;
            DateTime currentTime = DateTime.Now;
            currentTimeMs = currentTime.Ticks / 10000;

            if (DebugText)
            {
                Console.WriteLine("=== CHECKSTATE : " + (currentTimeMs % 100000) + " @@ " + eState);
            }

            // Provide a debug line for monitoring purposes
            if (eState == States.GET_TOUCH || eState == States.RELEASE_TOUCH)
            {
                string monitorText = "";
                if (DebugText)
                {
                    monitorText = "Testing threshold: " + zxy200Settings.pseudoUpperThreshold;
                    monitorText += ", stateSeconds:" + stateSeconds.ToString("D2");
                }

                label_UserMessage.Text = monitorText;
                label_UserMessage.Visible = true;
            }
            else
            {
                label_UserMessage.Text = "";
                label_UserMessage.Visible = false;
            }

            // Handle the BasicSetup MT state machine events
            int currentSeconds;
            switch (eState)
            {
                case States.PREP_CONTROLLER:
                    // Initialise Parameters
                    if (stateSeconds == 0)
                    {
                        retryCount = 0;
                        target = TargetId.CENTRE;

                        // Provide some guidance and plot the sensor target
                        label_Guidance.Visible = false;
                        label_UserMessage.Visible = false;
                        using (Graphics g = panel_Form.CreateGraphics()) { g.Clear(Color.White); }
                        string info = "";
                        info = "Setting factory defaults\n" +
                               "and equalizing sensor\n\n" +
                               "DO NOT TOUCH THE SENSOR\n";

                        // Preserve the maximum number of touches
                        maxTouches = touchController.GetConfigParam(8).Value;
                        label_Guidance.Text = info;
                        label_Guidance.ForeColor = Color.Red;
                        label_Guidance.Visible = true;

                        // Restore the factory defaults
                        restoreSettings();

                        // Preserve current First Touch Mode DISABLED setting
                        firstTouchModeSetting = touchController.GetConfigParam(9).Value;

                        // Disable FTM and Baseline Update - MT requires these to be static
                        touchController.DisableFlashWrite();
                        // First Touch Mode Disabled
                        touchController.SetConfigParam(9, 1);
                        // Clear axis inversion and swapping
                        touchController.SetConfigParam(2, 0);
                        touchController.SetConfigParam(3, 0);
                        touchController.SetConfigParam(4, 0);
                        touchController.EnableFlashWrite();

                    }

                    // An equalisation delay for the OFF state metric
                    currentSeconds = 2;

                    // Extra equalisation time for the zxy300
                    if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY300)
                        currentSeconds = currentSeconds + 10;

                    // Extra equalisation time for the zxy500
                    if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
                        currentSeconds = currentSeconds + 3;

                    if (stateSeconds == currentSeconds)
                    {
                        // Record OFF metric and thresholds
                        firstTouchModeOffMetric = (ushort)touchController.GetStatusValue(249).Value;
                        firstTouchModeOnThreshold = (ushort)touchController.GetConfigParam(238).Value;
                        firstTouchModeOffThreshold = (ushort)touchController.GetConfigParam(237).Value;

                        // Flash screen to provide feedback that FTM MetaricOnMax&Min will be set
                        panel_Form.BackColor = Color.Black;

                        // Equalise sensor for FTM ON measurements
                        wipeTouchSamples();
                        touchController.DisableFlashWrite();
                        touchController.SetConfigParam(1, 999);
                        touchController.EnableFlashWrite();

                    }

                    // Start sampling for a whole second
                    if (stateSeconds == (currentSeconds + 2))
                    {
                        ushort offMetricReading;

                        // Record OFF metric at end of equalisation
                        offMetricReading = (ushort)touchController.GetStatusValue(249).Value;
                        if (offMetricReading > firstTouchModeOffMetric)
                        {
                            firstTouchModeOffMetric = offMetricReading;
                        }

                        // We now have the sensitivity meassurements for the FTM ON metric
                        firstTouchModeOnMetricMaxValue = (ushort)touchController.GetStatusValue(228).Value;

                        // Set FTM ON/OFF parameters - Start in ON state and change FTM ON/OFF safety margins
                        touchController.DisableFlashWrite();
                        touchController.SetConfigParam(9, firstTouchModeSetting);
                        touchController.EnableFlashWrite();

                        // Adjust threshold to ensure a high degree of stability for FTM OnThreshold
                        ushort array_index = (ushort)(firstTouchModeOnMetricMaxValue + firstTouchModeOnThresholdSafetyMargin);
                        if (array_index > firstTouchModeOnThreshold)
                        {
                            touchController.SetConfigParam(238, array_index);
                            firstTouchModeOnThreshold = array_index;
                            ftmOnThreshold_Modified = true; // Flag that FTM OnM threshold has been configured
                        }

                        // Only adjust FTM OffThresholds if PCAP controller
                        if (touchController.FirstTouchModeOnPersist_isSupported == false)
                        {
                            // Adjust threshold to ensure a good degree of stability against noise readings.
                            array_index = (ushort)(firstTouchModeOffMetric * firstTouchModeOffThresholdSafetyMargin);
                            if (array_index > firstTouchModeOffThreshold)
                            {
                                touchController.SetConfigParam(237, array_index);
                                firstTouchModeOffThreshold = array_index;
                                ftmOffThreshold_Modified = true; // Flag that FTM OffM threshold has been configured
                            }
                        }

                        // Flag to driver that OnMetric should be set for next 64 samples and then revert
                        // should reset the max value history 
                        wipeTouchSamples();
                        touchController.DisableFlashWrite();
                        touchController.SetConfigParam(1, 999);
                        if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
                        {
                            touchController.SetConfigParam(220, 50);
                        }
                        touchController.EnableFlashWrite();

                        // Stop flashing and reset screen contrast - should now be in touch mode.
                        panel_Form.BackColor = Color.White;

                    }

                    // Start sampling for a whole second
                    if (++stateSeconds >= (currentSeconds + 4))
                    {
                        // Read current sensor configuration in preperation for BasicSetup
                        getSensorSize();

                        // Clear previous values so that GET_TOUCH always starts clean
                        ushort dummyMaxVal = touchController.GetStatusValue(225).Value;
                        ushort dummyMinVal = touchController.GetStatusValue(224).Value;
                        if (DebugText)
                        {
                            Console.WriteLine("=== CLEARED PREVIOUS MIN MAX ===");
                        }

                        // Move onto the Calibration stage of Basic Setup
                        eState = States.GET_TOUCH;
                        stateSeconds = 0;
                    }

                    break;

                case States.GET_TOUCH:

                    if (stateSeconds == 0)
                    {
                        // Initialise samples
                        wipeTouchSamples();
                        PlayTones(TonePattern.FingerDown);

                        // Provide some guidance and plot the sensor target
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

                    // Increment stateSeconds as this is the basis for detecting the end of GetTouch
                    stateSeconds++;

                    // If we have enough samples then process the data
                    if (touchSamplesValid >= 10)
                    {

                        // Process the data
                        processPseudoTouch((int)target);

                        // Move onto the Release state
                        eState = States.RELEASE_TOUCH;
                        stateSeconds = 0;
                    }
                    else if (stateSeconds >= 5 && touchSamplesValid < 20) // GET_TOUCH - nothing received
                    {

                        // Set a new Upper Threshold
                        if (zxy200Settings.pseudoUpperThreshold > 10)
                        {
                            zxy200Settings.pseudoUpperThreshold -= 10;
                        }
                        else
                        {
                            zxy200Settings.pseudoUpperThreshold = 0;
                        }
                        if (DebugText)
                        {
                            Console.WriteLine("=== !! Dropping PUT:{0} !! TSV:{1}\n", zxy200Settings.pseudoUpperThreshold, touchSamplesValid);
                        }

                        // Wipe samples and restart the timer
                        wipeTouchSamples();

                        // See how many unsuccessful retries have happened
                        retryCount++;
                        if (retryCount >= 10)
                        {
                            eState = States.FAILED_NO_TOUCH;
                        }

                        stateSeconds = 0;
                    }

                    break;

                case States.RELEASE_TOUCH:

                    if (stateSeconds == 0)
                    {
                        PlayTones(TonePattern.FingerUp);

                        // Provide some guidance and remove the Sensor graphic
                        label_Guidance.Visible = false;
                        using (Graphics g = panel_Form.CreateGraphics()) { g.Clear(Color.White); }
                        label_Guidance.Text = "REMOVE FINGER FROM SENSOR";
                        label_Guidance.ForeColor = Color.Red;
                        label_Guidance.Visible = true;

                        // Initialise samples
                        wipeTouchSamples();
                    }

                    stateSeconds++;
                    if (stateSeconds >= 2)
                    {
                        // We need some valid true releases but one or two errounious
                        // amplified noise events can be ignored
                        if (touchSamplesValid >= 5)
                        {
                            // Move onto the next Target
                            target = target + 1;
                            if (target <= TargetId.TOP_RIGHT) // TargetId.TOP_RIGHT is the last target number
                            {
                                // Move onto the Calibration stage of Basic Setup
                                eState = States.GET_TOUCH;
                                stateSeconds = 0;
                            }
                            else
                            {

                                // We are ready to update the controller
                                eState = States.UPDATING_CONTROLLER;
                                stateSeconds = 0;
                            }
                        }
                    }

                    if (stateSeconds >= 10)
                    {
                        eState = States.FAILED_NO_RELEASE;
                        stateSeconds = 0;
                    }

                    break;

                case States.UPDATING_CONTROLLER:
                    if (stateSeconds == 0)
                    {
                        // Stop guidance panel
                        label_Guidance.Visible = false;
                        using (Graphics g = panel_Form.CreateGraphics()) { g.Clear(Color.White); }
                        label_Guidance.ForeColor = Color.Blue;
                        label_Guidance.Text = "Basic Setup Complete\n\n" +
                                           "Updating controller ...";
                        label_Guidance.Visible = true;

                        // Process the data
                        processData();

                        // Display Complete label
                        label_Guidance.Visible = false;
                        label_Guidance.ForeColor = Color.Blue;
                        label_Guidance.Text = "Basic Setup Complete\n\n" +
                                           "Controller has been updated";
                        label_Guidance.Visible = true;

                        eState = States.COMPLETE;
                        stopStateMachine();
                    }

                    break;

                case States.BEFORE_CHANGING_GLASS_THICKNESS:
                    break;

                case States.CHANGING_GLASS_THICKNESS:
                    break;
                case States.COMPLETE:
                    break;

                // Process Errors
                case States.FAILED_NO_TOUCH:
                case States.FAILED_NO_RELEASE:
                case States.FAILED_NOISE:
                case States.FAILED_UNKNOWN_ERROR:

                    using (Graphics g = panel_Form.CreateGraphics()) { g.Clear(Color.White); }

                    if (stateSeconds == 0)
                    {
                        PlayTones(TonePattern.FailRestart);

                        // Provide some guidance
                        label_Guidance.Visible = false;
                        label_UserMessage.Visible = false;
                        label_Guidance.ForeColor = Color.Red;
                        switch (eState)
                        {
                            case BasicSetup.States.FAILED_NO_TOUCH:
                                label_Guidance.Text = "ERROR: Unable to detect touch\n\n" +
                                                      " Please see Integration Manual";
                                break;
                            case BasicSetup.States.FAILED_NO_RELEASE:
                                label_Guidance.Text = "ERROR: Unable to confirm touch removal\n\n" +
                                                     "Probable noise issue";
                                break;
                            case BasicSetup.States.FAILED_NOISE:
                                label_Guidance.Text = "ERROR: Noise events detected\n" +
                                                      "which invalidate automatic setup";
                                break;
                            case BasicSetup.States.FAILED_UNKNOWN_ERROR:
                                label_Guidance.Text = "ERROR: Unknown error";
                                break;
                        }
                        label_Guidance.Visible = true;

                        stopStateMachine();
                        eState = States.COMPLETE;
                    }

                    break;

            }

            return (int)eState;
        }

        /// <remarks>
        /// Revert controller back to factory defaults
        /// </remarks>
        public override bool restoreSettings()
        {
            bool res;

            res = touchController.RestoreFactorySettings();

            // Ensure the MT mode is not lost
            if (res == true)
            {
                touchController.SetConfigParam(8, maxTouches);
                // Restore previous OnM threshold
                if (ftmOnThreshold_Modified)
                {
                    touchController.SetConfigParam(238, firstTouchModeOnThreshold);
                }
                // Restore previous OffM threshold
                if (ftmOffThreshold_Modified)
                {
                    touchController.SetConfigParam(237, firstTouchModeOffThreshold);
                }
            }

            return res;
        }

        /// <remarks>
        /// Cease trying to update controller.
        /// Called from parent control when more is pressed or at end of BasicSetup_Demo
        /// </remarks>
        public override void stopStateMachine()
        {
            if (eState != States.COMPLETE)
            {
                // A restart has been requested during an active process.
                // Clear any changes
                restoreSettings();
            }
        }

        #endregion

        #region PrivateMethods

        protected override void wipeTouchSamples()
        {

            // Reset sample counter
            touchSamplesValid = 0;

            // Wipe out previous values
            for (int i = 0; i < NUM_X_BINS; i++)
            {
                touchSumX[i] = touchSamplesX[i] = 0;
                touchMinX[i] = ZXY200_TOUCH_MINIMUM_VALUE; // Initialise to a high value so less than constant testing will operate correctly
            }
            for (int j = 0; j < NUM_Y_BINS; j++)
            {
                touchSumY[j] = touchSamplesY[j] = 0;
                touchMinY[j] = ZXY200_TOUCH_MINIMUM_VALUE; // Initialise to a high value so less than constant testing will operate correctly
            }
        }

        protected override void processData()
        {
            int failsafeUpperThreshold = ZXY200_TOUCH_MINIMUM_VALUE;
            int numberOfWires;

            // Select the minimum value from P1-P5
            for (int ix = 1; ix < 6; ix++)
            {
                if (pseudoTouchSignal[ix] < failsafeUpperThreshold)
                {
                    failsafeUpperThreshold = pseudoTouchSignal[ix];
                }
            }

            // Select the permissible minimum for 3 percent of touch
            if (failsafeUpperThreshold > ZXY200_TOUCH_MINIMUM_VALUE)
            {
                failsafeUpperThreshold = ZXY200_TOUCH_MINIMUM_VALUE;
            }

            // Derive starting values for Upper Threshold and Palm Threshold
            finalTouchUpperThreshold = getThresholdEstimate((ushort)failsafeUpperThreshold);
            if (DebugText)
            {
                Console.WriteLine("====== Selected UT: " + finalTouchUpperThreshold.ToString() + " based on Min: " + failsafeUpperThreshold.ToString());
            }
            finalPalmThreshold = getPalmThresholdEstimate(finalTouchUpperThreshold);

            // Set sensible limits to protect against oversensitivity in a palmy environment
            numberOfWires = 10;
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                    numberOfWires = 10;
                    break;

                case TouchController.TouchControllerType.ZXY500:
                    switch (touchController.NumberOfWiresX + touchController.NumberOfWiresY)
                    {
                        case 128:
                            numberOfWires = 20;
                            break;

                        case 256:
                        case 384:
                            numberOfWires = 40;
                            break;
                    }
                    break;
            }

            if (maxTouches > numberOfWires)
            {
                finalPalmThreshold = 0;
            }

            if (DebugText)
            {
                Console.WriteLine("====== Selected PalmT: " + finalPalmThreshold.ToString());
            }
            finalInterpolatorBias = getInterpolatorBiasEstimate(finalTouchUpperThreshold);
            if (DebugText)
            {
                Console.WriteLine("====== Selected InterpolatorBias: " + finalInterpolatorBias.ToString());
            }

            // Select the orientation - if necessary rotate the AXIS readings (which should not
            // be confused with the touch screen screen_rotation variable which is supported at
            // the ZXY150 level
            InitialiseScreenOrientation();
            dumpMaxValLocationsMT("Initial");
            rotateBasicSetupSamplesMT(osScreenAngle);
            dumpMaxValLocationsMT("Post Rotation");

            // Now we now how the grid lies, we can select the

            if (pseudoTouchX[2] < pseudoTouchX[1])
            {
                // Top Left (P2) is left of Top Right (P1)
                if (pseudoTouchY[2] < pseudoTouchY[1])
                {
                    // P1 is lower than P2 and P2 at column left
                    if (pseudoTouchY[3] > pseudoTouchY[1])
                    {
                        // P4 is lower than P2 and P1 at column right
                        if (DebugText)
                        {
                            Console.WriteLine("=== Select Axes Style A\n");
                        }
                        finalSwapAxes = 0;
                        finalInvertX = 0;
                        finalInvertY = 0;
                    }
                    else
                    {
                        // P4 is higher than P2 and P1 at column right
                        if (DebugText)
                        {
                            Console.WriteLine("=== Select Axes Style B\n");
                        }
                        finalSwapAxes = 1;
                        finalInvertX = 0;
                        finalInvertY = 0;
                    }
                }
                else
                {
                    // P2 is lower than P1 and P2 at column left
                    if (pseudoTouchY[3] < pseudoTouchY[1])
                    {
                        // P4 is higher than P2 and P1 at column right
                        if (DebugText)
                        {
                            Console.WriteLine("=== Select Axes Style C\n");
                        }
                        finalSwapAxes = 0;
                        finalInvertX = 0;
                        finalInvertY = 1;
                    }
                    else
                    {
                        // P4 is lower than P2 and P1 at column right
                        if (DebugText)
                        {
                            Console.WriteLine("=== Select Axes Style D\n");
                        }
                        finalSwapAxes = 1;
                        finalInvertX = 1;
                        finalInvertY = 0;
                    }

                }
            }
            else
            {
                // Top Right (P1) is left of Top Left
                if (pseudoTouchY[2] < pseudoTouchY[1])
                {
                    // P1 is lower than P2 and P1 at column right
                    if (pseudoTouchY[3] > pseudoTouchY[1])
                    {
                        // P4 is lower than P2 and P1 at column left
                        if (DebugText)
                        {
                            Console.WriteLine("=== Select Axes Style E\n");
                        }
                        finalSwapAxes = 0;
                        finalInvertX = 1;
                        finalInvertY = 0;
                    }
                    else
                    {
                        // P4 is lower than P2 and P1 at column left
                        if (DebugText)
                        {
                            Console.WriteLine("=== Select Axes Style F\n");
                        }
                        finalSwapAxes = 1;
                        finalInvertX = 0;
                        finalInvertY = 1;
                    }
                }
                else
                {
                    // P2 is lower than P1 and P1 at lower right
                    if (pseudoTouchY[3] > pseudoTouchY[1])
                    {
                        // P4 is lower than P1 and P2 at lower left
                        if (DebugText)
                        {
                            Console.WriteLine("=== Select Axes Style G\n");
                        }
                        finalSwapAxes = 1;
                        finalInvertX = 1;
                        finalInvertY = 1;
                    }
                    else
                    {
                        // P4 is higher than P1 and P2 at lower left
                        if (DebugText)
                        {
                            Console.WriteLine("=== Select Axes Style H\n");
                        }
                        finalSwapAxes = 0;
                        finalInvertX = 1;
                        finalInvertY = 1;
                    }
                }
            }

            // Update the controller
            touchController.DisableFlashWrite();

            // Return a non-factory settings and then set new parameters
            restoreSettings();

            // Fine tuning for ZXY500
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
            {
                touchController.SetConfigParam(220, 200);
            }
            touchController.SetConfigParam(1, finalTouchUpperThreshold);
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY150)
            {
                // The current set of sensor sizes cannot be supported with OnTheFly screen rotation
                if (sensorSize == SensorSize.SS_15 ||
                    sensorSize == SensorSize.SS_19 ||
                    sensorSize == SensorSize.SS_22)
                {
                    touchController.SetConfigParam(10, 0); // Off
                }
            }

            touchController.SetConfigParam(5, finalPalmThreshold);
            touchController.SetConfigParam(230, finalInterpolatorBias);
            touchController.SetConfigParam(4, finalSwapAxes);
            touchController.SetConfigParam(2, finalInvertX);
            touchController.SetConfigParam(3, finalInvertY);

            // Make sure the settings are saved
            touchController.ForceFlashWrite();
        }

        public ushort getPalmThresholdEstimate_ZXY500(int _touchUpperThreshold)
        {
            int numWires = touchController.NumberOfWiresX + touchController.NumberOfWiresY;
            int ySensitivity = touchController.GetStatusValue(231).Value;
            int sensitivityLoLimit, sensitivityMidLimit, sensitivityHiLimit;
            int prwlMidLimit, prwlHiLimit;
            int prwlSmallCells, prwlLargeCells, prwlMetalMesh;
            ushort finalPRWL;

            switch (numWires)
            {
                case 64:
                    sensitivityLoLimit = 234;
                    sensitivityMidLimit = 360;
                    sensitivityHiLimit = 1200;
                    break;

                case 128:
                    sensitivityLoLimit = 216;
                    sensitivityMidLimit = 325;
                    sensitivityHiLimit = 416;
                    break;

                case 256:
                    sensitivityLoLimit = 193;
                    sensitivityMidLimit = 264;
                    sensitivityHiLimit = 383;
                    break;

                case 384:
                    sensitivityLoLimit = 193;
                    sensitivityMidLimit = 264;
                    sensitivityHiLimit = 383;
                    break;

                default:
                    throw new Exception();
            }

            prwlSmallCells = get_prwlSmallCells500(numWires, _touchUpperThreshold);
            prwlLargeCells = get_prwlLargeCells500(numWires, _touchUpperThreshold);
            prwlMetalMesh = get_prwlMetalMesh500(numWires, _touchUpperThreshold);

            // Derive final PRWL as a combination of sensitivity, glass type, number of wires amd Upper Threshold
            if (ySensitivity < sensitivityLoLimit)
            {
                // Small Cell scaling from derived at zero weighting
                finalPRWL = (ushort)prwlSmallCells;
            }
            else if (ySensitivity < sensitivityMidLimit)
            {
                // Interpolate the optimum value based on small/large cells
                float val = ((float)(ySensitivity - sensitivityLoLimit) / (float)(sensitivityMidLimit - sensitivityLoLimit));
                finalPRWL = (ushort)((float)prwlSmallCells + val * (prwlLargeCells - prwlSmallCells));
            }
            else if (ySensitivity < sensitivityHiLimit)
            {
                // Interpolate the optimum value based on Large cells/Metal mesh
                float val = ((float)(ySensitivity - sensitivityMidLimit) / (float)(sensitivityHiLimit - sensitivityMidLimit));
                finalPRWL = (ushort)((float)prwlLargeCells + val * (prwlMetalMesh - prwlLargeCells));
            }
            else
            {
                // Metal Mesh scaling from derived at zero weighting
                finalPRWL = (ushort)(prwlMetalMesh);
            }

            return finalPRWL;
        }

        private void processPseudoTouch(int _targetIndex)
        {
            int targetX = 0;
            int maxSumX = 0;
            int targetY = 0;
            int maxSumY = 0;

            for (int i = 0; i < NUM_X_BINS; i++)
            {
                if (touchSamplesX[i] > 0)
                {
                    int valX = touchSumX[i];
                    if (maxSumX < valX)
                    {
                        maxSumX = valX;
                        targetX = i;
                    }
                }
            }
            for (int j = 0; j < NUM_Y_BINS; j++)
            {
                if (touchSamplesY[j] > 0)
                {
                    int valY = touchSumY[j];
                    if (maxSumY < valY)
                    {
                        maxSumY = valY;
                        targetY = j;
                    }
                }
            }

            // Protrct against zero error
            if (touchSamplesX[targetX] > 0 && (maxSumY / touchSamplesY[targetY]) > 0)
            {
                pseudoTouchSignal[_targetIndex] = (maxSumX / touchSamplesX[targetX] +
                                                  (maxSumY / touchSamplesY[targetY])) / 2;
                pseudoTouchX[_targetIndex] = targetX;
                pseudoTouchY[_targetIndex] = targetY;

            }

            else
            {
                if (DebugText)
                {
                    Console.WriteLine(" === >>> ERROR - assume that there was no touch ! \n");
                }
            }

            if (DebugText)
            {
                Console.WriteLine("====== Accumulate >>> T{0} Sig{1} X{2} Y{3} Target:{4}\n", _targetIndex, pseudoTouchSignal[_targetIndex], targetX, targetY, _targetIndex);
            }
        }

        private void dumpMaxValLocationsMT(string _header)
        {
            if (!DebugText) return;
            Console.WriteLine(_header + "\n\t" +
                               "P2 [" + pseudoTouchX[2] + "," + pseudoTouchY[2] + "]   " +
                               "P5 [" + pseudoTouchX[5] + "," + pseudoTouchY[5] + "]\n\t" +
                               "P3 [" + pseudoTouchX[3] + "," + pseudoTouchY[3] + "]  " +
                               "P4 [" + pseudoTouchX[4] + "," + pseudoTouchY[4] + "]\n");
        }

        /// <summary>
        /// Rotate wire numbers to suit required controller orientation.
        /// Procedure is called after Hardware orientation change (60 and 180 degrees) -> 0..2
        /// </summary>
        /// <param name="_osScreenAngle"></param>
        private void rotateBasicSetupSamplesMT(ScreenOrientation _osScreenAngle)
        {
            int screenAngle = (int)_osScreenAngle;
            for (int i = 0; i < screenAngle; i++)
            {
                int temp = pseudoTouchX[2];
                int tempy = pseudoTouchY[2];
                pseudoTouchX[2] = pseudoTouchX[5];
                pseudoTouchY[2] = pseudoTouchY[5];
                pseudoTouchX[5] = pseudoTouchX[4];
                pseudoTouchY[5] = pseudoTouchY[4];
                pseudoTouchX[4] = pseudoTouchX[3];
                pseudoTouchY[4] = pseudoTouchY[3];
                pseudoTouchX[3] = temp;
                pseudoTouchY[3] = tempy;

                if (DebugText)
                {
                    Console.WriteLine("  Rotation " + i + " of " + screenAngle + "\n");
                }
            }
        }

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
                    throw new System.Exception();
            }
        }

        private void getSensorSize_ZXY150()
        {
            sensorSize = SensorSize.SS_19; // Default must be a grid sensor

            UInt16 minX, maxX, minY, maxY;
            minX = touchController.GetStatusValue(8).Value;
            maxX = touchController.GetStatusValue(9).Value;
            minY = touchController.GetStatusValue(10).Value;
            maxY = touchController.GetStatusValue(11).Value;
            ushort numX = (ushort)(maxX - minX + 1);
            ushort numY = (ushort)(maxY - minY + 1);

            if ((ushort)(maxY - minY + 1) < 24)
            {
                sensorSize = SensorSize.SS_7;

            }
            else
            {
                switch (numX)
                {
                    case 32: // zCon 102 307 Optical Bonding
                        sensorSize = SensorSize.SS_12;
                        break;

                    case 30: // zCon 102 240 grid + varients
                        sensorSize = SensorSize.SS_19;
                        break;

                    case 39: // zCon 102 386 Optical Bonding
                        sensorSize = SensorSize.SS_22;
                        break;

                    default: // The larger sensors do not apply to the zxy150 controller - assume the Plasma Style of A/B strip ?
                        sensorSize = SensorSize.SS_19;
                        break;
                }
            }

            // Assume the Plasma Style of A/B strip if the Stellar measurement says so
            if (touchController.GetStatusValue(207).Value == 0)
                sensorSize = SensorSize.SS_19;
        }
        
        private void getSensorSize_ZXY200()
        {
            sensorSize = SensorSize.SS_22; // Default
            
            ushort sensitivityScale = touchController.GetStatusValue(231).Value;
            
            // Derivation of sensor guide mesh size from sensitivity
            if (sensitivityScale < 1270)
            {
                sensorSize = SensorSize.SS_22;
            }
            else if (sensitivityScale < 1590)
            {
                sensorSize = SensorSize.SS_32;
            }
            else if (sensitivityScale < 1740)
            {
                sensorSize = SensorSize.SS_46;
            }
            else
            {
                sensorSize = SensorSize.SS_55;
            }
        }
        
        private void getSensorSize_ZXY300()
        {
            sensorSize = SensorSize.SS_55; // Default for zxy300
            
            ushort sensitivityScale = touchController.GetStatusValue(231).Value;
            
            // Derivation of sensor guide mesh size from sensitivity
            if (sensitivityScale < 1010)
            {
                sensorSize = SensorSize.SS_55;
            }
            else if (sensitivityScale < 1080)
            {
                sensorSize = SensorSize.SS_65;
            }
            else if (sensitivityScale < 1170)
            {
                sensorSize = SensorSize.SS_72;
            }
            else 
            {
                sensorSize = SensorSize.SS_84;
            }
        }
        private void getSensorSize_ZXY500()
        {
            sensorSize = SensorSize.SS_NONE; // No relevant concept for ZXY500
        }

        private ushort getThresholdEstimate(ushort _touchMin)
        {
            ushort threshold = (ushort)(_touchMin * 62 / 100);

            // Apply 300 ceiling
            if (threshold > 300)
            {
                threshold = 300;
            }

            // As 5.5mm pitch sensors are much more prone to falls of touches, limit the minimum threshold
            if (sensorSize == SensorSize.SS_22)
            {
                if (threshold < 50)
                {
                    threshold = 50;
                }
            }
            else
            {
                if (threshold < 75)
                {
                    threshold = 75;
                }
            }

            return threshold;
        }

        private ushort getPalmThresholdEstimate(int _touchUpperThreshold)
        {
            ushort palmThresholdEstimate = 0;
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY150:
                    palmThresholdEstimate = getPalmThresholdEstimate_ZXY150(_touchUpperThreshold);
                    break;
                case TouchController.TouchControllerType.ZXY200:
                    palmThresholdEstimate = getPalmThresholdEstimate_ZXY200(_touchUpperThreshold);
                    break;
                case TouchController.TouchControllerType.ZXY300:
                    palmThresholdEstimate = getPalmThresholdEstimate_ZXY300(_touchUpperThreshold);
                    break;
                case TouchController.TouchControllerType.ZXY500:
                    palmThresholdEstimate = getPalmThresholdEstimate_ZXY500(_touchUpperThreshold);
                    break;
            }

            return palmThresholdEstimate;
        }

        //  Producing an Array to then pull the actual value from has the advantage of being data agnostic
        //  and rather than managing very confusing if-then-else logic, only the bucket (array order) needs to be managed.
        private ushort getPalmThresholdEstimate_ZXY150(int _touchUpperThreshold)
        {

            // Mapping Values for the ZXY-150 system
            //=======================================================================================
            // UT 25 .. 250 is 0.. 9 21..25 is interpolated within the checking loop below             UT
            // Pitch          7       10	    12	   15	  19	22	32
            ushort[] palmThreshold7 = { 0, 300, 270, 240, 210, 210, 180, 180, 170, 170 };
            ushort[] palmThreshold10 = { 0, 290, 220, 200, 180, 180, 170, 170, 160, 160 };
            ushort[] palmThreshold12 = { 0, 280, 200, 180, 170, 170, 160, 160, 150, 150 };
            ushort[] palmThreshold15 = { 0, 0, 200, 200, 175, 175, 125, 125, 85, 85 };
            ushort[] palmThreshold19 = { 0, 0, 150, 150, 125, 125, 75, 75, 50, 50 };
            ushort[] palmThreshold22 = { 0, 0, 150, 150, 125, 125, 75, 75, 50, 50 };
            ushort[] palmThreshold32 = { 160, 130, 110, 100, 100, 100, 90, 90, 90, 90 };

            // Default bucket sizes
            ushort palmThresholdEstimate = 0;
            
            // Select the palm threshold based on the Upper Threshold value etc
            int tableIndex = (int)(_touchUpperThreshold / 25) - 2;

            // Check for low TT limit
            if (tableIndex < 0)
                tableIndex = 0;

            // Check for upper TT limit
            if (tableIndex > 9)
                tableIndex = 9;

            // Use the foundation mesh and the calculated threshold to derive the palm threshold
            switch (sensorSize)
            {
                case SensorSize.SS_7:
                    palmThresholdEstimate = palmThreshold7[tableIndex];
                    break;

                case SensorSize.SS_10:
                    palmThresholdEstimate = palmThreshold10[tableIndex];
                    break;

                case SensorSize.SS_12:
                    palmThresholdEstimate = palmThreshold12[tableIndex];
                    break;

                case SensorSize.SS_15:
                    palmThresholdEstimate = palmThreshold15[tableIndex];
                    break;

                case SensorSize.SS_19:
                    palmThresholdEstimate = palmThreshold19[tableIndex];
                    break;

                case SensorSize.SS_22:
                    palmThresholdEstimate = palmThreshold22[tableIndex];
                    break;

                case SensorSize.SS_32:
                    palmThresholdEstimate = palmThreshold32[tableIndex];
                    break;

                default:
                    throw new System.Exception();
            }

            return palmThresholdEstimate;
        }

        private ushort getPalmThresholdEstimate_ZXY200(int _touchUpperThreshold)
        {

            // Mapping Values for the ZXY-200 system
            //=======================================================================================
            // UT 25 .. 250 is 0.. 9 21..25 is interpolated within the checking loop below         UT
            // Pitch					55	        86	        120	     155
            ushort[] palmThreshold22 = { 375, 285, 255, 205, 180, 180, 135, 135, 130, 130 };
            ushort[] palmThreshold32 = { 315, 280, 245, 225, 190, 190, 155, 155, 125, 125 };
            ushort[] palmThreshold46 = { 225, 210, 185, 155, 150, 150, 130, 130, 125, 125 };
            ushort[] palmThreshold55 = { 200, 160, 150, 120, 100, 100, 90, 90, 85, 85 };
           
            // Default bucket sizes
            ushort palmThresholdEstimate = 0;
            
            // Select the palm threshold based on the Upper Threshold value etc
            int tableIndex = (int)(_touchUpperThreshold / 25) - 2;
            
            // Check for low TT limit
            if (tableIndex < 0) 
                tableIndex = 0;
            
            // Check for upper TT limit
            if (tableIndex > 9) 
                tableIndex = 9;
            
            // Use the foundation mesh and the calculated threshold to derive the palm threshold
            switch (sensorSize)
            {
                case SensorSize.SS_22:
                    palmThresholdEstimate = palmThreshold22[tableIndex];
                    break;

                case SensorSize.SS_32:
                    palmThresholdEstimate = (palmThreshold32[tableIndex]);
                    break;

                case SensorSize.SS_46:
                    palmThresholdEstimate = (palmThreshold46[tableIndex]);
                    break;

                case SensorSize.SS_55:
                    palmThresholdEstimate = (palmThreshold55[tableIndex]);
                    break;

                default:
                    throw new System.Exception();
            }

            return palmThresholdEstimate;
        }

        private ushort getPalmThresholdEstimate_ZXY300(int _touchUpperThreshold)
        {

            // Mapping Values for the ZXY-300 system
            //=======================================================================================
            // UT 25 .. 250 is 0.. 9 21..25 is interpolated within the checking loop below         UT
            // Pitch                   5.5     6.5     7.2     8.4
            ushort[] palmThreshold55 = { 460, 410, 310, 280, 220, 220, 180, 180, 145, 145 };
            ushort[] palmThreshold65 = { 315, 280, 245, 225, 190, 190, 155, 155, 125, 125 };
            ushort[] palmThreshold72 = { 300, 240, 210, 155, 145, 145, 105, 105, 95, 95 };
            ushort[] palmThreshold84 = { 240, 195, 180, 155, 145, 145, 105, 105, 90, 90 };

            // Default bucket sizes
            ushort palmThresholdEstimate = 0;

            // Select the palm threshold based on the Upper Threshold value etc
            int tableIndex = (int)(_touchUpperThreshold / 25) - 2;

            // Check for low TT limit
            if (tableIndex < 0)
                tableIndex = 0;

            // Check for upper TT limit
            if (tableIndex > 9)
                tableIndex = 9;

            // Use the foundation mesh and the calculated threshold to derive the palm threshold
            switch (sensorSize)
            {
                case SensorSize.SS_55:
                    palmThresholdEstimate = palmThreshold55[tableIndex];
                    break;

                case SensorSize.SS_65:
                    palmThresholdEstimate = (palmThreshold65[tableIndex]);
                    break;

                case SensorSize.SS_72:
                    palmThresholdEstimate = (palmThreshold72[tableIndex]);
                    break;

                case SensorSize.SS_84:
                    palmThresholdEstimate = (palmThreshold84[tableIndex]);
                    break;

                default:
                    throw new System.Exception();
            }
            return palmThresholdEstimate;
        }

        private int get_prwlSmallCells500(int _wires, int _utVal)
        {
                ushort[] _prwlWeighting = { 50, 75, 100, 125, 150, 200, 250, 300 };
                ushort[] _prwlSmall64 = { 325, 250, 250, 225, 125, 125, 100, 100 };
                ushort[] _prwlSmall128 = { 400, 350, 250, 175, 175, 150, 125, 125 };
                ushort[] _prwlSmall256 = { 250, 150, 150, 150, 125, 75, 50, 50 };
                ushort[] _prwl;

                switch (_wires)
                {
                    case 64:
                        _prwl = _prwlSmall64;
                        break;

                    case 128:
                        _prwl = _prwlSmall128;
                        break;

                    case 256:
                    case 384:
                        _prwl = _prwlSmall256;
                        break;

                    default:
                        throw new System.Exception();
                }

                // Apply relative values (1000 = 100%)
                for (var i = 7; i >= 0; i--)
                {
                    if (_prwlWeighting[i] <= _utVal)
                    {
                        return _prwl[i];
                    }
                }

                return _prwl[0];
        }

        private int get_prwlLargeCells500(int _wires, int _utVal)
        {
                ushort[] _prwlWeighting = { 50, 75, 100, 125, 150, 200, 250, 300 };
                ushort[] _prwlLarge64 = { 225, 175, 150, 125, 75, 50, 25, 25 };
                ushort[] _prwlLarge128 = { 150, 125, 125, 75, 75, 50, 25, 25 };
                ushort[] _prwlLarge256 = { 125, 125, 100, 100, 75, 50, 25, 25 };
                ushort[] _prwl;

                switch (_wires)
                {
                    case 64:
                        _prwl = _prwlLarge64;
                        break;

                    case 128:
                        _prwl = _prwlLarge128;
                        break;

                    case 256:
                    case 384:
                        _prwl = _prwlLarge256;
                        break;

                    default:
                        throw new System.Exception();
                 }

                // Apply relative values (1000 = 100%)
                for (var i = 7; i >= 0; i--)
                {
                    if (_prwlWeighting[i] <= _utVal)
                    {
                        return _prwl[i];
                    }
                }

                return _prwl[0];
        }
        private int get_prwlMetalMesh500(int _wires, int _utVal)
        {
                ushort[] _prwlWeighting = { 50, 75, 100, 125, 150, 200, 250, 300 };
                ushort[] _prwlMetal64 = { 110, 85, 70, 60, 60, 50, 40, 40 };
                ushort[] _prwlMetal128 = { 230, 160, 160, 125, 115, 95, 80, 75 };
                ushort[] _prwlMetal256 = { 160, 130, 110, 100, 70, 65, 55, 45 };
                ushort[] _prwlMetal384 = { 160, 130, 110, 100, 70, 65, 55, 45 };
                ushort[] _prwl;
            
                switch (_wires)
                        {
                    case 64:
                        _prwl = _prwlMetal64;
                        break;

                    case 128:
                        _prwl = _prwlMetal128;
                        break;

                    case 256:
                        _prwl = _prwlMetal256;
                        break;

                    case 384:
                        _prwl = _prwlMetal384;
                        break;

                    default:
                        throw new System.Exception();
                }
            
                // Apply relative values (1000 = 100%)
                for (var i = 7; i >= 0; i--)
                {
                    if (_prwlWeighting[i] <= _utVal)
                    {
                        return _prwl[i];
                    }
                }

                return _prwl[0];
        }

        private ushort getInterpolatorBiasEstimate(int _touchUpperThreshold)
        {
            // Do nothing for all controllers apart from the zxy150 MT
            // Default to he existing value
            ushort interpolatorBiasEstimate = touchController.GetConfigParam(230).Value;

            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY150:
                    interpolatorBiasEstimate = getZXY150InterpolatorBiasEstimate(_touchUpperThreshold);
                    break;
            }

            return interpolatorBiasEstimate;
        }

        private ushort getZXY150InterpolatorBiasEstimate(int _touchUpperThreshold)
        {
            ushort zxy150InterpolatorBiasEstimate = 50;

            // Hatched if same all over system
            if (_touchUpperThreshold > 120)
            {
                switch (sensorSize)
                {
                    case SensorSize.SS_10:
                        zxy150InterpolatorBiasEstimate = 45;
                        break;

                    case SensorSize.SS_12:
                        zxy150InterpolatorBiasEstimate = 45;
                        break;

                    case SensorSize.SS_15:
                        zxy150InterpolatorBiasEstimate = 45;
                        break;

                    case SensorSize.SS_19:
                        zxy150InterpolatorBiasEstimate = 40;
                        break;

                    case SensorSize.SS_22:
                        zxy150InterpolatorBiasEstimate = 40;
                        break;

                    case SensorSize.SS_32:
                        zxy150InterpolatorBiasEstimate = 40;
                        break;
                }
            }
            return zxy150InterpolatorBiasEstimate;
        }
        #endregion
        #region Variables
        class ZXY200Settings
        {
            public int pseudoUpperThreshold { get; set; }
        }

        enum SensorSize
        {
            SS_NONE = 0,
            SS_7 = 1,
            SS_10 = 2,
            SS_12 = 3,
            SS_15 = 4,
            SS_19 = 5,
            SS_22 = 6,
            SS_32 = 7,
            SS_46 = 8,
            SS_55 = 9,
            SS_65 = 10,
            SS_72 = 11,
            SS_84 = 12
        }

        ZXY200Settings zxy200Settings;
        SensorSize sensorSize;

        #region SampleStorage
        const int NUM_X_BINS = 80;
        const int NUM_Y_BINS = 48;

        // MT - specific variables
        ushort firstTouchModeSetting;
        ushort firstTouchModeOnMetricMaxValue;
        ushort firstTouchModeOnThreshold;
        ushort firstTouchModeOffMetric;
        ushort firstTouchModeOffThreshold;
        bool ftmOnThreshold_Modified = false;
        bool ftmOffThreshold_Modified = false;

        ushort maxTouches = 1;

        ushort firstTouchModeOnThresholdSafetyMargin = 10;
        float firstTouchModeOffThresholdSafetyMargin = 1.40f;

        const int ZXY200_TOUCH_MINIMUM_VALUE = 2000;
        int retryCount;

        int touchSamplesValid;

        // x values of the sensor are parti
        int[] touchSumX = new int[NUM_X_BINS];
        int[] touchMinX = new int[NUM_X_BINS];
        int[] touchSamplesX = new int[NUM_X_BINS];

        // y values of the sensor are parti
        int[] touchSumY = new int[NUM_Y_BINS];
        int[] touchMinY = new int[NUM_Y_BINS];
        int[] touchSamplesY = new int[NUM_Y_BINS];

        int[] pseudoTouchSignal = new int[6]; // targets run from 1 to 5;
        int[] pseudoTouchX = new int[6];
        int[] pseudoTouchY = new int[6];

        // Pass back estimates that will be used by the calling calss to update the controller
        ushort finalTouchUpperThreshold;
        ushort finalPalmThreshold;
        ushort finalInterpolatorBias;
        ushort finalSwapAxes;
        ushort finalInvertX;
        ushort finalInvertY;
        #endregion
        #endregion
    }
}
