/*
 * Runs a ZXY110 touch controller through a sequence of integration checks, handling one state per
 * call of runStateMachineForIntegrationTests. The stabilizing states poll controller status values
 * and a one-second tick counter until each stage settles or times out. Then an equalization is
 * forced and baseline counters are stored. Raw sensor packets go first to a white-screen store and
 * then to a black-screen store while the panel colour changes, and the named results of both
 * stores are reported. A final state compares the controller's counters with the stored baselines.
 * GetNextState decides every advance and holds each wait state for a fixed number of calls.
 */
using System.Drawing;
using System.Windows.Forms;

using Bratetor.SolriTro;

namespace WelleRel
{
    public class IntegrationTests_ZXY110 : IntegrationTests
    {
        /// <summary>
        /// These values are the keys of the tests dictionary filled in the constructor and the
        /// first argument of every setResult and setTestDebugDetail call, so each one addresses one
        /// result row.
        /// </summary>
        private class TestId : BaseTestIds
        {
            public const int STABILIZING = 1;
            public const int DATA_CAPTURE = 2;
            public const int SIG_70PC_THRESHOLD = 3;
            public const int SIG_50PC_THRESHOLD = 4;
            public const int MEAN_VALUES = 5;
            public const int STDDEV_VALUES = 6;
            public const int CHECK_STATUS_VALUES = 7;
        }

        /// <summary>
        /// The values are consecutive and in run order, which lets GetNextState advance with
        /// eState++. CHECK_STATUS_VALUES (19) is the same value as FINAL_STATE.
        /// </summary>
        private class States : BaseStates
        {
            public const int STABILIZING_POWER_UP_TIMER = 1;
            public const int STABILIZING_EQUALISE_1 = 2;
            public const int STABILIZING_FIRST_TOUCH_MODE = 3;
            public const int STABILIZING_EQUALISE_2 = 4;

            public const int EQUALISE = 5;
            public const int EQUALISE_ASYNC_WAIT = 6;
            /// <summary>
            /// No handler case exists for this state. AsyncWait sets it, and GetNextState steps
            /// past it within the same call.
            /// </summary>
            public const int EQUALISE_COMPLETE = 7;

            public const int RAW_DATA_WHITE_GET = 8;
            public const int RAW_DATA_WHITE_WAIT = 9;
            public const int RAW_DATA_BLACK_GET = 10;
            public const int RAW_DATA_BLACK_WAIT = 11;
            public const int PROCESS_RAW_DATA = 12;
            public const int RAW_DATA_70pc_HITS = 13;
            public const int RAW_DATA_50pc_HITS = 14;
            public const int RAW_DATA_DELAY_A = 15;
            public const int RAW_DATA_MEANXY = 16;
            public const int RAW_DATA_StdDevXY = 17;
            public const int RAW_DATA_DELAY_B = 18;
            public const int CHECK_STATUS_VALUES = 19;
        }

        /// <summary>
        /// Only GetNextState reads this, and only for the four stabilizing states. While it is
        /// false the same stabilizing state runs again on the next call.
        /// </summary>
        private bool bEnableStateChange;
        private ushort firstTouchModeTimerSetting;

        /// <summary>
        /// Counted in timer ticks. An equalization stage times out once the counter exceeds 30,
        /// that is, at the 31st tick.
        /// </summary>
        private const ushort STABILIZING_TIME_OUT = 30;
        /// <summary>
        /// The Tick handler increments this, and every Stabilizing_TimeOut_Timer_Start resets it to
        /// zero, so each stage counts from zero.
        /// </summary>
        private ushort touchControllerStabilizationTimer;
        private Timer Stabilizing_TimeOut_Timer = new Timer();

        private const int FINAL_STATE = 19;

        private TouchController touchController;
        private RawDataStore rawDataStoreWhite;
        private RawDataStore rawDataStoreBlack;
        private ushort numTouchesSinceLastReport;
        private ushort numEqualizations;
        private ushort numFirstTouchModeActivations;
        private ushort numFrequencyHops;

        /// <summary>
        /// With 19, each raw-data wait state is held for 19 extra calls and so runs 20 times. The
        /// capture message reports (19+1)*2 = 40 seconds.
        /// </summary>
        private int numSecondsForRawDataCapture = FINAL_STATE;

