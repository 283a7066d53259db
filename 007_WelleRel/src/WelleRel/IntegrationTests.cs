/*
 * Runs a fixed sequence of touch sensor tests against a controller as a state machine, doing one
 * step per call. The base class holds the tests keyed by test id, puts their panels on screen,
 * builds the result report and writes results and details into tests by id. The subclass registers
 * tests for the controller type, does the current state's reads and checks in
 * runStateMachineForIntegrationTests, then calls GetNextState to advance eState or to hold it
 * while stateDownCounter counts down. initStateMachine must be called before the first step.
 * Values read in early states, such as wire ranges, cell counts and noise metrics, are kept in
 * fields for later states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Models;

namespace WelleRel
{
    /// <summary>
    /// Base for controller-specific test runs: subclasses fill tests and drive eState, and this
    /// class shows the tests and records results into them by id.
    /// </summary>
    public abstract class IntegrationTests
    {
        /// <summary>
        /// In the subclass shown, neither NULL nor COMPLETE is registered as a test, so real test
        /// ids start at 1.
        /// </summary>
        protected class BaseTestIds
        {
            public const int NULL = 0;
            public const int COMPLETE = 255;
        };
        public class BaseStates
        {
            public const int NULL = 0;
            public const int COMPLETE = 255;
            // the end states the controller-specific state machines stop in (the form closes the tests on 255)
            public const int DONE_SM = COMPLETE;
            public const int FAIL_ALL = COMPLETE;
        };

        /// <summary>
        /// When true, every result state reports its fail or warning outcome, and the
        /// sensor-detected state goes on to later states instead of ending the run.
        /// </summary>
        protected bool FAIL_ALL = false;

        /// <summary>
        /// Starts at 0 (NULL), which the subclass's switch does not handle, so initStateMachine
        /// must set a start state before the first step.
        /// </summary>
        protected int eState;
        /// <summary>
        /// Number of extra calls the current state is held for; while it is above zero each step
        /// re-runs the same state and decrements it, and setResult tags comments with it.
        /// </summary>
        protected int stateDownCounter;

        /// <summary>
        /// Every id passed to setResult or setTestDebugDetail must be a key here.
        /// </summary>
        protected Dictionary<int, IntegrationTest> tests;

        public abstract void initStateMachine();
        /// <summary>
        /// Does one step and returns the resulting state; callers repeat it until it returns
        /// COMPLETE.
        /// </summary>
        public abstract int runStateMachineForIntegrationTests(ref Panel _panel);

        /// <summary>
        /// Needs tests to be filled by the subclass constructor first.
        /// </summary>
        public void initDisplay(Panel _panel)
        {
            foreach (IntegrationTest lTest in tests.Values)
            {
                _panel.Controls.Add(lTest.panel);
                lTest.setVisible(true);
            }
        }

        /// <summary>
        /// Each test's report text is preceded by CRLF, so the string starts with a line break and
        /// has one block per test in the dictionary's enumeration order.
        /// </summary>
        public string GetTestResultString()
        {
            StringBuilder sb = new StringBuilder("");
            foreach (IntegrationTest lTest in tests.Values)
            {
                sb.Append("\r\n");
                sb.Append(lTest.getReportText());
            }

            return sb.ToString();
        }
        public IntegrationTestDetails[] GetTestResults()
        {
            // Sized to tests.Count and filled in the same enumeration order as
            // GetTestResultString.
            IntegrationTestDetails[] lTestResults = new IntegrationTestDetails[tests.Count];

            int lTestindex = 0;
            foreach (IntegrationTest lTest in tests.Values)
            {
                lTestResults[lTestindex] = lTest.GetTestResult();
                lTestindex++;
            }

            return lTestResults;
        }

        protected void setResult(int _testId, string _resultString, string _commentString)
        {
            // During a held state the remaining count is appended in two digits, e.g. a counter of
            // 3 gives "Equalizing sensor ... (03)", so the display counts down over repeated
            // calls.
            if(stateDownCounter > 0)
                _commentString += " (" + stateDownCounter.ToString("D2") + ")";

            // An unregistered id logs the exception and asks the application to exit; this method
            // then returns normally and the caller's step carries on.
            try
            {
                IntegrationTest lTest = tests[_testId];

                lTest.setTestResult(_resultString);
                lTest.setTestComment(_commentString);
            }
            catch(KeyNotFoundException lEx)
            {
                ElroNia.ConsoleWrite("setResult: key not found ("+lEx+")", false);
                Application.Exit();
            }
        }

        protected void setTestDebugDetail(int _testId, string _detail)
        {
            // Prefixed with CRLF and a tab so each detail becomes an indented line in the report.
            string lReportDetail = "\r\n\t"+_detail;
            try
            {
                tests[_testId].setDebugDetail(lReportDetail);
            }
            catch (KeyNotFoundException lEx)
            {
                ElroNia.ConsoleWrite("setTestDebugDetail: key not found (" + lEx + ")", false);
                Application.Exit();
            }
        }
    }

    /// <summary>
    /// ZXY500 controllers get a shorter sequence than the other accepted types, both in registered
    /// tests and in state transitions.
    /// </summary>
    public class IntegrationTests_MT : IntegrationTests
    {
        /// <summary>
        /// All status and config reads and writes go through this controller, which is set once in
        /// the constructor.
        /// </summary>
        private TouchController touchController = null;

        /// <summary>
        /// GetNextState moves from this state to COMPLETE, and ZXY500 jumps straight here after
        /// noise detection 1.
        /// </summary>
        private const int FINAL_STATE = States.ZXY200_FRAME_RATE;

        /// <summary>
        /// Hold counts for EQUALISE_WAIT, counted in calls to the step method: ZXY500 uses 5,
        /// ZXY300 10 and every other type 2.
        /// </summary>
        private const int EQUALISE_SECONDS = 2;
        private const int EQUALISE_SECONDS_ZXY300 = 10;

        private const int EQUALISE_SECONDS_ZXY500 = 5;
        /// <summary>
        /// Hold count for ZXY200_NOISE_DETECTION_1_WAIT.
        /// </summary>
        private const int NOISE_DETECTION_1_WAIT_SECONDS = 3;

        private const int MT_SCANNED_DATA_TEST_WAIT_SECONDS = 10;

        private const int STATUS_INHIBIT_BIT = 0x08;

        #region EXISTING_TEMP_CODES

        /// <summary>
        /// Test ids are numbered apart from states; several states can write to one test, e.g. all
        /// noise detection 2 states report to ZXY200_NOISE_DETECTION_2.
        /// </summary>
        private class TestId : BaseTestIds
        {
            public const int MT_SENSOR_DETECTED = 1;

            public const int ZXY200_SENSOR_INTEGRITY = 2;
            public const int ZXY200_NOISE_DETECTION_1 = 3;
            public const int ZXY200_NOISE_DETECTION_2 = 4;
            public const int ZXY200_NOISE_DETECTION_3 = 5;
            public const int ZXY200_NOISE_REJECTION = 6;
            public const int ZXY200_FRAME_RATE = 7;
        };

        /// <summary>
        /// States run from 1 to 15 and GetNextState mostly steps by one, so these values must stay
        /// consecutive and in test order.
        /// </summary>
        private class States : BaseStates
        {
            public const int EQUALISE = 1;
            public const int EQUALISE_WAIT = 2;

            public const int ZXY200_SENSOR_DETECTED = 3;
            public const int ZXY200_SENSOR_INTEGRITY = 4;

            public const int ZXY200_NOISE_DETECTION_1_PREP = 5;
            public const int ZXY200_NOISE_DETECTION_1_WAIT = 6;
            public const int ZXY200_NOISE_DETECTION_1_RESULT = 7;

            public const int ZXY200_NOISE_DETECTION_2_STEP0 = 8;
            public const int ZXY200_NOISE_DETECTION_2_STEP1 = 9;
            public const int ZXY200_NOISE_DETECTION_2_STEP2 = 10;
            public const int ZXY200_NOISE_DETECTION_2_STEP3 = 11;

            public const int ZXY200_NOISE_DETECTION_2_RESULT = 12;

            public const int ZXY200_NOISE_DETECTION_3 = 13;

            public const int ZXY200_NOISE_REJECTION = 14;

            public const int ZXY200_FRAME_RATE = 15;
        };

        /// <summary>
        /// Read in ZXY200_SENSOR_DETECTED and reused by the integrity and noise rejection states,
        /// so those states depend on it having run first.
        /// </summary>
        private ushort connectedWireXFirst;
        private ushort connectedWireXLast;
        private ushort connectedWireYFirst;
        private ushort connectedWireYLast;
        private ushort numActiveRows;
        private ushort numActiveColumns;
        private uint numActiveCells;

        /// <summary>
        /// Counts of public and private status values the controller reports; they gate reading
        /// values at higher indexes.
        /// </summary>
        private ushort numStatusParams;
        private ushort numPrivateStatusParams;

        /// <summary>
        /// Original value of config 9, saved so STEP3 can restore it after the test overrides it.
        /// </summary>
        private ushort firstTouchModeSetting;
        private ushort firstTouchModeOnMetricMaxValue;
        private ushort firstTouchModeOnThreshold;

        /// <summary>
        /// Collected across the noise detection 2 states and compared in
        /// ZXY200_NOISE_DETECTION_2_RESULT and ZXY200_NOISE_DETECTION_3.
        /// </summary>
        private ushort firstTouchModeOffMetricWhite;
        private ushort firstTouchModeOffMetricBlack;
        private ushort FTMOffMValueMax;
        private ushort firstTouchModeOffThreshold;

        private ushort statusOrSincePrevious;
        private ushort statusAndSincePrevious;

        /// <summary>
        /// Tests are added in display order; the ZXY500 branch registers only
        /// ZXY200_NOISE_DETECTION_1, which matches GetNextState skipping the other noise states, so
        /// setResult never gets an unregistered id.
        /// </summary>
        public IntegrationTests_MT(TouchController _touchController) : base()
        {
            touchController = _touchController;

            tests = new Dictionary<int, IntegrationTest>();

            tests.Add(TestId.MT_SENSOR_DETECTED, new IntegrationTest("Sensor Detected"));
            tests.Add(TestId.ZXY200_SENSOR_INTEGRITY, new IntegrationTest("Sensor Integrity"));

            //cosmetic padding:
            IntegrationTest.addPadding();

            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
            {
                tests.Add(TestId.ZXY200_NOISE_DETECTION_1, new IntegrationTest("Noise Detection"));
            }
            else
            {
                tests.Add(TestId.ZXY200_NOISE_DETECTION_1, new IntegrationTest("Noise Detection 1"));
                tests.Add(TestId.ZXY200_NOISE_DETECTION_2, new IntegrationTest("Noise Detection 2"));
                tests.Add(TestId.ZXY200_NOISE_DETECTION_3, new IntegrationTest("Noise Detection 3"));
                tests.Add(TestId.ZXY200_NOISE_REJECTION, new IntegrationTest("Noise Rejection"));
            }

            //cosmetic padding:
            IntegrationTest.addPadding();

            tests.Add(TestId.ZXY200_FRAME_RATE, new IntegrationTest("Frame rate"));
        }

        /// <summary>
        /// Sets the start state for the four accepted controller types; any other type throws and
        /// leaves no runnable state.
        /// </summary>
        public override void initStateMachine()
        {
            TouchController.TouchControllerType tcType = touchController.touchControllerType;
            if (tcType == TouchController.TouchControllerType.ZXY100 ||
                     tcType == TouchController.TouchControllerType.ZXY300 ||
                     tcType == TouchController.TouchControllerType.ZXY500 ||
                     tcType == TouchController.TouchControllerType.ZXYTSTICK)
            {
                eState = States.EQUALISE;
            }
            else
            {
                throw new System.Exception();
            }
        }

        public override int runStateMachineForIntegrationTests(ref Panel _panel)
        {
            // Reused in the integrity state for both the full and the core expected cell counts.
            uint lMaxCellsCore = 0;

            switch (eState)
            {
                case States.EQUALISE:

                    // GetNextState then enters EQUALISE_WAIT with its hold count.
                    touchController.ForceEqualization(); ;
                    break;

                case States.EQUALISE_WAIT:
                    // Re-runs once per held call; with a count of 2 it shows "(02)", then "(01)",
                    // then no suffix before moving on, so the wait spans count + 1 calls.
                    setResult(TestId.MT_SENSOR_DETECTED, "...", "Equalizing sensor ...");
                    break;

                case States.ZXY200_SENSOR_DETECTED:

                    numActiveCells = touchController.GetStatusValue(7).Value;

                    // Status 56 holds the upper 16 bits of the cell count and is read only when
                    // more than 56 status values are reported, e.g. a low part of 3000 and an
                    // upper part of 1 give 3000 + 65536 = 68536.
                    byte invalidCount = 7 + 49;
                    numStatusParams = touchController.GetStatusValue(16).Value;

                    // upper 16 bits of the active cell count
                    if (numStatusParams > invalidCount)
                    {
                        numActiveCells += (touchController.GetStatusValue(56).Value * (1u << 16));
                    }

                    connectedWireXFirst = touchController.GetStatusValue(8).Value;
                    connectedWireXLast = touchController.GetStatusValue(9).Value;
                    // Inclusive wire range: first 0 and last 63 give 64 columns.
                    numActiveColumns = (ushort)(1 + connectedWireXLast - connectedWireXFirst);

                    connectedWireYFirst = touchController.GetStatusValue(10).Value;
                    connectedWireYLast = touchController.GetStatusValue(11).Value;
                    numActiveRows = (ushort)(1 + connectedWireYLast - connectedWireYFirst);

                    // parameters below are only added in ZXY Firmware 2.1

                    numPrivateStatusParams = touchController.GetStatusValue(237).Value;

                    // Private status values are checked as if numbered downward from 255, so index
                    // 217 is read only when more than 38 are reported; the wire counts are written
                    // to the controller for the noise detection 1 limits.
                    byte invalidCount2 = 217;
                    if (numPrivateStatusParams > 255 - invalidCount2)
                    {
                        touchController.NumberOfWiresX = touchController.GetStatusValue(218).Value;
                        touchController.NumberOfWiresY = touchController.GetStatusValue(217).Value;
                    }

                    //Sensor Detected:
                    if (FAIL_ALL || numActiveCells == 0)
                    {
                        // With no active cells the state jumps to COMPLETE, ending the run with
                        // later tests untouched; under FAIL_ALL it breaks out first, so
                        // GetNextState continues with the integrity state.
                        setResult(TestId.MT_SENSOR_DETECTED, "FAIL", "Check flexible cable connections between sensor and controller");

                        if (FAIL_ALL)
                            break;

                        eState = States.COMPLETE;
                    }
                    else
                    {
                        setResult(TestId.MT_SENSOR_DETECTED, "PASS", "Sensor detected (" + numActiveColumns + "x" + numActiveRows + " wires)");
                        setTestDebugDetail(TestId.MT_SENSOR_DETECTED, "#ActiveCells=" + numActiveCells + " " + numActiveColumns + "x" + numActiveRows + " wire sensor found");
                    }

                    break;
                case States.ZXY200_SENSOR_INTEGRITY://XY only

                    // Full-sensor expectation in uint, e.g. 64 x 48 wires expect 3072 cells; only
                    // an exact match passes.
                    lMaxCellsCore = (uint)numActiveColumns * (uint)numActiveRows;
                    string lDebugDetails = "X= " + connectedWireXFirst + "..." + connectedWireXLast + ", Y="+connectedWireYFirst + ".." +connectedWireYLast+"\n\t#ActiveCells=" + numActiveCells + "/" + lMaxCellsCore;

                    if (!FAIL_ALL && lMaxCellsCore == numActiveCells)
                    {
                        setResult(TestId.ZXY200_SENSOR_INTEGRITY, "PASS", "Sensor responding OK");
                    }
                    else
                    {
                        // Stays FAIL unless the core check below matches, which turns it into
                        // WARNING.
                        string lIntegrityResult = "FAIL";

                        TouchController.StatusValue lStatusValue = null;

                        byte invalidCount3 = 212;
                        if (numPrivateStatusParams > 255 - invalidCount3)
                        {
                            lStatusValue = touchController.GetStatusValue(212);
                            if (lStatusValue != null)
                            {

                                // Core cell count uses the same low and high split as the active
                                // cell count, with status 212 and status 57.
                                uint lCellsCoreActual = lStatusValue.Value;

                                // parameters below are only added in ZXY Firmware 2.1
                                byte invalidCount5 = 7 + 50;
                                if (numStatusParams > invalidCount5)
                                {
                                    lCellsCoreActual += (touchController.GetStatusValue(57).Value * (1u << 16));
                                }

                                // The core excludes the outer wire on each side, e.g. 64 x 48
                                // wires expect 62 x 46 = 2852 core cells.
                                uint lExpectedCellsCore = (uint)numActiveColumns - 2;
                                uint lExpectedRowsCore = (uint)numActiveRows - 2;

                                //because a max of 160x96 cells in array are recorded and processed:
                                if (lExpectedCellsCore > 160u)
                                {
                                    uint lBarrelMultiple = ((uint)(numActiveColumns - 1)) / 160u;
                                    lExpectedCellsCore -= 2 * lBarrelMultiple;
                                }

                                if (lExpectedRowsCore > 96u)
                                {
                                    uint lBarrelMultiple = ((uint)(numActiveRows - 1)) / 96u;
                                    lExpectedRowsCore -= 2 * lBarrelMultiple;
                                }

                                lMaxCellsCore = lExpectedCellsCore * lExpectedRowsCore;


                                // A matching core count turns the result into WARNING and adds the
                                // core figures to the details.
                                if (!FAIL_ALL && lCellsCoreActual == lMaxCellsCore)
                                {
                                    lIntegrityResult = "WARNING";

                                    lDebugDetails += "\n\t#ActiveCellsCore=" + lCellsCoreActual + "/" + lMaxCellsCore;
                                }
                            }
                        }

                        // parameters below are only added in ZXY Firmware 2.1
                        byte invalidCount4 = 209;
                        // A nonzero count of inactive wires in either direction sets FAIL,
                        // overriding any WARNING from the core check.
                        if (numPrivateStatusParams > 255 - invalidCount4)
                        {
                            ushort lNumInactiveWiresX = 0;
                            lStatusValue = touchController.GetStatusValue(209);
                            if (lStatusValue != null)
                            {
                                lNumInactiveWiresX = lStatusValue.Value;
                            }

                            lDebugDetails += "\n\tinactiveWires_X=";
                            if (lNumInactiveWiresX == 0)
                            {
                                lDebugDetails += "NONE";
                            }
                            else
                            {
                                lIntegrityResult = "FAIL";
                                // Status 211 is read once per inactive X wire and each value
                                // appended in two digits; a null read ends the list early.
                                for (int i = 0; i < lNumInactiveWiresX; i++)
                                {
                                    lStatusValue = touchController.GetStatusValue(211);
                                    if (lStatusValue == null)
                                    {
                                        break;
                                    }
                                    lDebugDetails += lStatusValue.Value.ToString("D2") + ", ";
                                }
                            }

                            ushort lNumInactiveWiresY = 0;
                            lStatusValue = touchController.GetStatusValue(208);
                            if (lStatusValue != null)
                            {
                                lNumInactiveWiresY = lStatusValue.Value;
                            }

                            lDebugDetails += "\n\tinactiveWires_Y=";
                            if (lNumInactiveWiresY == 0)
                            {
                                lDebugDetails += "NONE";
                            }
                            else
                            {
                                lIntegrityResult = "FAIL";
                                // Same listing for Y wires, using status 210.
                                for (int j = 0; j < lNumInactiveWiresY; j++)
                                {
                                    lStatusValue = touchController.GetStatusValue(210);
                                    if (lStatusValue == null)
                                    {
                                        break;
                                    }
                                    lDebugDetails += lStatusValue.Value.ToString("D2") + ", ";
                                }

                            }
                        }

                        // The same message is used for WARNING and FAIL.
                        setResult(TestId.ZXY200_SENSOR_INTEGRITY, lIntegrityResult, "Some parts of the sensor are not working.\nCheck flexible cable connections between sensor and controller");

                    }

                    // Details are written for a pass as well.
                    setTestDebugDetail(TestId.ZXY200_SENSOR_INTEGRITY, lDebugDetails);
                    break;
                case States.ZXY200_NOISE_DETECTION_1_PREP:
                    // Both values are read and not kept before the wait starts.
                    touchController.GetStatusValue(13);
                    touchController.GetStatusValue(14);
                    setResult(TestId.ZXY200_NOISE_DETECTION_1, "...", "Testing....");
                    break;
                case States.ZXY200_NOISE_DETECTION_1_WAIT:
                    setResult(TestId.ZXY200_NOISE_DETECTION_1, "...", "Testing....");
                    break;
                case States.ZXY200_NOISE_DETECTION_1_RESULT:

                    // Live rows come from status 4 and columns from status 5; the wire counts used
                    // below come from status 218 and 217 when available, otherwise from whatever
                    // the controller already held.
                    int rows = touchController.GetStatusValue(4).Value;
                    int cols = touchController.GetStatusValue(5).Value;

                    const uint ALLOWABLE_PERCENTAGE_OF_SENSOR_WIRES_IN_NOISE = 10;

                    // Limit is 10% of wires rounded down, e.g. 64 wires give 6, and 6 live columns
                    // already fail because the check uses >=.
                    uint lMaxLiveCols = (uint)touchController.NumberOfWiresX * ALLOWABLE_PERCENTAGE_OF_SENSOR_WIRES_IN_NOISE / 100u;
                    uint lMaxLiveRows = (uint)touchController.NumberOfWiresY * ALLOWABLE_PERCENTAGE_OF_SENSOR_WIRES_IN_NOISE / 100u;

                    // noise acceptance criteria: live rows and columns stay below the allowed proportion of wires
                    if (FAIL_ALL || cols >= lMaxLiveCols || rows >= lMaxLiveRows)
                    {
                        setResult(TestId.ZXY200_NOISE_DETECTION_1, "FAIL", "Increase air gap between sensor and display, improve grounding,\nrun Basic Setup");
                    }
                    else
                    {
                        setResult(TestId.ZXY200_NOISE_DETECTION_1, "PASS", "Detected noise levels are OK");
                    }


                    setTestDebugDetail(TestId.ZXY200_NOISE_DETECTION_1, "#LiveRows=" + rows + "/" + lMaxLiveRows + ", #LiveCols=" + cols + "/" + lMaxLiveCols);
                    break;

                case States.ZXY200_NOISE_DETECTION_2_STEP0:
                    setResult(TestId.ZXY200_NOISE_DETECTION_2, "...", "Testing...");
                    break;

                case States.ZXY200_NOISE_DETECTION_2_STEP1:

                    statusOrSincePrevious = touchController.GetStatusValue(13).Value;
                    statusAndSincePrevious = touchController.GetStatusValue(14).Value;

                    // Config 9 is saved, then set to 1 between disabling and re-enabling flash
                    // writes; STEP3 writes the saved value back the same way, so config 9 is only
                    // restored when STEP3 runs.
                    firstTouchModeSetting = touchController.GetConfigParam(9).Value;
                    touchController.DisableFlashWrite();
                    touchController.SetConfigParam(9, 1);// FTM IDLE
                    touchController.EnableFlashWrite();
                    break;
                case States.ZXY200_NOISE_DETECTION_2_STEP2:
                    // measure metric in white mode
                    firstTouchModeOffMetricWhite = touchController.GetStatusValue(249).Value;

                    // change colour to black
                    _panel.BackColor = System.Drawing.Color.Black;

                    break;
                case States.ZXY200_NOISE_DETECTION_2_STEP3:

                    // On metric and threshold feed detection 2; off metrics and threshold feed
                    // detection 3.
                    firstTouchModeOnMetricMaxValue = touchController.GetStatusValue(228).Value;
                    firstTouchModeOnThreshold = touchController.GetConfigParam(238).Value;

                    // measure metric in black mode
                    firstTouchModeOffMetricBlack = touchController.GetStatusValue(249).Value;
                    firstTouchModeOffThreshold = touchController.GetConfigParam(237).Value;

                    // restore the original first touch mode
                    touchController.DisableFlashWrite();
                    touchController.SetConfigParam(9, firstTouchModeSetting);
                    touchController.EnableFlashWrite();
                    break;

                case States.ZXY200_NOISE_DETECTION_2_RESULT:

                    // change colour back to white
                    _panel.BackColor = System.Drawing.Color.White;

                    // These values are read and not kept.
                    touchController.GetStatusValue(13);
                    touchController.GetStatusValue(14);
                    touchController.GetStatusValue(223);

                    // Larger of the two metrics, e.g. white 40 and black 55 give 55; detection 3
                    // compares it in the next state.
                    FTMOffMValueMax = firstTouchModeOffMetricWhite;
                    if (firstTouchModeOffMetricBlack > firstTouchModeOffMetricWhite)
                    {
                        FTMOffMValueMax = firstTouchModeOffMetricBlack;
                    }

                    // Fails when the on metric reaches its threshold, equality included.
                    if (FAIL_ALL || firstTouchModeOnMetricMaxValue >= firstTouchModeOnThreshold)
                    {
                        setResult(TestId.ZXY200_NOISE_DETECTION_2, "FAIL", "Increase air gap between sensor and display, improve grounding,\nrun Basic Setup");
                    }
                    else
                    {
                        setResult(TestId.ZXY200_NOISE_DETECTION_2, "PASS", "Detected noise levels are OK");
                    }

                    setTestDebugDetail(TestId.ZXY200_NOISE_DETECTION_2, "FTM_OnMax=" + firstTouchModeOnMetricMaxValue + "/" + firstTouchModeOnThreshold);
                    break;

                case States.ZXY200_NOISE_DETECTION_3:

                    // Uses values stored by the two previous states, so it must follow
                    // ZXY200_NOISE_DETECTION_2_RESULT.
                    if (FAIL_ALL || FTMOffMValueMax >= firstTouchModeOffThreshold)
                    {
                        setResult(TestId.ZXY200_NOISE_DETECTION_3, "FAIL", "Increase air gap between sensor and display, improve grounding,\nrun Basic Setup");
                    }
                    else
                    {
                        setResult(TestId.ZXY200_NOISE_DETECTION_3, "PASS", "Detected noise levels are OK");
                    }

                    setTestDebugDetail(TestId.ZXY200_NOISE_DETECTION_3, "FTM_OffMax=" + FTMOffMValueMax + "/" +  firstTouchModeOffThreshold);
                    break;

                case States.ZXY200_NOISE_REJECTION:

                    int lFirstTouchNoise = touchController.GetStatusValue(3).Value;

                    // Limit is 5% of active cells truncated, e.g. 3072 cells give 153.6, kept as
                    // 153; only counts above it warn.
                    int percentageOfWires = (int)(0.05 * numActiveCells);

                    if (FAIL_ALL || lFirstTouchNoise > percentageOfWires)
                    {
                        setResult(TestId.ZXY200_NOISE_REJECTION, "WARNING", "Increase air gap between sensor and display, improve grounding,\nrun Basic Setup");
                    }
                    else
                    {
                        setResult(TestId.ZXY200_NOISE_REJECTION, "PASS", "Detected noise levels are OK");
                    }

                    setTestDebugDetail(TestId.ZXY200_NOISE_REJECTION, "#Resamples=" + lFirstTouchNoise + "/" + percentageOfWires);
                    break;

                case States.ZXY200_FRAME_RATE:

                    ushort lCurrentRate = 0;
                    // Below 120 the test warns rather than fails; exactly 120 passes.
                    ushort lRequiredRate = 120;

                    lCurrentRate = touchController.GetStatusValue(6).Value;

                    if (lCurrentRate < lRequiredRate || FAIL_ALL)
                    {
                        setResult(TestId.ZXY200_FRAME_RATE, "WARNING", "Increase air gap between sensor and display, improve grounding,\nrun Basic Setup");
                    }
                    else
                    {
                        setResult(TestId.ZXY200_FRAME_RATE, "PASS", "Frame rate is OK");
                    }

                    setTestDebugDetail(TestId.ZXY200_FRAME_RATE, "Rate=" + lCurrentRate +"/" + lRequiredRate);
                    break;

                // --------------------------------

                case States.COMPLETE:
                    break;

                // Unknown states throw, including NULL when initStateMachine was not called.
                default:
                    throw new System.Exception();
            }

            // Runs after every step, including COMPLETE, which stays put.
            GetNextState(touchController.touchControllerType);
            return eState;
        }

        private void GetNextState(TouchController.TouchControllerType _touchControllerType)
        {
            ElroNia.tsLog(2, "IT-State: " + eState.ToString("00") + " stateDownCounter:"+ stateDownCounter);

            // While held, the counter only drops by one and the same state runs again on the next
            // call.
            if (stateDownCounter > 0)
            {
                stateDownCounter--;
                return;
            }


            int lOldState = eState;
            switch (eState)
            {
                case States.ZXY200_NOISE_DETECTION_1_RESULT:
                    // ZXY500 skips noise detection 2 and 3 and noise rejection, matching the tests
                    // it registered.
                    if(_touchControllerType==TouchController.TouchControllerType.ZXY500)
                    {
                        eState = FINAL_STATE;
                        break;
                    }
                    eState++;
                    break;
                case States.ZXY200_SENSOR_DETECTED:
                    // Same result as the default increment, but written out.
                    eState = States.ZXY200_SENSOR_INTEGRITY;
                    break;
                case FINAL_STATE:
                    eState = States.COMPLETE;
                    break;
                case States.COMPLETE:
                    break;
                default:
                    eState++;
                    break;
            }

            // Hold counts are set only when a state is entered, and the entry call plus each
            // decrement gives count + 1 runs of that state.
            switch (eState)
            {
                case States.EQUALISE_WAIT:

                    if (_touchControllerType == TouchController.TouchControllerType.ZXY500)
                    {
                        stateDownCounter = EQUALISE_SECONDS_ZXY500;
                    }
                    else if (_touchControllerType == TouchController.TouchControllerType.ZXY300)
                    {
                        stateDownCounter = EQUALISE_SECONDS_ZXY300;
                    }
                    else
                    {
                        stateDownCounter = EQUALISE_SECONDS;
                    }

                    break;
                case States.ZXY200_NOISE_DETECTION_1_WAIT:
                    stateDownCounter = NOISE_DETECTION_1_WAIT_SECONDS;
                    break;
            }

            // Logs only on a real transition, not on held calls.
            if(lOldState!=eState)
                ElroNia.tsLog(2, "IT-State: Moving to " + eState.ToString("00")+"; stateDownCounter:"+ stateDownCounter);
        }
        #endregion
    }
}
