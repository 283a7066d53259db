/*
 * Drives the noise, touch, palm and failsafe indicator labels plus the status, device and
 * acknowledgement labels of an indicator bar view. A 200 ms timer, set up by InitialiseIndicators
 * and switched by the Start, Stop and Resume methods, calls UpdateIndicatorTimer_Tick. That tick
 * hides everything unless a controller is connected in application mode and no firmware update,
 * setup wizard or calibration is active. Otherwise three steps run in order: DetermineValuesToRead
 * picks readings from the selected tabs and controller type, ReadIndicatorValues polls the
 * controller over USB or serial, and UpdateIndicators turns the controller's state into label text
 * and visibility. Countdown and counter fields carry state between ticks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Models;
using WelleRel.Views;

namespace WelleRel.Presenters
{
    public class IndicatorBarPresenter
    {
        readonly I_IndicatorBarView view;
        /// <summary>
        /// Ticks left to keep showing "Noise" on a ZXY100; refilled to 10 (about 2 s at the 200 ms
        /// interval) every time noise is detected.
        /// </summary>
        private int noisyCountdown;
        /// <summary>
        /// Ticks left to show "Equalizing" on a ZXY100; refilled to 5 on each equalization and
        /// counted down only once the noise countdown has reached zero.
        /// </summary>
        private int equalizingCountdown;
        // This is used to reduce weight of polled operations over serial
        // Need a counter that ticks over, e.g. counts to 2 and resets to zero.
        private int serialCommsTickCounter;
        
        //Pause indicators
        private bool indicatorsPaused;
    
        public delegate void updateAckTextDelegate(String _text);

        /// <summary>
        /// Bound to the private updateAckLabel in the constructor, so other code can set the
        /// acknowledgement text through this public delegate.
        /// </summary>
        public updateAckTextDelegate updateAckText;

        public IndicatorBarPresenter(I_IndicatorBarView _view)
        {
            this.view = _view;
            view.Presenter = this;

            updateAckText = new updateAckTextDelegate(updateAckLabel);
        }

        /// <summary>
        /// Leaves the timer off; StartIndicatorTimer turns it on later. Each call attaches another
        /// Tick handler to the timer.
        /// </summary>
        public void InitialiseIndicators()
        {
            DisableIndicators();
            view.Indicator_Timer.Enabled = false;
            view.Indicator_Timer.Interval = 200;
            view.Indicator_Timer.Tick += new EventHandler(UpdateIndicatorTimer_Tick);
        }

        /// <summary>
        /// Starts with every read off, then turns on at most one tab-driven read, and only while
        /// Manual Setup is the main tab: signal level for Sensitivity, weight for Palm Rejection,
        /// pressure for Pressure Sensing. Frequency is read for ZXY110 whatever the tab.
        /// </summary>
        public IndicatorValues DetermineValuesToRead(TouchController _touchController)
        {
            IndicatorValues valuesToRead = new IndicatorValues
            {
                readCurrentSignalLevel = false,
                readPalmRejectWeight = false,
                readPressureSignalLevel = false,
                readFrequency = false
            };
            if (GlobalParameters.currentMainTab == TabPages.ManualSetup)
            {
                if (GlobalParameters.currentSettingsTab == TabPages.Sensitivity)
                {
                    valuesToRead.readCurrentSignalLevel = true;
                }
                else if (GlobalParameters.currentSettingsTab == TabPages.PalmRejection)
                {
                    valuesToRead.readPalmRejectWeight = true;
                }
                else if (GlobalParameters.currentSettingsTab == TabPages.PressureSensing)
                {
                    valuesToRead.readPressureSignalLevel = true;
                }
            }

            if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY110)
            {
                //This polling adversely affects the ZXY200 signal levels - see ticket #109914.
                valuesToRead.readFrequency = true;
            }
            
            return valuesToRead;
        }

        /// <summary>
        /// Carries out the reads chosen by DetermineValuesToRead. Any port type other than USB
        /// takes the serial branch, where only a ZXY100 or ZXY500 on a serial port polls anything
        /// and readFrequency is ignored.
        /// </summary>
        public void ReadIndicatorValues(TouchController _touchController, IndicatorValues _valuesToRead)
        { 
            if (_touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB)
            {
                if (_valuesToRead.readCurrentSignalLevel)
                {
                    // On USB a ZXY100 always fetches one report per tick, raw when the signal
                    // level is wanted and a touch report otherwise, and then a system report at
                    // the end.
                    if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                    {
                        _touchController.zxy100.GetSingleRawReport_NoRetry();
                    }
                    GlobalParameters.signalManagement.ReadCurrentSignalLevel();
                }
                else if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                {
                    _touchController.zxy100.GetSingleTouchReport_NoRetry();
                }

                if (_valuesToRead.readPalmRejectWeight)
                {
                    MVPContainer.PalmRejection_Presenter.OnUpdatePalmRejectWeight();
                }

                if (_valuesToRead.readPressureSignalLevel)
                {
                    GlobalParameters.signalManagement.ReadPressureSignalLevel();
                }

                if (_valuesToRead.readFrequency)
                {
                    GlobalParameters.signalManagement.ReadFrequency();
                }

                if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                {
                    _touchController.zxy100.UpdateSystemReport();
                }
            }
                
            else // we have serial comms
            {
                if ((_touchController.touchControllerType == TouchController.TouchControllerType.ZXY100) &&
                    (_touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL))
                {
                    // We only poll the controller for one item each ticker loop.
                    // Counter ticks over
                    serialCommsTickCounter++;
                    // The counter alternates 1, 0, 1, 0 from its start at zero, so each serial
                    // ZXY100 tick sends one kind of request. The first tick (counter 1) fetches a
                    // report and reads the signal level, the second (counter 0) fetches the system
                    // report, and so on.
                    if (serialCommsTickCounter == 2)
                    {
                        serialCommsTickCounter = 0;
                    }

                    // Here's our logic as to what we poll and how often we poll, due to the low speed of serial comms.
                    if (_valuesToRead.readCurrentSignalLevel)
                    {
                        if (serialCommsTickCounter == 0)
                        {
                            // This will update the noise display parameters
                            _touchController.zxy100.UpdateSystemReport();
                        }
                        else
                        {
                            _touchController.zxy100.GetSingleRawReport_NoRetry();
                            GlobalParameters.signalManagement.ReadCurrentSignalLevel();
                        }
                    }
                    else
                    {
                        // This will update the noise display parameters
                        if (serialCommsTickCounter == 0)
                        {
                            _touchController.zxy100.UpdateSystemReport();
                        }
                        else
                        {
                            // Without the Sensitivity tab the touch report replaces the raw
                            // report, but the signal level is still read on these ticks.
                            _touchController.zxy100.GetSingleTouchReport_NoRetry();
                            GlobalParameters.signalManagement.ReadCurrentSignalLevel();
                        }
                    }
                }

                else if ((_touchController.touchControllerType == TouchController.TouchControllerType.ZXY500) &&
               (_touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL))
                
                {
                    // The serial ZXY500 branch sends no extra reports and reads only what the
                    // selected tab asks for.
                    if (_valuesToRead.readCurrentSignalLevel)
                    {
                        // Signal levels update noise/touch LEDs
                        GlobalParameters.signalManagement.ReadCurrentSignalLevel();
                    }
                    if (_valuesToRead.readPalmRejectWeight)
                    {
                        MVPContainer.PalmRejection_Presenter.OnUpdatePalmRejectWeight();
                    }
                    if (_valuesToRead.readPressureSignalLevel)
                    {
                        GlobalParameters.signalManagement.ReadPressureSignalLevel();
                    }
                }
            }
        }

        public void UpdateIndicators(TouchController _touchController)
        {
            // Without a controller, or outside application mode, nothing is decoded and all
            // indicators are hidden.
            if ((_touchController == null) ||
                (_touchController.commsPort.commsPortMode != CommsPort.CommsPortMode.APP))
            {
                DisableIndicators();
                return;
            }
            switch (_touchController.touchControllerType)
            {
                // Types not listed leave the labels in whatever state the last update set.
                default:
                    break;
                case TouchController.TouchControllerType.ZXY100:
                    ZXY100_UpdateIndicators(_touchController);
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    ZXY110_UpdateIndicators(_touchController);
                    break;
                case TouchController.TouchControllerType.ZXY150:
                    ZXY150_UpdateIndicators(_touchController);
                    break;
                case TouchController.TouchControllerType.ZXY200:
                    ZXY200_UpdateIndicators(_touchController);
                    break;
                case TouchController.TouchControllerType.ZXY300:
                    ZXY300_UpdateIndicators(_touchController);
                    break;
                case TouchController.TouchControllerType.ZXY500:
                    ZXY500_UpdateIndicators(_touchController);
                    break;
                case TouchController.TouchControllerType.ZXYBC1:
                    ZXYBC1_UpdateIndicators(_touchController);
                    break;
            }
        }

       
        /// <summary>
        /// Hides the four indicator labels and clears the status line; it is the fallback whenever
        /// a tick cannot or should not poll.
        /// </summary>
        public void DisableIndicators()
        {
            view.NoiseIndicator_Label.Visible = false;
            view.TouchIndicator_Label.Visible = false;
            view.PalmIndicator_Label.Visible = false;
            view.FailsafeIndicator_Label.Visible = false;
            UpdateStatus("");
        }


        public void StartIndicatorTimer(TouchController _touchController)
        { 
            // The timer is switched off first, so a null controller or port, or a HID ETS device,
            // leaves it stopped.
            view.Indicator_Timer.Enabled = false;

            if (_touchController != null && _touchController.commsPort != null)
            {
                if (_touchController.commsPort.isElvezaHidEtsDevice())
                {
                    // For HID ETS devices the indicators stay off and indicatorsPaused keeps its
                    // previous value.
                    view.Indicator_Timer.Enabled = false;
                    return;
                }

                ElroNia.tsLog(2, "enableUpdateLEDSTimer ...");
                view.Indicator_Timer.Enabled = true;
                // A real start clears any pending pause, so a later ResumeIndicatorTimer has
                // nothing to resume.
                indicatorsPaused = false;
                ElroNia.tsLog(2, "Done");
            }
        }

        /// <summary>
        /// Passing true records the stop as a pause that ResumeIndicatorTimer can undo; a plain
        /// stop clears that record, so Resume then leaves the timer off.
        /// </summary>
        public void StopIndicatorTimer(bool _pause = false)
        {
            view.Indicator_Timer.Enabled = false;
            indicatorsPaused = _pause;
        }

        /// <summary>
        /// Guards run in order, and any failure hides the indicators and ends the tick. They check
        /// the connection, the pausePolling flag set during firmware updates, that a controller and
        /// its port exist (checked before commsPort is dereferenced), application mode, the
        /// firmware tab, a running install wizard and a visible calibration form. The timer stays
        /// enabled, so the checks repeat every tick.
        /// </summary>
        public void UpdateIndicatorTimer_Tick(object sender, EventArgs e)
        {
            if (!GlobalParameters.controller.isConnected)
            {
                DisableIndicators();
                return;
            }
            
            if (GlobalParameters.pausePolling)
            {
                DisableIndicators();
                return;
            }

            if (GlobalParameters.controller.GetTouchController() == null)
            {
                DisableIndicators();
                return;
            }

            if (GlobalParameters.controller.GetTouchController().commsPort == null)
            {
                DisableIndicators();
                return;
            }

            if (GlobalParameters.controller.GetTouchController().commsPort.commsPortMode != CommsPort.CommsPortMode.APP)
            {
                DisableIndicators();
                return;
            }

            if (GlobalParameters.currentMainTab == TabPages.FirmwareUpdate)
            {
                DisableIndicators();
                return;
            }

            if (MVPContainer.InstallWizard_Presenter.IsRunningSetupOrTesting())
            {
                DisableIndicators();
                return;
            }

            if (GlobalParameters.controller.Calibration.ControllerCalibrationForm != null &&
                GlobalParameters.controller.Calibration.ControllerCalibrationForm.Visible)
            {
                //occationally it was observed to get null
                DisableIndicators();
                return;
            }

            //get status values
            ReadIndicatorValues(GlobalParameters.controller.GetTouchController(),
                                DetermineValuesToRead(GlobalParameters.controller.GetTouchController()));

            //update GUI
            UpdateIndicators(GlobalParameters.controller.GetTouchController());
            
        }

        /// <summary>
        /// Restarts the timer only after a StopIndicatorTimer(true) that no later stop or start has
        /// overridden.
        /// </summary>
        public void ResumeIndicatorTimer()
        {
            if (indicatorsPaused)
            {
                view.Indicator_Timer.Enabled = true;
            }
        }

        /// <summary>
        /// ZXY100 indicators come from controller queries rather than a status word, and the two
        /// countdown fields stretch short events across several ticks.
        /// </summary>
        private void ZXY100_UpdateIndicators(TouchController _touchController)
        {
            bool showTouched = false;
            bool showNoisy = false;
            bool showEqualizing = false;


            if (_touchController.isTouched())
            {
                showTouched = true;
            }

            if (_touchController.zxy100.noiseDetected())
            {
                // Trace: noise detected once sets the count to 10, and this tick shows "Noise" and
                // counts down to 9. Nine more quiet ticks keep it shown until the count reaches 0,
                // ten ticks in all.
                noisyCountdown = 10;
            }
            if (noisyCountdown > 0)
            {
                showNoisy = true;
            }

            if (_touchController.zxy100.hasEqualized())
            {
                equalizingCountdown = 5;
            }
            if (equalizingCountdown > 0)
            {
                showEqualizing = true;
            }

            if ((showTouched || showNoisy || showEqualizing))
            {
                if (showTouched)
                {
                    this.view.TouchIndicator_Label.Visible = true;
                    this.view.TouchIndicator_Label.Text = "Touch";
                }
                else
                {
                    this.view.TouchIndicator_Label.Visible = false;
                }
                if (showNoisy)
                {
                    noisyCountdown--;
                    this.view.NoiseIndicator_Label.Visible = true;
                    this.view.NoiseIndicator_Label.Text = "Noise";
                }
                // Equalizing takes the label only once the noise count is zero, and can do so on
                // the same tick that count drops from 1 to 0, overwriting "Noise". For example,
                // counts 1 and 5 become 0 and 4 with "Equalizing" shown.
                if (noisyCountdown == 0 && showEqualizing)
                {
                    equalizingCountdown--;
                    this.view.NoiseIndicator_Label.Visible = true;
                    this.view.NoiseIndicator_Label.Text = "Equalizing";
                }
                else if (!showNoisy)
                {
                    this.view.NoiseIndicator_Label.Visible = false;
                }
                return;
            }
            // Reached only when there is no touch, noise or equalizing to show; this also clears
            // the status text.
            DisableIndicators();


        }


        /// <summary>
        /// Decodes status value 28 into the noise, touch and palm labels and never touches the
        /// failsafe label. A missing value, or one whose Id is 255, returns without changing any
        /// label.
        /// </summary>
        private void ZXY110_UpdateIndicators(TouchController _touchController)
        {
            TouchController.StatusValue statusValue = _touchController.GetStatusValue(28);
            if (statusValue == null)
            {
                return;
            }
            if (statusValue.Id == 255)
            {
                return;
            }

            // Bit 0 enables the noise label, bit 1 the touch label and bit 3 the palm label;
            // three-bit fields at bits 4-6, 7-9 and 13-15 pick their text. Shifts bind tighter
            // than &, so status >> 4 & 7 is (status >> 4) & 7.
            int status = statusValue.Value;
            if ((status & 1) != 0)
            {
                this.view.NoiseIndicator_Label.Visible = true;
                int num = status >> 4 & 7;
                // Within bits 4-6 the flags are checked by priority, not by value: the 2 flag
                // first, then 1, then 4. For example, status 0x31 gives field 3, which has the 2
                // flag set, so "Hopping" wins over "First Touch".
                if ((num & 2) > 0)
                {
                    this.view.NoiseIndicator_Label.Text = "Hopping";
                }
                else if ((num & 1) > 0)
                {
                    this.view.NoiseIndicator_Label.Text = "First Touch";
                }
                else if ((num & 4) > 0)
                {
                    this.view.NoiseIndicator_Label.Text = "Equalizing";
                }
                else
                {
                    // With the noise bit set but none of the three flags, the label stays visible
                    // with blank text.
                    this.view.NoiseIndicator_Label.Text = "     ";
                }
            }
            else
            {
                this.view.NoiseIndicator_Label.Visible = false;
            }
            if ((status & 2) != 0)
            {
                this.view.TouchIndicator_Label.Visible = true;
                this.view.TouchIndicator_Label.BackColor = Color.Green;
                // "Touch" appears only when bits 7-9 equal exactly 1. For example, 0x82 (bits 1
                // and 7) shows "Touch", while 0x102 (bits 1 and 8, field 2) shows a blank green
                // label.
                if ((status >> 7 & 7) == 1)
                {
                    this.view.TouchIndicator_Label.Text = "Touch";
                }
                else
                {
                    this.view.TouchIndicator_Label.Text = "     ";
                }
            }
            else
            {
                this.view.TouchIndicator_Label.Visible = false;
            }
            if ((status & 8) != 0)
            {
                this.view.PalmIndicator_Label.Visible = true;
                if ((status >> 13 & 7) == 1)
                {
                    this.view.PalmIndicator_Label.Text = "Palm";
                }
                else
                {
                    this.view.PalmIndicator_Label.Text = "    ";
                }
            }
            else
            {
                this.view.PalmIndicator_Label.Visible = false;
            }
        }

        private void ZXY150_UpdateIndicators(TouchController _touchController)
        {
            this.ZXY500_UpdateIndicators(_touchController);
        }

        private void ZXY200_UpdateIndicators(TouchController _touchController)
        {
            this.ZXY500_UpdateIndicators(_touchController);
        }

        private void ZXY300_UpdateIndicators(TouchController _touchController)
        {
            this.ZXY500_UpdateIndicators(_touchController);
        }

        /// <summary>
        /// Shared decoder for ZXY150, ZXY200, ZXY300 and ZXY500, reading status value 223. Bits 0
        /// to 3 enable the noise, touch, failsafe and palm labels, with the same field positions as
        /// ZXY110 but exact values in bits 4-6. A null value leaves every label unchanged.
        /// </summary>
        private void ZXY500_UpdateIndicators(TouchController _touchController)
        {
            TouchController.StatusValue statusValue = _touchController.GetStatusValue(223);
            if (statusValue != null)
            {
                int status = statusValue.Value;


                if ((status & 1) != 0)
                {
                    this.view.NoiseIndicator_Label.Visible = true;
                    int num = status >> 4 & 7;
                    // Exact matches only: 1 First Touch, 2 Noise, 3 Fault, 4 Equalizing, and any
                    // other value, such as 5, gives blank text. For example, status 0x21 gives
                    // field 2 and shows "Noise".
                    if (num == 1)
                    {
                        this.view.NoiseIndicator_Label.Text = "First Touch";
                    }
                    else if (num == 2)
                    {
                        this.view.NoiseIndicator_Label.Text = "Noise";
                    }
                    else if (num == 3)
                    {
                        this.view.NoiseIndicator_Label.Text = "Fault";
                    }
                    else if (num == 4)
                    {
                        this.view.NoiseIndicator_Label.Text = "Equalizing";
                    }
                    else
                    {
                        this.view.NoiseIndicator_Label.Text = "     ";
                    }
                }
                else
                {
                    this.view.NoiseIndicator_Label.Visible = false;
                }

                
                if ((status & 2) != 0)
                {
                    this.view.TouchIndicator_Label.Visible = true;
                    if ((status >> 7 & 7) == 1)
                    {
                        this.view.TouchIndicator_Label.Text = "Touch";
                    }
                    else
                    {
                        this.view.TouchIndicator_Label.Text = "     ";
                    }
                }
                else
                {
                    this.view.TouchIndicator_Label.Visible = false;
                }


                if ((status & 4) != 0)
                {
                    // Stays empty unless the device is a ZXY500 in application mode that reports
                    // failsafe. For the other types routed here, the failsafe label becomes
                    // visible with no text.
                    string failsafeMsg = "";

                    if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY500 &&
                       _touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP &&
                        _touchController.zxy500.isInFailSafe())
                    {
                        if (_touchController.zxy500.isInFailSafe_NoSensorMode())
                        {
                            //new behaviour to switch to "No sensor" mode
                            failsafeMsg = "No Sensor";

                            if (GlobalParameters.controller != null)
                            {

                                // Called again on every tick while this no-sensor condition holds,
                                // since each tick decodes the status afresh.
                                GlobalParameters.controller.SetFailSafeMode();
                            }
                        }
                        else
                        {
                            failsafeMsg = "FailSafe";
                        }
                    }

                    //Set Label
                    this.view.FailsafeIndicator_Label.Text = failsafeMsg;
                    this.view.FailsafeIndicator_Label.Visible = true;
                }
                else
                {
                    this.view.FailsafeIndicator_Label.Visible = false;


                    this.view.FailsafeIndicator_Label.Text = "";
                }

                if ((status & 8) != 0)
                {
                    this.view.PalmIndicator_Label.Visible = true;
                    if ((status >> 13 & 7) == 1)
                    {
                        this.view.PalmIndicator_Label.Text = "Palm";
                    }
                    else
                    {
                        this.view.PalmIndicator_Label.Text = "    ";
                    }
                }
                else
                {
                    this.view.PalmIndicator_Label.Visible = false;
                }
            }
        }


        /// <summary>
        /// Reads status value 9 as four 4-bit groups at bits 0-3, 4-7, 8-11 and 12-15, and a label
        /// reacts if any group has its bit. Bit 0 of a group gives Noise, bit 1 Pressed, bit 2
        /// Fault, and bit 3 shows "LEDs" on the palm label and turns a visible fault into "24V".
        /// For example, 0xC0 sets bits 2 and 3 of the second group, so the failsafe label reads
        /// "24V" and the palm label "LEDs".
        /// </summary>
        private void ZXYBC1_UpdateIndicators(TouchController _touchController)
        {
            TouchController.StatusValue statusValue = _touchController.GetStatusValue(9);
            if (statusValue != null)
            {
                int status = statusValue.Value;

                //noise
                if ((status & 1) == 0 && (status & 16) == 0 && (status & 256) == 0 && (status & 4096) == 0)
                {
                    this.view.NoiseIndicator_Label.Enabled = false;
                    this.view.NoiseIndicator_Label.Visible = false;
                }
                else
                {
                    this.view.NoiseIndicator_Label.Enabled = true;
                    this.view.NoiseIndicator_Label.Visible = true;
                    this.view.NoiseIndicator_Label.Text = "Noise";
                }

                //touch
                if ((status & 2) != 0 || (status & 32) != 0 || (status & 512) != 0 || (status & 8192) != 0)
                {
                    this.view.TouchIndicator_Label.Visible = true;
                    this.view.TouchIndicator_Label.Text = "Pressed";
                }
                else
                {
                    this.view.TouchIndicator_Label.Visible = false;
                }

                //failsafe
                if ((status & 4) != 0 || (status & 64) != 0 || (status & 1024) != 0 || (status & 16384) != 0)
                {
                    this.view.FailsafeIndicator_Label.Visible = true;
                    this.view.FailsafeIndicator_Label.Text = "Fault";

                    //24V only errors
                    if ((status & 8) != 0 || (status & 128) != 0 || (status & 2048) != 0 || (status & 32768) != 0)
                    {
                        this.view.FailsafeIndicator_Label.Text = "24V";
                    }
                }
                else
                {
                    this.view.FailsafeIndicator_Label.Visible = false;
                }

                //palm
                if ((status & 8) != 0 || (status & 128) != 0 || (status & 2048) != 0 || (status & 32768) != 0)
                {
                    this.view.PalmIndicator_Label.Visible = true;
                    this.view.PalmIndicator_Label.Text = "LEDs";
                }
                else
                {
                    this.view.PalmIndicator_Label.Visible = false;
                }

            }

        }

        /// <summary>
        /// Arms the timer that later hides the acknowledgement label through OnShowCommsTimer_Tick.
        /// </summary>
        public void StartCommsResultTimer()
        {
            view.CommsResult_Timer.Enabled = true;
        }

        public void StopCommsResultTimer()
        {
            view.CommsResult_Timer.Enabled = false;
        }

        /// <summary>
        /// Hides the acknowledgement label and disables the timer on its first tick, so it fires
        /// once per StartCommsResultTimer.
        /// </summary>
        public void OnShowCommsTimer_Tick()
        {
            view.Ack_Label.Visible = false;
            view.CommsResult_Timer.Enabled = false;
        }

        public void UpdateStatus(String _status)
        {
            view.Status_Label.Text = _status;
            // Refresh repaints the label at once instead of waiting for the message loop, so the
            // text appears even while the UI thread stays busy.
            view.Status_Label.Refresh();
        }

        public void SetSelectedDevice(String _selectedDevice)
        {
            view.SelectedDevice_Label.Text = _selectedDevice;
        }

        public String GetSelectedDevice()
        {
            return view.SelectedDevice_Label.Text;
        }

        /// <summary>
        /// Returns the acknowledgement label itself, so callers can change more than its text.
        /// </summary>
        public Label GetAck()
        {
            return view.Ack_Label;
        }

        private void updateAckLabel(String _str)
        {
            view.Ack_Label.Text = _str;
        }

    }
}
