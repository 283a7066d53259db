/*
 * Runs a fixed sequence of noise checks on a ZXY100 touch controller as a stepped state machine
 * and records each outcome against one of nine test IDs. Each call to
 * runStateMachineForIntegrationTests runs the handler for the current state and then GetNextState,
 * which either counts down a wait or moves to the next numbered state. The sequence forces a
 * sensor equalisation. It then captures raw frames into a white-screen store and a black-screen
 * store, subscribing each to the controller's raw data event in turn, and runs the stores' own
 * tests. Later states read threshold, mean and activity results from both stores, then compare the
 * controller's system reset report against the baseline taken at the start. initStateMachine must
 * be called first to set the starting state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using Bratetor.SolriTro;

namespace WelleRel
{
    /// <summary>
    /// The wait states count calls, not time, so the durations named in seconds hold only as long
    /// as the caller steps the machine at that rate.
    /// </summary>
    public class IntegrationTests_ZXY100 : IntegrationTests
    {

        // ****************************************************
        //
        // LOCALS
        //
        // ****************************************************

        private TouchController touchController;

        /// <summary>
        /// Collects frames while the panel is white; it is subscribed to zxy100RawDataEvent only
        /// from RAW_DATA_WHITE_GET until RAW_DATA_BLACK_GET.
        /// </summary>
        private RawDataStore rawDataStoreWhite;
        /// <summary>
        /// Collects frames while the panel is black; it is subscribed from RAW_DATA_BLACK_GET until
        /// PROCESS_RAW_DATA removes it.
        /// </summary>
        private RawDataStore rawDataStoreBlack;

        // ****************************************************
        //
        // TEST SPECIFIC CONSTANTS
        //
        // ****************************************************

        private const int FINAL_STATE = 17;

        /// <summary>
        /// Also used as the countdown for EQUALISE_WAIT and added into the duration given in the
        /// capture PASS message.
        /// </summary>
        private const int EQUALISE_SECONDS = 2;     // wait for X-seconds so screen update from white->black has finished

        // ****************
        //
        // WAIT TIME CONSTANTS
        //
        // if any collections for these are -changed you must also check dependancies of this in testing manager, internal
        // NOTE: should always put in a little more than the stated 'known' delays

        private const int QUIET_WAIT_SECONDS = 3;    // time needed to wait for controller to stopping reporting if not sending keys

        /// <summary>
        /// Set in PROCESS_RAW_DATA; false when either store's runDataTests fails, which ends the
        /// sequence early.
        /// </summary>
        private bool resultsOK = false;

        /// <summary>
        /// Countdown for each capture wait. With 19 the wait state runs 20 times, because
        /// GetNextState only advances once the counter is already zero.
        /// </summary>
        private const int numSecondsForRawDataCapture = 19;

        // *******
        //
        // TEXT CONSTANTS PADDING AS AIDS READABILITY
        //

        private const string zxy100Assistance = ".\nIncrease air gap between sensor and display, improve grounding, run Basic Setup, increase Touch Threshold and/or reduce Coarse Sensitivity";       // padded for linebreak prior to append

        // ****************************************************
        //
        // CONSTRUCTOR
        //
        // ****************************************************

        public IntegrationTests_ZXY100(TouchController _touchController)
        {
            touchController = _touchController;

            // Both stores are sized once, from the wire counts read when this object is built.
            rawDataStoreWhite = new RawDataStore(touchController.NumberOfWiresX, touchController.NumberOfWiresY);
            rawDataStoreBlack = new RawDataStore(touchController.NumberOfWiresX, touchController.NumberOfWiresY);

            // Keys come from the nested TestId constants; Dictionary.Add throws if an ID is added
            // twice.
            tests = new Dictionary<int, IntegrationTest>();                // memory alloc

            // NOTE: these must only be numbered in ascending manner
            // will be read out by ID which is not guaranteed ascension with creation (especially as it's a dictionary not list)

            tests.Add(TestId.INIT, new IntegrationTest("Capture Data Test"));
            // addPadding separates the groups: capture, signal thresholds, statistics and system
            // report counters.
            IntegrationTest.addPadding();

            tests.Add(TestId.SIG_70PC_THRESHOLD, new IntegrationTest("70% Threshold"));
            tests.Add(TestId.SIG_50PC_THRESHOLD, new IntegrationTest("50% Threshold"));
            tests.Add(TestId.SIG_30PC_THRESHOLD, new IntegrationTest("30% Threshold"));
            IntegrationTest.addPadding();

            tests.Add(TestId.MEAN_VALUES, new IntegrationTest("Signal Mean Test"));
            tests.Add(TestId.STDDEV_VALUES, new IntegrationTest("Signal Activity"));
            IntegrationTest.addPadding();

            tests.Add(TestId.NOISE_ALGO_COUNTS, new IntegrationTest("Noise Counters"));
            tests.Add(TestId.EQUALISATION_COUNTS, new IntegrationTest("Equalisation Count"));
            tests.Add(TestId.NOISE_RECOVERY_EVENTS, new IntegrationTest("Noise Recoveries"));
        }

        // ****************************************************
        //
        // INTEGRATION SPECIFIC FUNCTIONS
        //
        // ****************************************************

        public override void initStateMachine()
        {
            // Only a ZXY100 controller is accepted, because later states use its zxy100 report and
            // raw data members. Any other type throws before a state is set.
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
            {
                eState = States.EQUALISE;
                
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Returns the state after this step, which is DONE_SM once the last check has run or the
        /// raw data tests have failed.
        /// </summary>
        public override int runStateMachineForIntegrationTests(ref Panel _panel)
        {
            // Every handled case jumps to RAW_DATA_DELAY_A, which falls through into
            // RAW_DATA_DELAY_B, so GetNextState runs exactly once per call. When eState is itself
            // one of the two delay states, no handler runs and the call only advances. This gives
            // one idle step before the statistics group and one before the system group.
            switch (eState)
            {

                //
                // IMPORTANT! states DELAY_A and DELAY_B are wait states even though they do no do anywhere near as much
                // NEVER REMOVE THESE AS THEY IMPACT THE ORDER OF EXECUTION
                // THIS IS A DESIGN CONSCESSION, THIS FUNCTION SHOULD BE NON-LINEAR!

                case States.EQUALISE:                       State_Equalise(TestDataRecieveState.Get);                  goto case States.RAW_DATA_DELAY_A;
                // Wait cases run the same handler with Wait, which only refreshes the status text
                // while GetNextState counts down.
                case States.EQUALISE_WAIT:                  State_Equalise(TestDataRecieveState.Wait);                 goto case States.RAW_DATA_DELAY_A;
                
                case States.RAW_DATA_WHITE_GET:             State_RawData_White(TestDataRecieveState.Get);             goto case States.RAW_DATA_DELAY_A;
                case States.RAW_DATA_WHITE_WAIT:            State_RawData_White(TestDataRecieveState.Wait);            goto case States.RAW_DATA_DELAY_A;

                case States.RAW_DATA_BLACK_GET:             State_RawData_Black(TestDataRecieveState.Get, _panel);     goto case States.RAW_DATA_DELAY_A;
                case States.RAW_DATA_BLACK_WAIT:            State_RawData_Black(TestDataRecieveState.Wait, _panel);    goto case States.RAW_DATA_DELAY_A;
                
                // May set eState to DONE_SM itself. GetNextState leaves DONE_SM unchanged, so the
                // remaining checks are skipped.
                case States.PROCESS_RAW_DATA:               State_RawData_ProcessData(_panel);                         goto case States.RAW_DATA_DELAY_A;
                
                case States.RAW_DATA_70pc_HITS:             State_RawData_70Hits();                                    goto case States.RAW_DATA_DELAY_A;
                case States.RAW_DATA_50pc_HITS:             State_RawData_50Hits();                                    goto case States.RAW_DATA_DELAY_A;
                case States.RAW_DATA_30pc_HITS:             State_RawData_30Hits();                                    goto case States.RAW_DATA_DELAY_A;

                case States.RAW_DATA_MEANXY:                State_RawData_MeanXY();                                    goto case States.RAW_DATA_DELAY_A;
                case States.RAW_DATA_StdDevXY:              State_RawData_StDevXY();                                   goto case States.RAW_DATA_DELAY_A;
                
                case States.SYSTEM_RESET_NOISE_ALGOS:       State_System_ResetNoiseAlgorithms();                       goto case States.RAW_DATA_DELAY_A;
                case States.SYSTEM_RESET_NUM_EQS:           State_System_ResetNumEqualises();                          goto case States.RAW_DATA_DELAY_A;
                case States.SYSTEM_RESET_NUM_RECOVERS:      State_System_ResetNumRecovers();                           goto case States.RAW_DATA_DELAY_A;
                
                // Terminal state: each further call returns DONE_SM without running any test.
                case States.DONE_SM:                        eState = States.DONE_SM;                                   goto case States.RAW_DATA_DELAY_A;
                case States.RAW_DATA_DELAY_A:
                case States.RAW_DATA_DELAY_B:               GetNextState();                                            return eState;

                // Any value other than 1 to 17 or DONE_SM throws.
                default: throw new Exception();
            }
        }

        // only auto-states have dedicated sub-functions

        // ERROR NOTICES
        // any controller that can have one of these invokee FAIL_ALL

        //
        // local test variables (turned into member variables as easer to read)
        //

        string tempStr;
        /// <summary>
        /// First system reset report text, shown as the detail of the noise recovery test.
        /// </summary>
        string sysRptStr0 = "";
        /// <summary>
        /// Baseline report text, shown under the equalisation count test.
        /// </summary>
        string sysRptStr1 = "";
        /// <summary>
        /// Delta report text, filled in SYSTEM_RESET_NOISE_ALGOS and shown under the noise counter
        /// test.
        /// </summary>
        string sysRptStr2 = "";

        /// <summary>
        /// Cleared by State_RawData_50Hits, which runs one state before State_RawData_30Hits. Once
        /// the 50% check has failed, a 30% failure is reported as Fail.
        /// </summary>
        bool warning30pc = true;                                                                 // 30% hits are only a warning unless 50% hits failed

        #region State_Equalise

        private void State_Equalise(TestDataRecieveState _state)                         // wait for controller to tell the sensor to equalise
        {
            if (_state == TestDataRecieveState.Get)                                              // START TEST
            {
                setResult(TestId.INIT, "...", "Storing Current State");

                // The system report and baseline are read before ForceEqualization. The delta read
                // later in SYSTEM_RESET_NOISE_ALGOS is therefore measured from a point before the
                // forced equalisation and both capture windows.
                touchController.zxy100.GetSystemReport();
                touchController.zxy100.BaseLineSystemResetReport();

                // Both strings are kept for the debug detail of the last two system checks.
                sysRptStr0 = touchController.zxy100SysReports.SystemResetReportString(ZXY100SysReports.jobType.getFirst);
                sysRptStr1 = touchController.zxy100SysReports.SystemResetReportString(ZXY100SysReports.jobType.baseline);

                touchController.ForceEqualization();
            }

            if (_state == TestDataRecieveState.Wait)                                              // WAITING
            {
                setResult(TestId.INIT, "...", "Equalizing sensor ...");
            }
        }

        #endregion

        #region State_RawData_White

        private void State_RawData_White(TestDataRecieveState _state)                       // request first data (on white screen)
        {
            if (_state == TestDataRecieveState.Get)                                              // START TEST
            {
                // Raw data mode stays on through both captures and is turned off in
                // PROCESS_RAW_DATA.
                touchController.SetRawDataMode(true);                                            // tell the device to send raw data

                rawDataStoreWhite.setUThreshold(touchController.UpperThreshold);                 // weird, but it's much easier to keep track of this sending it along than globally
                // The threshold is set before the store is attached, so it is in place before the
                // first frame can reach the store.
                touchController.zxy100RawDataEvent += rawDataStoreWhite.delegate_ZXY100_DataSampler;

                setResult(TestId.INIT, "...", "Request raw sensor data on white screen");
            }

            if (_state == TestDataRecieveState.Wait)                                              // WAITING
            {
                setResult(TestId.INIT, "...", "Storing raw sensor data from white screen ...");
            }
        }

        #endregion

        #region State_RawData_Black

        private void State_RawData_Black(TestDataRecieveState _state, Panel _panel)          // request raw sensor data (on black screen)
        {
            if (_state == TestDataRecieveState.Get)                                              // START TEST
            {
                // White is detached before black is attached, so each frame reaches at most one
                // store; frames that arrive during the switch reach neither.
                touchController.zxy100RawDataEvent -= rawDataStoreWhite.delegate_ZXY100_DataSampler;

                _panel.BackColor = Color.Black;                                                  // request more data on a black screen

                rawDataStoreBlack.setUThreshold(touchController.UpperThreshold);                 // weird, but it's much easier to keep track of this sending it along than globally
                touchController.zxy100RawDataEvent += rawDataStoreBlack.delegate_ZXY100_DataSampler;

                setResult(TestId.INIT, "...", "Request raw sensor data on black screen");
            }

            if (_state == TestDataRecieveState.Wait)                                              // WAITING
            {
                setResult(TestId.INIT, "...", "Storing raw sensor data from black screen ...");
            }
        }

        #endregion

        #region State_RawData_StoreData

        private void State_RawData_ProcessData(Panel _panel)                                // process white & black sensor data
        {
            // Black is detached and raw mode turned off before the tests run, so this subscription
            // adds no frames while runDataTests reads the stores.
            touchController.zxy100RawDataEvent -= rawDataStoreBlack.delegate_ZXY100_DataSampler;
            touchController.SetRawDataMode(false);                                               // tell the device to stop sending raw data
            _panel.BackColor = Color.White;                                                      // leave it white as we've finished with black

            // The black store is tested only when the white store's tests succeed; a false from
            // either ends the sequence.
            resultsOK = rawDataStoreWhite.runDataTests();

            if (resultsOK)
            {
                resultsOK = rawDataStoreBlack.runDataTests();
            }

            if (!resultsOK)
            {
                setResult(TestId.INIT, "Fail", "Tests Failed to run correctly");
                // Going straight to DONE_SM means the threshold, statistics and system checks
                // never run.
                eState = States.DONE_SM;
            }
            else
            {
                // The duration shown comes from the constants, not from a measurement: 19 * 2 + 2
                // = 40 seconds.
                setResult(TestId.INIT, "PASS", "" + (numSecondsForRawDataCapture * 2 + EQUALISE_SECONDS) + " seconds raw data retrieved");
            }

            // Frame counts are given white first, then black.
            setTestDebugDetail(TestId.INIT, "" + rawDataStoreWhite.NumberOfFramesReceived + " & " + rawDataStoreBlack.NumberOfFramesReceived + " frames received.");
        }
        #endregion

        #region State_RawData_Hits

        private void State_RawData_70Hits()                                                  // any signal above 70% of threshold fails
        {
            tempStr = "70% Threshold";

            // This is the first state to read either store's results. Calling FAIL_ALL on both
            // stores here therefore comes before every later threshold and statistics read.
            if (FAIL_ALL)
            {
                rawDataStoreWhite.FAIL_ALL();
                rawDataStoreBlack.FAIL_ALL();
            }

            // A check passes only when both the white and the black store pass it. The same text
            // key selects the result, the detail and the message wording.
            if (rawDataStoreWhite.getTestResult(tempStr) && rawDataStoreBlack.getTestResult(tempStr))
            {
                setResult(TestId.SIG_70PC_THRESHOLD, "PASS", "No signal detected above " + tempStr);
            }
            else
            {
                setResult(TestId.SIG_70PC_THRESHOLD, "Fail", "Signals detected above " + tempStr + zxy100Assistance);
            }

            // Details are shown white first, then black, joined by an ampersand.
            setTestDebugDetail(TestId.SIG_70PC_THRESHOLD, rawDataStoreWhite.getTestDetails(tempStr) + " & " + rawDataStoreBlack.getTestDetails(tempStr));
        }

        private void State_RawData_50Hits()                                                  // any signal above 50% of threshold fails
        {
            tempStr = "50% Threshold";

            if (rawDataStoreWhite.getTestResult(tempStr) && rawDataStoreBlack.getTestResult(tempStr))
            {
                setResult(TestId.SIG_50PC_THRESHOLD, "PASS", "No signal detected above " + tempStr);
            }
            else
            {
                setResult(TestId.SIG_50PC_THRESHOLD, "Fail", "Signals detected above " + tempStr + zxy100Assistance);
                // Turns a later 30% failure from Warning into Fail.
                warning30pc = false;
            }

            setTestDebugDetail(TestId.SIG_50PC_THRESHOLD, rawDataStoreWhite.getTestDetails(tempStr) + " & " + rawDataStoreBlack.getTestDetails(tempStr));
        }

        private void State_RawData_30Hits()                                                  // signal above 30% of threshold is a warning
        {
            tempStr = "30% Threshold";

            if (rawDataStoreWhite.getTestResult(tempStr) && rawDataStoreBlack.getTestResult(tempStr))
            {
                setResult(TestId.SIG_30PC_THRESHOLD, "PASS", "No signal detected above " + tempStr);
            }
            else
            {
                // Unlike the 70% and 50% failures, this message has no assistance text appended.
                string resultText = warning30pc ? "Warning" : "Fail";
                setResult(TestId.SIG_30PC_THRESHOLD, resultText, "Signals detected above " + tempStr);
            }

            setTestDebugDetail(TestId.SIG_30PC_THRESHOLD, rawDataStoreWhite.getTestDetails(tempStr) + " & " + rawDataStoreBlack.getTestDetails(tempStr));
        }

        #endregion

        #region State_RawData_Statistics

        private void State_RawData_MeanXY()
        {
            tempStr = "meanXY";

            // Only reads the results computed in PROCESS_RAW_DATA; nothing is computed here.
            if (rawDataStoreWhite.getTestResult(tempStr) && rawDataStoreBlack.getTestResult(tempStr))
            {
                setResult(TestId.MEAN_VALUES, "PASS", "Sensor is quiet");
            }
            else
            {
                setResult(TestId.MEAN_VALUES, "Fail", "Average values are high" + zxy100Assistance);
            }

            setTestDebugDetail(TestId.MEAN_VALUES, rawDataStoreWhite.getTestDetails(tempStr) + " & " + rawDataStoreBlack.getTestDetails(tempStr));
        }

        private void State_RawData_StDevXY()
        {
            tempStr = "stdDevXY";

            if (rawDataStoreWhite.getTestResult(tempStr) && rawDataStoreBlack.getTestResult(tempStr))
            {
                setResult(TestId.STDDEV_VALUES, "PASS", "Signal activity OK");
            }
            else
            {
                setResult(TestId.STDDEV_VALUES, "Fail", "Signal activity too high" + zxy100Assistance);
            }

            setTestDebugDetail(TestId.STDDEV_VALUES, rawDataStoreWhite.getTestDetails(tempStr) + " & " + rawDataStoreBlack.getTestDetails(tempStr));
        }

        #endregion

        #region State_System

        /// <summary>
        /// Must run before the two later system checks, because it refreshes the delta they read
        /// from ZXY100SysReports.baselineDelta.
        /// </summary>
        private void State_System_ResetNoiseAlgorithms()                                    // compare system reset report against the baseline
        {
            bool noNoise = true;

            // GetSystemResetReportDelta updates the static baselineDelta that is read below and by
            // the next two states.
            touchController.zxy100.GetSystemResetReportDelta();
            sysRptStr2 = touchController.zxy100SysReports.SystemResetReportString(ZXY100SysReports.jobType.baselineDelta);

            // Any of the eight noise counters above zero fails the check. For example, seven
            // counters at 0 and one at 1 still fails.
            for (int i = 0; i < 8; i++)
            {
                if (ZXY100SysReports.baselineDelta.aNoiseCounters[i] > 0)
                {
                    noNoise = false;
                }
            }

            // FAIL_ALL forces a failure whatever the counters hold.
            if (FAIL_ALL)
            {
                noNoise = false;
            }

            if (noNoise)
            {
                setResult(TestId.NOISE_ALGO_COUNTS, "PASS", "No noise detection events");
            }
            else
            {
                setResult(TestId.NOISE_ALGO_COUNTS, "Fail", "Noise Detected" + zxy100Assistance);
            }

            setTestDebugDetail(TestId.NOISE_ALGO_COUNTS, "Delta          @ " + sysRptStr2);
        }

        private void State_System_ResetNumEqualises()
        {
            // Up to two equalisations since the baseline pass; three or more fail. FAIL_ALL fails
            // the check either way.
            if (ZXY100SysReports.baselineDelta.NumEqualizations >= 3 || FAIL_ALL)
            {
                setResult(TestId.EQUALISATION_COUNTS, "Fail", "Unexpected sensor equalisations have occured" + zxy100Assistance);
            }
            else
            {
                setResult(TestId.EQUALISATION_COUNTS, "PASS", "No unexpected equalisation events");
            }

            setTestDebugDetail(TestId.EQUALISATION_COUNTS, "Baseline       @ " + sysRptStr1);
        }

        private void State_System_ResetNumRecovers()
        {
            // Any recovery event since the baseline fails the check, as does FAIL_ALL.
            if (ZXY100SysReports.baselineDelta.NumNoiseRecoveryEvents > 0 || FAIL_ALL)
            {
                setResult(TestId.NOISE_RECOVERY_EVENTS, "Fail", "Noise recovery events occuring" + zxy100Assistance);
            }
            else
            {
                setResult(TestId.NOISE_RECOVERY_EVENTS, "PASS", "No noise recovery events");
            }

            // Shows the first report string read in State_Equalise, taken before the baseline.
            setTestDebugDetail(TestId.NOISE_RECOVERY_EVENTS, "Initial Values @ " + sysRptStr0);
        }

        #endregion

        /// <summary>
        /// Advances the machine by one call. While stateDownCounter is above zero it only
        /// decrements, so the current state repeats; at zero it moves to the next number.
        /// EQUALISE_WAIT gets a counter of 2 on entry, so that state runs three times: 2 to 1, then
        /// 1 to 0, then advance.
        /// </summary>
        private void GetNextState()
        {
            if (stateDownCounter > 0)
            {
                stateDownCounter--;
            }
            else
            {
                switch(eState)
                {
                    // Relies on the state values being consecutive integers; adding a state means
                    // renumbering the rest and moving FINAL_STATE to match.
                    default: eState++; break;
                    case States.DONE_SM: break;
                    // FINAL_STATE equals SYSTEM_RESET_NUM_RECOVERS, so the step after the last
                    // check goes to DONE_SM instead of past the end. Listing default first does
                    // not change which case matches.
                    case FINAL_STATE: eState = States.DONE_SM; break;
                }

                // set up as to state to wait for

                switch (eState)
                {
                    // The counter is set only on the call that enters a wait state, so the
                    // countdown starts on the following call.
                    case States.EQUALISE_WAIT:                  stateDownCounter = EQUALISE_SECONDS;                      break;

                    case States.RAW_DATA_WHITE_WAIT:            stateDownCounter = numSecondsForRawDataCapture;           break;
                    case States.RAW_DATA_BLACK_WAIT:            stateDownCounter = numSecondsForRawDataCapture;           break;
                }
            }
        }

        /// <summary>
        /// Values match the dictionary keys added in the constructor and address the results passed
        /// to setResult and setTestDebugDetail.
        /// </summary>
        private class TestId : IntegrationTests.BaseTestIds
        {
            public const int INIT = 1;

            public const int SIG_70PC_THRESHOLD = 2;
            public const int SIG_50PC_THRESHOLD = 3;
            public const int SIG_30PC_THRESHOLD = 4;

            public const int MEAN_VALUES = 5;
            public const int STDDEV_VALUES = 6;
            
            public const int NOISE_ALGO_COUNTS = 7;
            public const int EQUALISATION_COUNTS = 8;
            public const int NOISE_RECOVERY_EVENTS = 9;
        }

        /// <summary>
        /// Numbered 1 to 17 without gaps because GetNextState steps with eState++; DONE_SM comes
        /// from the base class.
        /// </summary>
        private class States : IntegrationTests.BaseStates
        {
            public const int EQUALISE = 1;                                              // enable sensor commands
            public const int EQUALISE_WAIT = 2;                                         // wat 2s for screen to go black

            public const int RAW_DATA_WHITE_GET = 3;
            public const int RAW_DATA_WHITE_WAIT = 4;

            public const int RAW_DATA_BLACK_GET = 5;
            public const int RAW_DATA_BLACK_WAIT = 6;

            public const int PROCESS_RAW_DATA = 7;
            
            public const int RAW_DATA_70pc_HITS = 8;
            public const int RAW_DATA_50pc_HITS = 9;
            public const int RAW_DATA_30pc_HITS = 10;

            /// <summary>
            /// Has no handler of its own; reaching it only costs one advancing call.
            /// </summary>
            public const int RAW_DATA_DELAY_A = 11;                                               // wait for result to display

            public const int RAW_DATA_MEANXY = 12;
            public const int RAW_DATA_StdDevXY = 13;

            /// <summary>
            /// Same as RAW_DATA_DELAY_A: one idle step, here before the system report checks.
            /// </summary>
            public const int RAW_DATA_DELAY_B = 14;

            public const int SYSTEM_RESET_NOISE_ALGOS = 15;
            public const int SYSTEM_RESET_NUM_EQS = 16;
            public const int SYSTEM_RESET_NUM_RECOVERS = 17;

            // from BaseStates we are using
            // DONE_SM
        }

        /// <summary>
        /// Get marks the first call of a step, where the work starts. Wait marks the repeated calls
        /// during the countdown, where only the status text changes.
        /// </summary>
        private enum TestDataRecieveState { Get, Wait };
    }
}