        private bool resultsOK;
        /// <summary>
        /// This starts with ".\n" so it ends the sentence of whichever message it is appended to.
        /// </summary>
        private const string integrationHint = ".\nIncrease air gap between sensor and display, improve grounding, run Basic Setup.";
        private string tempStr;

        /// <summary>
        /// The stabilizing handlers set these and ShowStablizationResult reads them.
        /// initStateMachine clears them, so a new run starts without old timeouts.
        /// </summary>
        private bool bTimeout_FirstTouchMode = false;
        private bool bTimeout_Equalization1 = false;
        private bool bTimeout_Equalization2 = false;

        private enum TestDataRecieveState
        {
            Get,
            Wait
        };

        public IntegrationTests_ZXY110(TouchController _touchController) : base()
        {
            touchController = _touchController;
            touchController.UpperThreshold = touchController.GetConfigParam(4).Value; // Get correct upper threshold value else data from sensor is not correct

            // The two stores share the controller's wire dimensions. One fills during the white
            // screen and the other during the black screen.
            rawDataStoreWhite = new RawDataStore(touchController.NumberOfWiresX, touchController.NumberOfWiresY);
            rawDataStoreBlack = new RawDataStore(touchController.NumberOfWiresX, touchController.NumberOfWiresY);

            // Each test is added under its TestId key, grouped as stabilizing and capture, then
            // thresholds, then mean and activity, then status values.
            tests = new System.Collections.Generic.Dictionary<int, IntegrationTest>();
            tests.Add(TestId.STABILIZING, new IntegrationTest("Stable Frequency"));
            tests.Add(TestId.DATA_CAPTURE, new IntegrationTest("Capture Data Test"));
            IntegrationTest.addPadding();

            tests.Add(TestId.SIG_70PC_THRESHOLD, new IntegrationTest("70% Threshold"));
            tests.Add(TestId.SIG_50PC_THRESHOLD, new IntegrationTest("50% Threshold"));
            IntegrationTest.addPadding();

            tests.Add(TestId.MEAN_VALUES, new IntegrationTest("Signal Mean"));
            tests.Add(TestId.STDDEV_VALUES, new IntegrationTest("Signal Activity"));
            IntegrationTest.addPadding();

            tests.Add(TestId.CHECK_STATUS_VALUES, new IntegrationTest("Status Values"));
        }

        public override void initStateMachine()
        {
            // Any other controller type throws, so this state machine runs only against a ZXY110.
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY110)
            {
                TouchController.ConfigParam firstTouchModeTimerSettingResult = null;
                firstTouchModeTimerSettingResult = touchController.GetConfigParam(32);
                // If config param 32 returns null, the value from an earlier run is kept, which is
                // 0 on the first run. That value later sets the first-touch timeout.
                if (firstTouchModeTimerSettingResult != null) { firstTouchModeTimerSetting = firstTouchModeTimerSettingResult.Value; }

                eState = States.STABILIZING_POWER_UP_TIMER;

                bTimeout_FirstTouchMode = false;
                bTimeout_Equalization1 = false;
                bTimeout_Equalization2 = false;
            }
            else
            {
                throw new System.Exception();
            }
        }

        #region =========== Main State Machine

