/*
 * Runs a fixed sequence of touch-controller installation checks and shows each outcome in one of
 * nine label rows. An outside timer must call iterateInstallChecks repeatedly after construction;
 * each call does the work of the current state, then normally moves to the next enum value.
 * Readings taken in early states are kept in fields and judged in later ones, so the state order
 * must be kept. Once the tests end, a separate 100 ms form timer runs a small exit sequence that
 * waits for ESC or a held touch. It then builds a text report from the label contents and closes
 * the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bratetor.Comms;
using Bratetor.Utils;
using Bratetor.Widgets;

namespace ZXY200_Config_Tool
{
    public partial class InstallWizardForm : Form
    {
        #region CONSTANTS

        // For testing only, causes immediate failure of all tests.
        private const bool FAIL_ALL = false;

        // Status parameter bit masks.
        private const int STATUS_PALM_REJECT_BIT        = 0b00000001;
        private const int STATUS_INACTIVE_BIT           = 0b00000010;
        private const int STATUS_FIRST_TOUCH_MODE_BIT   = 0b00000100;
        /// <summary>
        /// The only status mask the FAULTS state tests; it is checked against
        /// statusOrSincePrevious, which is read in FIRST_TOUCH_MODE_1.
        /// </summary>
        private const int STATUS_INHIBIT_BIT            = 0b00001000;
        private const int STATUS_TOUCH_ACTIVE_BIT       = 0b00010000;

        #endregion // CONSTANTS

        #region ENUMS

        /// <summary>
        /// Order is significant: the default branch at the end of iterateInstallChecks advances by
        /// adding 1 to the current value, so inserting or reordering members changes the test
        /// sequence. States with no case in the first switch, such as SENSOR_QUIET_1 to
        /// SENSOR_QUIET_3, use up one call doing nothing.
        /// </summary>
        private enum InstallCheckStates
        {
            NULL,
            EQUALISE,
            EQUALISE_WAIT_0,
            EQUALISE_WAIT_1,
            EQUALISE_WAIT_2,
            EQUALISE_WAIT_3,
            SENSOR_DETECTED,
            FULL_SENSOR,
            SENSOR_INTEGRITY,
            SENSOR_QUIET_0,
            SENSOR_QUIET_1,
            SENSOR_QUIET_2,
            SENSOR_QUIET_3,
            SENSOR_QUIET_4,
            FIRST_TOUCH_MODE_0,
            FIRST_TOUCH_MODE_1,
            FIRST_TOUCH_MODE_2,
            FIRST_TOUCH_MODE_3,
            DETECTED_NOISE_LEVEL,
            NOISE_REJECTION,
            FRAME_RATE,
            FAULTS,
            FINISHED,
            START_EXIT_STATE_MACHINE,
            RUNNING_EXIT_STATE_MACHINE
        }

        /// <summary>
        /// Values 1 to 9 follow the display rows top to bottom; clearResult and setResult map each
        /// member to labelTestN of the same number.
        /// </summary>
        private enum InstallCheckTests
        {
            SENSOR_DETECTED = 1,
            FULL_SENSOR,
            SENSOR_INTEGRITY,
            SENSOR_QUIET,
            FIRST_TOUCH_MODE,
            DETECTED_NOISE_LEVEL,
            NOISE_REJECTION,
            FRAME_RATE,
            FAULTS
        }

        #endregion // ENUMS

        #region DATA

        // Controller instance passed in by the caller.
        private ZXYController TouchController;

        // Installation check state machine state.
        private InstallCheckStates installCheckState;

        // Variables used between installation check state machine states.
        private ushort numActiveCells;
        /// <summary>
        /// Wire range bounds read in FULL_SENSOR and reused in SENSOR_INTEGRITY; a count is derived
        /// as last + 1 - first, so first 0 and last 79 give 80 wires.
        /// </summary>
        private ushort connectedWireXFirst;
        private ushort connectedWireXLast;
        private ushort connectedWireYFirst;
        private ushort connectedWireYLast;
        /// <summary>
        /// Saved in FIRST_TOUCH_MODE_1 so FIRST_TOUCH_MODE_2 can write the controller's original
        /// flash setting back after the forced value of 1.
        /// </summary>
        private ushort firstTouchModeSetting;
        /// <summary>
        /// Metric and threshold pairs captured together in FIRST_TOUCH_MODE_2 and compared only
        /// later, in FIRST_TOUCH_MODE_3 and DETECTED_NOISE_LEVEL.
        /// </summary>
        private ushort firstTouchModeOnMetricMaxValue;
        private ushort firstTouchModeOnThreshold;
        private ushort firstTouchModeOffMetric;
        private ushort firstTouchModeOffThreshold;
        /// <summary>
        /// Read once in FIRST_TOUCH_MODE_1; FAULTS tests statusOrSincePrevious against the inhibit
        /// mask.
        /// </summary>
        private Int32 statusOrSincePrevious;
        private Int32 statusAndSincePrevious;

        // State machine to exit form, after tests completed.
        private byte exitStateMachine;
        /// <summary>
        /// Counts 100 ms exit-timer ticks; it is reset to 0 at the end of each wait so the next
        /// wait is timed from zero.
        /// </summary>
        private ushort exitCounter_100ms;

        private DateTime splitTimer1 = DateTime.Now;
        private DateTime splitTimer2 = DateTime.Now;

        #endregion // DATA

        #region MEMBER FUNCTIONS

        /// <summary>
        /// InitializeComponent must run first because startTests writes to the labels it creates.
        /// No controller I/O happens here: the panel stays hidden and the state is only set to
        /// EQUALISE until the first iterateInstallChecks call.
        /// </summary>
        public InstallWizardForm(ZXYController providedTouchController)
        {
            InitializeComponent();

            // Hide panel for now.
            panel1.Visible = false;

            // Controller comms instance.
            TouchController = providedTouchController;

            // Start checking.
            startTests();

        } // End InstallWizardForm()

        // Start the tests.
        private void startTests()
        {
            // Reset results display.
            clearIntegrationTestResults();

            // Start state machine.
            installCheckState = InstallCheckStates.EQUALISE;

        } // End startIntegrationTests().

        // Blank out results of tests so they can be resubmitted.
        private void clearIntegrationTestResults()
        {
            // Reset finished string at the bottom.
            finished_Label.Text = "";

            // The names given here replace the designer's placeholder texts, so these strings are
            // what both the screen and GetTestResultStr show.
            clearResult(InstallCheckTests.SENSOR_DETECTED,      "Sensor Detected");
            clearResult(InstallCheckTests.FULL_SENSOR,          "Full Sensor");
            clearResult(InstallCheckTests.SENSOR_INTEGRITY,     "Sensor Integrity");
            clearResult(InstallCheckTests.SENSOR_QUIET,         "Noise Detection 1");
            clearResult(InstallCheckTests.FIRST_TOUCH_MODE,     "Noise Detection 2");
            clearResult(InstallCheckTests.DETECTED_NOISE_LEVEL, "Noise Detection 3");
            clearResult(InstallCheckTests.NOISE_REJECTION,      "Noise Rejection");
            clearResult(InstallCheckTests.FRAME_RATE,           "Frame Rate");
            clearResult(InstallCheckTests.FAULTS,               "Controller Faults");

        } // End clearIntegrationTestResults()

        /// <summary>
        /// Puts a row back into its pending look: the name is set, the status becomes "..." and the
        /// detail is emptied. An enum value with no matching case is ignored.
        /// </summary>
        private void clearResult(InstallCheckTests testNumber, string testName)
        {
            switch (testNumber)
            {
                case InstallCheckTests.SENSOR_DETECTED:
                    labelTest1_Name.Text = testName;
                    labelTest1_Pass.Text = "...";
                    labelTest1_Result.Text = "";
                    break;

                case InstallCheckTests.FULL_SENSOR:
                    labelTest2_Name.Text = testName;
                    labelTest2_Pass.Text = "...";
                    labelTest2_Result.Text = "";
                    break;

                case InstallCheckTests.SENSOR_INTEGRITY:
                    labelTest3_Name.Text = testName;
                    labelTest3_Pass.Text = "...";
                    labelTest3_Result.Text = "";
                    break;

                case InstallCheckTests.SENSOR_QUIET:
                    labelTest4_Name.Text = testName;
                    labelTest4_Pass.Text = "...";
                    labelTest4_Result.Text = "";
                    break;

                case InstallCheckTests.FIRST_TOUCH_MODE:
                    labelTest5_Name.Text = testName;
                    labelTest5_Pass.Text = "...";
                    labelTest5_Result.Text = "";
                    break;

                case InstallCheckTests.DETECTED_NOISE_LEVEL:
                    labelTest6_Name.Text = testName;
                    labelTest6_Pass.Text = "...";
                    labelTest6_Result.Text = "";
                    break;

                case InstallCheckTests.NOISE_REJECTION:
                    labelTest7_Name.Text = testName;
                    labelTest7_Pass.Text = "...";
                    labelTest7_Result.Text = "";
                    break;

                case InstallCheckTests.FRAME_RATE:
                    labelTest8_Name.Text = testName;
                    labelTest8_Pass.Text = "...";
                    labelTest8_Result.Text = "";
                    break;

                case InstallCheckTests.FAULTS:
                    labelTest9_Name.Text = testName;
                    labelTest9_Pass.Text = "...";
                    labelTest9_Result.Text = "";
                    break;

                default:
                    break;

            } // End switch().

        } // End clearResult()

        /// <summary>
        /// Colour comes from an exact, case-sensitive text match: "PASS", "GOOD" or "OFF" give
        /// green, "FAIL" gives red, and anything else, for example "WARNING" or "...", stays blue.
        /// Unlike clearResult, the row's name label is left as it is.
        /// </summary>
        private void setResult(InstallCheckTests testNumber, string passFailText, string result)
        {
            // Colour strings the way we want.
            Color passFailColor = Color.Blue;
            if (passFailText == "PASS" || passFailText == "GOOD" || passFailText == "OFF")
            {
                passFailColor = Color.Green;
            }
            if (passFailText == "FAIL")
            {
                passFailColor = Color.Red;
            }

            switch (testNumber)
            {
                case InstallCheckTests.SENSOR_DETECTED:
                    labelTest1_Pass.Text = passFailText;
                    labelTest1_Pass.ForeColor = passFailColor;
                    labelTest1_Result.Text = result;
                    break;

                case InstallCheckTests.FULL_SENSOR:
                    labelTest2_Pass.Text = passFailText;
                    labelTest2_Pass.ForeColor = passFailColor;
                    labelTest2_Result.Text = result;
                    break;

                case InstallCheckTests.SENSOR_INTEGRITY:
                    labelTest3_Pass.Text = passFailText;
                    labelTest3_Pass.ForeColor = passFailColor;
                    labelTest3_Result.Text = result;
                    break;

                case InstallCheckTests.SENSOR_QUIET:
                    labelTest4_Pass.Text = passFailText;
                    labelTest4_Pass.ForeColor = passFailColor;
                    labelTest4_Result.Text = result;
                    break;

                case InstallCheckTests.FIRST_TOUCH_MODE:
                    labelTest5_Pass.Text = passFailText;
                    labelTest5_Pass.ForeColor = passFailColor;
                    labelTest5_Result.Text = result;
                    break;

                case InstallCheckTests.DETECTED_NOISE_LEVEL:
                    labelTest6_Pass.Text = passFailText;
                    labelTest6_Pass.ForeColor = passFailColor;
                    labelTest6_Result.Text = result;
                    break;

                case InstallCheckTests.NOISE_REJECTION:
                    labelTest7_Pass.Text = passFailText;
                    labelTest7_Pass.ForeColor = passFailColor;
                    labelTest7_Result.Text = result;
                    break;

                case InstallCheckTests.FRAME_RATE:
                    labelTest8_Pass.Text = passFailText;
                    labelTest8_Pass.ForeColor = passFailColor;
                    labelTest8_Result.Text = result;
                    break;

                case InstallCheckTests.FAULTS:
                    labelTest9_Pass.Text = passFailText;
                    labelTest9_Pass.ForeColor = passFailColor;
                    labelTest9_Result.Text = result;
                    break;

                default:
                    break;

            } // End switch()
        
        } // End setResult()

        // Called from main thread timer, after config form is displayed.
        // This manages a state machine responsible for reading
        // status and control parameters required to run the
        // integration tests.
        public void iterateInstallChecks()
        {
            // First switch: do the current state's work. A state may set installCheckState itself
            // to START_EXIT_STATE_MACHINE, and the second switch then leaves that value alone.
            switch (installCheckState)
            {
                case InstallCheckStates.EQUALISE:

                    // Position panel and display it.
                    int newWidth = (this.Size.Width - panel1.Size.Width) / 2;
                    // The panel is centred horizontally, and its top sits one tenth of the spare
                    // height down; for a 1920x1080 form and the 933x578 panel this gives (493,
                    // 50).
                    int newHeight = (this.Size.Height - panel1.Size.Height) / 10;
                    panel1.Location = new Point(newWidth, newHeight);
                    panel1.Visible = true;

                    // This checks dynamic range and delays until converged.
                    TouchController.ForceEqualization();
                    break;

                // The four wait states only keep the first row showing "Testing..." and use up
                // four calls before the sensor is read.
                case InstallCheckStates.EQUALISE_WAIT_0:
                    setResult(InstallCheckTests.SENSOR_DETECTED, "...", "Testing...");
                    break;

                case InstallCheckStates.EQUALISE_WAIT_1:
                    setResult(InstallCheckTests.SENSOR_DETECTED, "...", "Testing...");
                    break;

                case InstallCheckStates.EQUALISE_WAIT_2:
                    setResult(InstallCheckTests.SENSOR_DETECTED, "...", "Testing...");
                    break;

                case InstallCheckStates.EQUALISE_WAIT_3:
                    setResult(InstallCheckTests.SENSOR_DETECTED, "...", "Testing...");
                    break;

                case InstallCheckStates.SENSOR_DETECTED:
                    // A missing status parameter is treated as 0 active cells, which takes the
                    // failure branch.
                    numActiveCells = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.TouchActiveCells)?.Value ?? 0;
                    if (numActiveCells == (ushort)0)
                    {
                        setResult(InstallCheckTests.SENSOR_DETECTED, "FAIL", "Check flexible cable connections between sensor and controller");
                        // A missing sensor ends the sequence at once; the second switch does not
                        // advance this state, so the next call starts the exit timer and later
                        // rows keep showing "...".
                        installCheckState = InstallCheckStates.START_EXIT_STATE_MACHINE;
                    }
                    else
                    {
                        setResult(InstallCheckTests.SENSOR_DETECTED, "PASS", "Sensor detected OK");
                    }
                    break;

                case InstallCheckStates.FULL_SENSOR:
                    connectedWireXFirst = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.ConnectedWireXFirst).Value;
                    connectedWireXLast = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.ConnectedWireXLast).Value;
                    connectedWireYFirst = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.ConnectedWireYFirst).Value;
                    connectedWireYLast = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.ConnectedWireYLast).Value;
                    // The operands are promoted to int, so a last value below first gives a
                    // negative count rather than wrapping. Only exactly 80 x 48 passes; any other
                    // size, for example 72 x 48, gives the blue WARNING with the measured size in
                    // the text.
                    if (connectedWireXLast + 1 - connectedWireXFirst == 80 && connectedWireYLast + 1 - connectedWireYFirst == 48)
                    {
                        setResult(InstallCheckTests.FULL_SENSOR, "PASS", "80 x 48 wire sensor found");
                    }
                    else
                    {
                        setResult(InstallCheckTests.FULL_SENSOR, "WARNING", "Reduced number of wires detected (" + (connectedWireXLast + 1 - connectedWireXFirst) + "x" + (connectedWireYLast + 1 - connectedWireYFirst) + ")");
                    }
                    break;

                case InstallCheckStates.SENSOR_INTEGRITY:
                    // Expects every cell in the detected wire grid to be active; for 80 x 48 wires
                    // that is 80 * 48 = 3840, which must equal numActiveCells from
                    // SENSOR_DETECTED.
                    if ((connectedWireXLast + 1 - connectedWireXFirst)*(connectedWireYLast + 1 - connectedWireYFirst) == numActiveCells)
                    {
                        setResult(InstallCheckTests.SENSOR_INTEGRITY, "PASS", "Sensor responding OK");
                    }
                    else
                    {
                        setResult(InstallCheckTests.SENSOR_INTEGRITY, "FAIL", "Some parts of the sensor are not working. Check flexible cable connections between sensor and controller");
                    }
                    break;

                // Only sets the row to "Testing...."; the two values read here go into locals that
                // this case does not test.
                case InstallCheckStates.SENSOR_QUIET_0:
                    UInt16 standbyMetricMax = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.StandbyMetricMax).Value;
                    UInt16 noiseLevel       = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.NoiseLevel).Value;
                    setResult(InstallCheckTests.SENSOR_QUIET, "...", "Testing....");
                    break;

                case InstallCheckStates.SENSOR_QUIET_4:
                    UInt16 signedNoiseThreshold = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.NoiseThreshold).Value;
                    UInt16 touchThreshold = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.TouchThreshold).Value;
                    // Fails when either value read here is 4 or more.
                    if (signedNoiseThreshold >= 4 || touchThreshold >= 4)
                    {
                        setResult(InstallCheckTests.SENSOR_QUIET, "FAIL", "Increase air gap between sensor and display, improve grounding, run Basic Setup, increase Touch Threshold");
                    }
                    else
                    {
                        setResult(InstallCheckTests.SENSOR_QUIET, "PASS", "Detected noise levels are OK");
                    }
                    break;

                case InstallCheckStates.FIRST_TOUCH_MODE_0:
                    setResult(InstallCheckTests.FIRST_TOUCH_MODE, "...", "Testing...");
                    break;

                // Takes the status snapshot used later by FAULTS, saves the current
                // FirstTouchMode, then writes 1 between DisableFlashWrite and EnableFlashWrite, in
                // that order.
                case InstallCheckStates.FIRST_TOUCH_MODE_1:
                    statusOrSincePrevious = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.StatusOrSincePrevious).Value;
                    statusAndSincePrevious = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.StatusAndSincePrevious).Value;
                    // Try to enable first touch mode.
                    firstTouchModeSetting = TouchController.GetFlashParam((byte)ZXYController.FlashParameterID.FirstTouchMode).Value;
                    TouchController.DisableFlashWrite();
                    TouchController.SetFlashParam((byte)ZXYController.FlashParameterID.FirstTouchMode, 1);
                    TouchController.EnableFlashWrite();
                    break;

                // Readings are taken one call after mode 1 was written. The saved setting is then
                // written back with the same bracketing, so this state must always follow
                // FIRST_TOUCH_MODE_1.
                case InstallCheckStates.FIRST_TOUCH_MODE_2:
                    // Take another reading.
                    firstTouchModeOnMetricMaxValue = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.FirstTouchOnMetricOverThreshold).Value;
                    firstTouchModeOnThreshold = TouchController.GetFlashParam((byte)ZXYController.FlashParameterID.FirstTouchOnThreshold).Value;
                    firstTouchModeOffMetric = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.FirstTouchOffMetricMax).Value;
                    firstTouchModeOffThreshold = TouchController.GetFlashParam((byte)ZXYController.FlashParameterID.FirstTouchOffThreshold).Value;

                    // Return first touch mode to original setting.
                    TouchController.DisableFlashWrite();
                    TouchController.SetFlashParam((byte)ZXYController.FlashParameterID.FirstTouchMode, firstTouchModeSetting);
                    TouchController.EnableFlashWrite();
                    break;

                // The verdict comes only from values captured in FIRST_TOUCH_MODE_2; a metric
                // equal to its threshold already fails.
                case InstallCheckStates.FIRST_TOUCH_MODE_3:
                    // Take another reading.
                    standbyMetricMax = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.StandbyMetricMax).Value;
                    noiseLevel = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.NoiseLevel).Value;
                    UInt16 maxDelta = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.MeasureMaxDelta).Value;

                    // Now check results to see if pass or fail.
                    if (firstTouchModeOnMetricMaxValue >= firstTouchModeOnThreshold)
                    {
                        setResult(InstallCheckTests.FIRST_TOUCH_MODE, "FAIL", "Increase air gap between sensor and display, improve grounding, run Basic Setup");
                    }
                    else
                    {
                        setResult(InstallCheckTests.FIRST_TOUCH_MODE, "PASS", "Detected noise levels are OK");
                    }
                    break;

                case InstallCheckStates.DETECTED_NOISE_LEVEL:
                    // Uses the off metric and threshold captured in FIRST_TOUCH_MODE_2, and again
                    // equality counts as a failure.
                    if (firstTouchModeOffMetric >= firstTouchModeOffThreshold)
                    {
                        setResult(InstallCheckTests.DETECTED_NOISE_LEVEL, "FAIL", "Increase air gap between sensor and display, improve grounding, run Basic Setup");
                    }
                    else
                    {
                        setResult(InstallCheckTests.DETECTED_NOISE_LEVEL, "PASS", "Detected noise levels are OK");
                    }
                    break;

                case InstallCheckStates.NOISE_REJECTION:
                    int countTotalCells = numActiveCells;
                    int countNoisyCells = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.TouchNoisyCells).Value;
                    // The limit is 5 % of the active cells, truncated to an integer: 3840 cells
                    // give 192, so 193 noisy cells fail. With 0 active cells, a single noisy cell
                    // fails.
                    int countMaxNoisyCells = (int)(0.05 * (double)countTotalCells);
                    if (countNoisyCells > countMaxNoisyCells)
                    {
                        setResult(InstallCheckTests.NOISE_REJECTION, "FAIL", "Increase air gap between sensor and display, improve grounding, run Basic Setup, increase Touch Threshold");
                    }
                    else
                    {
                        setResult(InstallCheckTests.NOISE_REJECTION, "PASS", "Detected noise levels are OK");
                    }
                    break;

                case InstallCheckStates.FRAME_RATE:
                    UInt16 frameRate = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.RawFramesPerSecond).Value;
                    // Any rate below 200 fails; exactly 200 passes.
                    if (frameRate < 200)
                    {
                        setResult(InstallCheckTests.FRAME_RATE, "FAIL", "Increase air gap between sensor and display, improve grounding, run Basic Setup, increase Touch Threshold");
                    }
                    else
                    {
                        setResult(InstallCheckTests.FRAME_RATE, "PASS", "Frame rate is OK");
                    }
                    break;

                case InstallCheckStates.FAULTS:
                    int bitMask;
                    bitMask = STATUS_INHIBIT_BIT;

                    // Test results.
                    if ((statusOrSincePrevious & bitMask) == 0)
                    {
                        setResult(InstallCheckTests.FAULTS, "PASS", "No controller faults found");
                    }
                    else
                    {
                        setResult(InstallCheckTests.FAULTS, "FAIL", "Increase air gap between sensor and display, improve grounding, run Basic Setup, increase Touch Threshold");
                    }
                    break;

                // Sends the state machine into the exit path; the next call starts the exit timer.
                case InstallCheckStates.FINISHED:
                    installCheckState = InstallCheckStates.START_EXIT_STATE_MACHINE;      
                    break;

                case InstallCheckStates.START_EXIT_STATE_MACHINE:
                    startExitStateMachine();
                    break;

                case InstallCheckStates.RUNNING_EXIT_STATE_MACHINE:
                    // Wait here while exit state machine completes.
                    break;

                default:
                    break;
            }

            // Determine which is next state.
            switch (installCheckState)
            {
                // NULL is sent straight to RUNNING_EXIT_STATE_MACHINE, so a state machine that was
                // never started stays idle rather than running tests.
                case InstallCheckStates.NULL:
                    installCheckState = InstallCheckStates.RUNNING_EXIT_STATE_MACHINE;
                    break;

                case InstallCheckStates.START_EXIT_STATE_MACHINE:
                    // Don't advance, we already changed state.
                    break;

                case InstallCheckStates.RUNNING_EXIT_STATE_MACHINE:
                    // Don't advance, we're now in a separate timer-driven state machine.
                    break;

                default:
                    // Normal advance to the next enum value, which makes the enum order the
                    // running order of the tests.
                    installCheckState += 1;
                    break;
            }

        } // End iterateInstallChecks()

        /// <summary>
        /// Switches the main state to RUNNING_EXIT_STATE_MACHINE, which leaves iterateInstallChecks
        /// idle from then on. Further progress comes only from the 100 ms ticks of
        /// timer_ExitStateMachineTimer, handled by timer_runExitStateMachine.
        /// </summary>
        private void startExitStateMachine()
        {
            timer_ExitStateMachineTimer.Enabled = true;
            timer_ExitStateMachineTimer.Interval = 100;
            timer_ExitStateMachineTimer.Tick += new EventHandler(timer_runExitStateMachine);

            // Kick off state machine.
            exitStateMachine = 1;

            // Set main state machine.
            installCheckState = InstallCheckStates.RUNNING_EXIT_STATE_MACHINE;

        } // End startExitStateMachine()

        // Called from subsequent state machine when all tests complete.
        // This state machine waits for the user to remove their finger
        // from the sensor before allowing exit to normal config tool.
        private void timer_runExitStateMachine(Object sender, EventArgs e)
        {
            // Increment counter for timing delays etc.
            exitCounter_100ms += 1;

            ZXYController.StatusParameter param;

            // Sequence: step 1 turns the heading green; step 2 waits until about 3 s of ticks have
            // passed since the timer started; step 3 waits for a held touch. A value outside 1 to
            // 3 does nothing.
            switch (exitStateMachine)
            {
                case 1:
                    panel1.ForeColor = Color.Green;
                    label1.ForeColor = Color.Green;
                    label1.Text = "Integration Tests Complete";
                    exitStateMachine += 1;
                    break;

                case 2:

                    // Wait for three seconds to avoid instant exit.
                    if (exitCounter_100ms >= 30)
                    {
                        finished_Label.Text = "Tests completed, press \"ESC\" key or touch and hold to exit";
                        exitCounter_100ms = 0;
                        exitStateMachine += 1;
                    }
                    break;

                case 3:

                    // The counter rises on every tick and is reset whenever no tip is reported or
                    // the parameter is missing. Exit therefore needs 20 ticks in a row with touch,
                    // about 2 s; a single tick with no touch during the hold restarts the count.
                    param = TouchController.GetStatusParam((byte)ZXYController.StatusParameterID.ActiveTipCountLast100ms);
                    if (param != null)
                    {
                        if (param.Value > 0)
                        {
                            // If touch has been active for 2 seconds,
                            // do the exit.
                            if (exitCounter_100ms >= 20)
                            {
                                timer_ExitStateMachineTimer.Enabled = false;

                                exitForm();
                            }
                        }
                        else
                        {
                            // Reset timeout count.
                            exitCounter_100ms = 0;
                        }
                    }
                    else
                    {
                        // Reset timeout count.
                        exitCounter_100ms = 0;
                    }
                    break;

            } // End switch().

        } // End timer_runExitStateMachine()

        /// <summary>
        /// Wired to the form's KeyDown in the designer. ESC exits at any time, even while tests are
        /// still running.
        /// </summary>
        public void InstallWizardForm_KeyDown(Object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Escape)
            {
                exitForm();
            }

        } // End InstallWizardForm_KeyDown()

        /// <summary>
        /// A report is built only if the main state reached RUNNING_EXIT_STATE_MACHINE; pressing
        /// ESC earlier just closes the form. In the PRODUCTION_TEST customization the clipboard
        /// prompt is skipped, but the report string is still built.
        /// </summary>
        private void exitForm()
        {
            // Cancel timer.
            timer_ExitStateMachineTimer.Enabled = false;
            string testResults = "";
            // Result test report and close form.
            if (installCheckState == InstallCheckStates.RUNNING_EXIT_STATE_MACHINE)
            {
                testResults = GetTestResultStr();
                if (Customizations.Customization != Customizations.ID.PRODUCTION_TEST)
                {
                    //Ask to copy to clipboard
                    CopyToClipboardOption(testResults);
                }
                this.Close();
            }
            else
            {
                // Close form anyway, even if test incomplete.
                this.Close();
            }

        } // End exitForm()

        private void CopyToClipboardOption(string stringToBeCopied)
        {
            DialogResult result;
            // The second button, Cancel, is the default, so pressing Enter does not copy; only an
            // OK answer puts the text on the clipboard.
            result = MessageBox.Show("Would you like to copy the results to the clipboard?\n", "Integration Tests", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.OK)
            {
                Clipboard.SetText(stringToBeCopied);
            }
        }

        /// <summary>
        /// The report reads text straight from the labels, so it shows whatever the screen shows at
        /// exit, including "..." rows for tests that never ran.
        /// </summary>
        public string GetTestResultStr()
        {
            string strTestResults;
            string customId;
            strTestResults = "Results of the ZXY200 Controller Integration Tests\r\n";
            customId = TouchController.GetVersionStringId(0x03); // This returns the id (number as a string) of the custom firmware build
            // Version ids map to report lines as 0x02 hardware, 0x01 firmware and 0x00 bootloader,
            // matching the labels written next to them.
            strTestResults += "Hardware: " + TouchController.GetVersionStringId(0x02) + "\r\n";
            strTestResults += "Firmware: " + TouchController.GetVersionStringId(0x01) + "\r\n";
            if (!customId.Equals("1"))
            {
                // Only report the customization for custom firmware builds.
                strTestResults += "Customization: " + customId + "\r\n";
            }
            strTestResults += "Bootloader: " + TouchController.GetVersionStringId(0x00) + "\r\n";
            strTestResults += "ControllerID: " + TouchController.CommsPort.uniqueCPU_Id + "\r\n\r\n";
            strTestResults += labelTest1_Name.Text + ":\t" + labelTest1_Pass.Text + "\t" + labelTest1_Result.Text + "\r\n";
            // Rows 2 and 8 get a second tab after the name, which moves their status one tab stop
            // further right than the other rows. Blank lines after rows 3 and 7 split the report
            // into three groups.
            strTestResults += labelTest2_Name.Text + ":\t\t" + labelTest2_Pass.Text + "\t" + labelTest2_Result.Text + "\r\n";
            strTestResults += labelTest3_Name.Text + ":\t" + labelTest3_Pass.Text + "\t" + labelTest3_Result.Text + "\r\n\r\n";
            strTestResults += labelTest4_Name.Text + ":\t" + labelTest4_Pass.Text + "\t" + labelTest4_Result.Text + "\r\n";
            strTestResults += labelTest5_Name.Text + ":\t" + labelTest5_Pass.Text + "\t" + labelTest5_Result.Text + "\r\n";
            strTestResults += labelTest6_Name.Text + ":\t" + labelTest6_Pass.Text + "\t" + labelTest6_Result.Text + "\r\n";
            strTestResults += labelTest7_Name.Text + ":\t" + labelTest7_Pass.Text + "\t" + labelTest7_Result.Text + "\r\n\r\n";
            strTestResults += labelTest8_Name.Text + ":\t\t" + labelTest8_Pass.Text + "\t" + labelTest8_Result.Text + "\r\n";
            strTestResults += labelTest9_Name.Text + ":\t" + labelTest9_Pass.Text + "\t" + labelTest9_Result.Text + "\r\n";
            return strTestResults;
        }

        #endregion // MEMBER FUNCTIONS
    }
}