        /// <summary>
        /// Runs the handler for the current state and then GetNextState, and returns the state
        /// after that advance. statusValue starts as null, and no returned status value is used
        /// after the handler. _panel is passed by reference so the raw-data handlers can recolour
        /// it.
        /// </summary>
        public override int runStateMachineForIntegrationTests(ref Panel _panel)
        {
            TouchController.StatusValue statusValue = null;

            switch (eState)
            {
                // ==================================
                // INIT_STABILISING

                case States.STABILIZING_POWER_UP_TIMER: { State_PerformStabilise_PowerupTimer(statusValue); } break;
                case States.STABILIZING_EQUALISE_1: { State_PerformStabilise_Equalise(statusValue); } break;
                case States.STABILIZING_FIRST_TOUCH_MODE: { statusValue = State_PerformStabilise_FirstTouch(statusValue); } break;
                case States.STABILIZING_EQUALISE_2: { State_PerformStabilise_Equalise(statusValue); } break;
                case States.EQUALISE: { statusValue = State_PerformEqualise_Equalise(statusValue); } break;
                case States.EQUALISE_ASYNC_WAIT: { statusValue = State_PerformEqualise_AsyncWait(statusValue); } break;
                case States.RAW_DATA_WHITE_GET: { State_RawData_White(statusValue, TestDataRecieveState.Get); } break;
                case States.RAW_DATA_WHITE_WAIT: { State_RawData_White(statusValue, TestDataRecieveState.Wait); } break;
                case States.RAW_DATA_BLACK_GET: { State_RawData_Black(statusValue, ref _panel, TestDataRecieveState.Get); } break;
                case States.RAW_DATA_BLACK_WAIT: { State_RawData_Black(statusValue, ref _panel, TestDataRecieveState.Wait); } break;
                case States.PROCESS_RAW_DATA: { State_RawData_ProcessData(statusValue, ref _panel); } break;
                case States.RAW_DATA_70pc_HITS: { State_RawData_70Hits(statusValue); } break;
                case States.RAW_DATA_50pc_HITS: { State_RawData_50Hits(statusValue); } break;
                // The two delay states do nothing. Each takes exactly one call before GetNextState
                // moves on.
                case States.RAW_DATA_DELAY_A: { } break;
                case States.RAW_DATA_MEANXY: { State_RawData_MeanXY(statusValue); } break;
                case States.RAW_DATA_StdDevXY: { State_RawData_StdDevXY(statusValue); } break;
                case States.RAW_DATA_DELAY_B: { } break;
                case States.CHECK_STATUS_VALUES: { State_Status_CheckValues(statusValue); } break;

                // Once FAIL_ALL is reached it persists, because GetNextState also leaves FAIL_ALL
                // unchanged.
                case States.FAIL_ALL: { eState = States.FAIL_ALL; } break;

                default:
                    // Unlisted values throw, EQUALISE_COMPLETE included. That state is stepped
                    // past within the call that sets it.
                    throw new System.Exception();
            }

            GetNextState();

            return eState;
        }

        private TouchController.StatusValue State_PerformStabilise_PowerupTimer(TouchController.StatusValue _statusValue)
        {
            ushort powerUpTimerSecondsFrequend = touchController.GetStatusValue(3).Value;
            // Status 4 is the high 16 bits and status 3 the low 16 bits of the seconds count. For
            // example, high 1 and low 5 give 65541. Any value below 10 holds this state.
            uint powerUpTimerSeconds = ((uint)touchController.GetStatusValue(4).Value << 16) + powerUpTimerSecondsFrequend;

            if (powerUpTimerSeconds < 10)
            {
                bEnableStateChange = false;
            }
            else
            {
                bEnableStateChange = true;
            }

            return _statusValue;
        }

        private TouchController.StatusValue State_PerformStabilise_Equalise(TouchController.StatusValue _statusValue)
        {
            // While status 7 reads 1 the stage keeps waiting and shows a countdown. Any other
            // value lets the state advance at once and stops the timer.
            _statusValue = touchController.GetStatusValue(7);

            if (_statusValue.Value == 1)
            {
                // The timer is started only once per stage. Later calls see it enabled and just
                // read the counter that its ticks raise.
                if (!Stabilizing_TimeOut_Timer.Enabled) { Stabilizing_TimeOut_Timer_Start(); }

                // Example: a counter of 31 exceeds 30, so the stage times out, records its flag
                // and still advances. At 12 the row shows "Timeout in 18s".
                if (touchControllerStabilizationTimer > STABILIZING_TIME_OUT)
                {
                    bEnableStateChange = true;

                    // Both equalization stages share this handler, and the current state decides
                    // which timeout flag is set.
                    if (eState == States.STABILIZING_EQUALISE_2)
                    {
                        bTimeout_Equalization2 = true;
                    }
                    else
                    {
                        bTimeout_Equalization1 = true;
                    }

                    Stabilizing_TimeOut_Timer_Stop();
                }
                else
                {
                    bEnableStateChange = false;
                    ushort timeLeft = (ushort)(STABILIZING_TIME_OUT - touchControllerStabilizationTimer);
                    setResult(TestId.STABILIZING, "...", "Equalizing... (Timeout in " + timeLeft.ToString() + "s)");
                }
            }
            else
            {
                bEnableStateChange = true;
                Stabilizing_TimeOut_Timer_Stop();
            }

            // The stabilizing row is finished only after the second equalization stage. If any
            // stage timed out the run jumps to FAIL_ALL.
            if (bEnableStateChange && eState == States.STABILIZING_EQUALISE_2)
            {
                if (!ShowStablizationResult())
                {
                    eState = States.FAIL_ALL;
                }
            }

            return _statusValue;
        }

        private TouchController.StatusValue State_PerformStabilise_FirstTouch(TouchController.StatusValue _statusValue)
        {
            // The same pattern as equalization, but driven by status 11, with a limit taken from
            // config param 32.
            _statusValue = touchController.GetStatusValue(11);

            if (_statusValue.Value == 1)
            {
                if (!Stabilizing_TimeOut_Timer.Enabled) { Stabilizing_TimeOut_Timer_Start(); }

                // Example: with a setting of 10, the timeout comes when the counter reaches 14. At
                // a counter of 4 the row shows (10-4)+3 = 9s left.
                if (touchControllerStabilizationTimer > (firstTouchModeTimerSetting + 3)) // 3 = two sec period at 0% and 1 sec period at 25%
                {
                    bEnableStateChange = true;
                    Stabilizing_TimeOut_Timer_Stop();
                    bTimeout_FirstTouchMode = true;
                }
                else
                {
                    bEnableStateChange = false;
                    ushort timeLeft = (ushort)((firstTouchModeTimerSetting - touchControllerStabilizationTimer) + 3);
                    setResult(TestId.STABILIZING, "...", "Searching for stable frequency... (Timeout in " + timeLeft.ToString() + "s)");
                }
            }
            else
            {
                bEnableStateChange = true;
                Stabilizing_TimeOut_Timer_Stop();
            }

            return _statusValue;
        }

        private TouchController.StatusValue State_PerformEqualise_Equalise(TouchController.StatusValue _statusValue)
        {
            setResult(TestId.DATA_CAPTURE, "...", "Storing Current State");

            // The count is read before forcing, so AsyncWait can detect that it has grown.
            _statusValue = touchController.GetStatusValue(36);
            numEqualizations = _statusValue.Value;

            // The equalization finishes later. AsyncWait polls for it, and GetNextState never
            // advances out of EQUALISE_ASYNC_WAIT by itself.
            touchController.ForceEqualization();

            return _statusValue;
        }

        private TouchController.StatusValue State_PerformEqualise_AsyncWait(TouchController.StatusValue _statusValue)
        {
            setResult(TestId.DATA_CAPTURE, "...", "Equalizing sensor ...");

            _statusValue = touchController.GetStatusValue(36);

            // Once the equalization count exceeds the stored value, four baselines are taken:
            // touches, equalizations (re-read, so the forced one is included), first-touch
            // activations and frequency hops. State_Status_CheckValues compares against these.
            if (numEqualizations < _statusValue.Value)
            {
                _statusValue = touchController.GetStatusValue(2);
                numTouchesSinceLastReport = _statusValue.Value;

                _statusValue = touchController.GetStatusValue(36);
                numEqualizations = _statusValue.Value;

                _statusValue = touchController.GetStatusValue(25);
                numFirstTouchModeActivations = _statusValue.Value;

                _statusValue = touchController.GetStatusValue(15);
                numFrequencyHops = _statusValue.Value;

                // GetNextState then increments this to RAW_DATA_WHITE_GET in the same call.
                eState = States.EQUALISE_COMPLETE;
            }
            return _statusValue;
        }

        private TouchController.StatusValue State_RawData_White(TouchController.StatusValue _statusValue, TestDataRecieveState _state)
        {
            if (_state == TestDataRecieveState.Get)
            {
                // Get runs once. It enables raw data mode, gives the store the upper threshold and
                // subscribes its sampler, so packets that arrive during the following wait calls
                // land in the white store.
                touchController.SetRawDataMode(true);
                rawDataStoreWhite.setUThreshold(touchController.UpperThreshold);
                touchController.rawDataPacketEvent += new TouchController.RawDataPacketEvent(rawDataStoreWhite.delegate_ZXY110_DataSampler);
                setResult(TestId.DATA_CAPTURE, "...", "Request raw sensor data on white screen");
            }

            if (_state == TestDataRecieveState.Wait)
            {
                setResult(TestId.DATA_CAPTURE, "...", "Storing raw sensor data from white screen ...");
            }

            return _statusValue;
        }
        
        private TouchController.StatusValue State_RawData_Black(TouchController.StatusValue statusValue, ref Panel _panel, TestDataRecieveState _state)
        {
            if (_state == TestDataRecieveState.Get)
            {
                // The white sampler is removed before the black one is added, so each packet
                // reaches only one store. Raw data mode stays on from the white stage.
                touchController.rawDataPacketEvent -= rawDataStoreWhite.delegate_ZXY110_DataSampler;
                _panel.BackColor = Color.Black;

                rawDataStoreBlack.setUThreshold(touchController.UpperThreshold);
                touchController.rawDataPacketEvent += rawDataStoreBlack.delegate_ZXY110_DataSampler;

                setResult(TestId.DATA_CAPTURE, "...", "Request raw sensor data on black screen");
            }

            if (_state == TestDataRecieveState.Wait)
            {
                setResult(TestId.DATA_CAPTURE, "...", "Storing raw sensor data from black screen ...");
            }

            return statusValue;
        }

        private TouchController.StatusValue State_RawData_ProcessData(TouchController.StatusValue statusValue, ref Panel _panel)
        {
            // Raw mode is switched off and the black sampler removed before the stores are
            // evaluated, so no packets arrive during the tests. The panel goes back to white.
            touchController.SetRawDataMode(false);
            touchController.rawDataPacketEvent -= rawDataStoreBlack.delegate_ZXY110_DataSampler;
            _panel.BackColor = Color.White;

            resultsOK = rawDataStoreWhite.runDataTests();
            // The black store's tests run only when the white store's tests succeeded.
            if (resultsOK) { resultsOK = rawDataStoreBlack.runDataTests(); }
            if (!resultsOK)
            {
                setResult(TestId.DATA_CAPTURE, "Fail", "Tests Failed to run correctly");
                eState = States.FAIL_ALL;
            }
            else
            {
                setResult(TestId.DATA_CAPTURE, "PASS", ((numSecondsForRawDataCapture+1)*2).ToString() + " seconds raw data retrieved");
            }

            // The frame counts of both stores are written whether or not the tests ran.
            setTestDebugDetail(TestId.DATA_CAPTURE, rawDataStoreWhite.NumberOfFramesReceived.ToString() + " & " + rawDataStoreBlack.NumberOfFramesReceived.ToString() + " frames received.");

            return statusValue;
        }

        private TouchController.StatusValue State_RawData_70Hits(TouchController.StatusValue statusValue)
        {
            // tempStr is both the key passed to getTestResult and getTestDetails of each store and
            // the text in the message. A pass needs both stores to report true.
            tempStr = "70% Threshold";
            // Only this step forwards the inherited FAIL_ALL flag to the stores, before any of
            // their results are read. The later result steps read the same stores afterwards.
            if (FAIL_ALL) { rawDataStoreWhite.FAIL_ALL(); rawDataStoreBlack.FAIL_ALL(); }
            if (rawDataStoreWhite.getTestResult(tempStr) && rawDataStoreBlack.getTestResult(tempStr))
            {
                setResult(TestId.SIG_70PC_THRESHOLD, "PASS", "No signal detected above " + tempStr);
            }
            else
            {
                setResult(TestId.SIG_70PC_THRESHOLD, "Fail", "Signals detected above " + tempStr + integrationHint);
            }
            // The detail shows the white store's text first, then the black store's, joined by " &
            // ". The three following result steps use the same layout.
            setTestDebugDetail(TestId.SIG_70PC_THRESHOLD, rawDataStoreWhite.getTestDetails(tempStr) + " & " + rawDataStoreBlack.getTestDetails(tempStr));
            return statusValue;
        }

        private TouchController.StatusValue State_RawData_50Hits(TouchController.StatusValue statusValue)
        {
            tempStr = "50% Threshold";
            if (rawDataStoreWhite.getTestResult(tempStr) && rawDataStoreBlack.getTestResult(tempStr))
            {
                setResult(TestId.SIG_50PC_THRESHOLD, "PASS", "No signal detected above " + tempStr);
            }
            else
            {
                setResult(TestId.SIG_50PC_THRESHOLD, "Fail", "Signals detected above " + tempStr + integrationHint);
            }
            setTestDebugDetail(TestId.SIG_50PC_THRESHOLD, rawDataStoreWhite.getTestDetails(tempStr) + " & " + rawDataStoreBlack.getTestDetails(tempStr));
            return statusValue;
        }

        private TouchController.StatusValue State_RawData_MeanXY(TouchController.StatusValue statusValue)
        {
            tempStr = "meanXY";
            if (rawDataStoreWhite.getTestResult(tempStr) && rawDataStoreBlack.getTestResult(tempStr))
            {
                setResult(TestId.MEAN_VALUES, "PASS", "Sensor is quiet");
            }
            else
            {
                setResult(TestId.MEAN_VALUES, "Fail", "Average values are high" + integrationHint);
            }
            setTestDebugDetail(TestId.MEAN_VALUES, rawDataStoreWhite.getTestDetails(tempStr) + " & " + rawDataStoreBlack.getTestDetails(tempStr));
            return statusValue;
        }

        private TouchController.StatusValue State_RawData_StdDevXY(TouchController.StatusValue statusValue)
        {
            tempStr = "stdDevXY";
            if (rawDataStoreWhite.getTestResult(tempStr) && rawDataStoreBlack.getTestResult(tempStr))
            {
                setResult(TestId.STDDEV_VALUES, "PASS", "Signal activity OK");
            }
            else
            {
                setResult(TestId.STDDEV_VALUES, "Fail", "Signal activity too high"+ integrationHint);
            }
            setTestDebugDetail(TestId.STDDEV_VALUES, rawDataStoreWhite.getTestDetails(tempStr) + " & " + rawDataStoreBlack.getTestDetails(tempStr));
            return statusValue;
        }

        /// <summary>
        /// Every check runs and logs P or F in the debug text. Any single failure, or the inherited
        /// FAIL_ALL flag, turns the main result to Fail.
        /// </summary>
        private TouchController.StatusValue State_Status_CheckValues(TouchController.StatusValue _statusValue)
        {
            string sMainResult = "PASS";
            string sMainDetail = "";
            string sResultSymbol = "";
            string sDebugString = "";

            _statusValue = touchController.GetStatusValue(2);
            numTouchesSinceLastReport = _statusValue.Value;
            // This is the current count and not a delta, so any touch reported here fails the
            // check.
            if (numTouchesSinceLastReport > 0 || FAIL_ALL) { sResultSymbol = "F"; sMainResult = "Fail"; } else { sResultSymbol = "P"; }
            sDebugString = "\r\n(" + sResultSymbol + ") numTouchesSinceLastReport (" + numTouchesSinceLastReport.ToString() + ")";

            _statusValue = touchController.GetStatusValue(36);
            // One equalization beyond the baseline is tolerated. With a baseline of 5, a current 6
            // passes and a current 7 fails.
            if (_statusValue.Value > numEqualizations+1 || FAIL_ALL) { sResultSymbol = "F"; sMainResult = "Fail"; } else { sResultSymbol = "P"; }
            sDebugString += "\r\n(" + sResultSymbol + ") numEqualizations (" + numEqualizations.ToString() + "," + _statusValue.Value.ToString() + ")";

            _statusValue = touchController.GetStatusValue(25);
            // First-touch activations and, below, frequency hops must not grow past their
            // baselines at all.
            if (_statusValue.Value > numFirstTouchModeActivations || FAIL_ALL) { sResultSymbol = "F"; sMainResult = "Fail"; } else { sResultSymbol = "P"; }
            sDebugString += "\r\n(" + sResultSymbol + ") numFirstTouchModeActivations (" + numFirstTouchModeActivations.ToString() + "," + _statusValue.Value.ToString() + ")";

            _statusValue = touchController.GetStatusValue(15);
            if (_statusValue.Value > numFrequencyHops || FAIL_ALL) { sResultSymbol = "F"; sMainResult = "Fail"; } else { sResultSymbol = "P"; }
            sDebugString += "\r\n(" + sResultSymbol + ") numFrequencyHops (" + numFrequencyHops.ToString() + "," + _statusValue.Value.ToString() + ")";

            _statusValue = touchController.GetStatusValue(22);
            // The value labelled numNoisyWires passes up to 2 and fails from 3.
            if (_statusValue.Value > 2 || FAIL_ALL) { sResultSymbol = "F"; sMainResult = "Fail"; } else { sResultSymbol = "P"; }
            sDebugString += "\r\n(" + sResultSymbol + ") numNoisyWires (" + _statusValue.Value.ToString() + ")";

            if (sMainResult == "PASS")
            {
                sMainDetail = "No noise detected";
            }
            else
            {
                sMainDetail = "Noise detected" + integrationHint;
            }

            _statusValue = touchController.GetStatusValue(8);
            // Example: 123456 / 1000 = 123.456, which rounds to 123.46. decimal.Round with two
            // digits rounds a midpoint to the even digit.
            decimal decScanFrequency = _statusValue.Value;
            decScanFrequency = decScanFrequency / 1000;
            decScanFrequency = decimal.Round(decScanFrequency, 2);
            sMainDetail += "\r\nScan Frequency: " + decScanFrequency.ToString() + "MHz";

            _statusValue = touchController.GetStatusValue(9);
            // Status 9 appears only in the debug text. It is also the last value read and so the
            // one returned.
            sDebugString += "\r\nDP: " + _statusValue.Value.ToString();

            setResult(TestId.CHECK_STATUS_VALUES, sMainResult, sMainDetail);
            setTestDebugDetail(TestId.CHECK_STATUS_VALUES, sDebugString);

            return _statusValue;
        }
        #endregion

        #region =========== Internal State Management & helpers

        /// <summary>
        /// While stateDownCounter is positive it is only decremented and the state is held.
        /// Otherwise the state advances by the rules below, and entering a wait state reloads the
        /// counter.
        /// </summary>
        private void GetNextState()
        {
            if (stateDownCounter > 0)
            {
                stateDownCounter--;
            }
            else
            {
                switch (eState)
                {
                    // FINAL_STATE is CHECK_STATUS_VALUES, so after its single pass the run always
                    // ends in FAIL_ALL, whatever the results were.
                    case FINAL_STATE: { eState = States.FAIL_ALL; } break;

                    case States.STABILIZING_POWER_UP_TIMER:
                    case States.STABILIZING_EQUALISE_1:
                    case States.STABILIZING_FIRST_TOUCH_MODE:
                    case States.STABILIZING_EQUALISE_2:
                        if (bEnableStateChange) { eState++; }
                        break;

                    // Only the handler moves this state on, by setting EQUALISE_COMPLETE, which
                    // the default case then increments.
                    case States.EQUALISE_ASYNC_WAIT: { } break;

                    case States.FAIL_ALL: { } break;

                    default: { eState++; } break;
                }


                // This is checked after the advance, so the counter is loaded in the same call
                // that enters the wait state. Example: the call that runs WHITE_GET enters
                // WHITE_WAIT with a counter of 19, and the 20th WHITE_WAIT call advances.
                switch (eState)
                {
                    case States.RAW_DATA_WHITE_WAIT:
                    case States.RAW_DATA_BLACK_WAIT:
                        stateDownCounter = numSecondsForRawDataCapture;
                        break;
                }
            }
        }

        private void Stabilizing_TimeOut_Timer_Start()
        {
            // A new Timer is created for each start and ticks every 1000 ms. A Windows Forms Timer
            // raises Tick on the thread pumping its message loop, so the counter advances only
            // while messages are processed.
            Stabilizing_TimeOut_Timer = new Timer();
            Stabilizing_TimeOut_Timer.Tick += new System.EventHandler(Stabilizing_TimeOut_Timer_Tick);
            Stabilizing_TimeOut_Timer.Interval = 1000;  // Check complete every second
            Stabilizing_TimeOut_Timer.Enabled = true;

            touchControllerStabilizationTimer = 0;
        }

        private void Stabilizing_TimeOut_Timer_Stop()
        {
            Stabilizing_TimeOut_Timer.Enabled = false;
        }

        private void Stabilizing_TimeOut_Timer_Tick(object sender, System.EventArgs e)
        {
            touchControllerStabilizationTimer++;
        }

        /// <summary>
        /// Returns true only when no stabilizing stage timed out. Otherwise it writes a Fail result
        /// and makes one debug-detail call for each flag that is set, in the order first-touch,
        /// equalization 1, equalization 2.
        /// </summary>
        private bool ShowStablizationResult()
        {
            bool bResult = false;

            if (!bTimeout_FirstTouchMode && !bTimeout_Equalization1 && !bTimeout_Equalization2)
            {
                setResult(TestId.STABILIZING, "PASS", "");
                bResult = true;
            }
            else
            {
                setResult(TestId.STABILIZING, "Fail", "Touch controller stablization time out.\nIncrease air gap between sensor and display, improve grounding, run Basic Setup.");
                if (bTimeout_FirstTouchMode) { setTestDebugDetail(TestId.STABILIZING, "FAIL. FirstTouchMode timeout"); }
                if (bTimeout_Equalization1) { setTestDebugDetail(TestId.STABILIZING, "FAIL. Equalization1 timeout"); }
                if (bTimeout_Equalization2) { setTestDebugDetail(TestId.STABILIZING, "FAIL. Equalization2 time out"); }
            }

            return bResult;
        }

        #endregion
    }
}
