/*
 * Drives the main touch threshold slider for every controller model. On a ZXY100 or ZXY110 it is
 * the activation threshold, paired with the deactivation slider at
 * MVPContainer.Sensitivity_Presenter.lowerTouchThreshold. Both UpdateGraphics and UpdateController
 * pull that slider down so deactivation never ends above activation. On the ZXY150, ZXY200, ZXY300
 * and ZXY500 it is a single threshold written on its own. InitialiseGUI picks the setup for the
 * attached model, which fixes the slider range and which controls show, then calls UpdateGUI so
 * the step buttons match the value.
 */
using System.Windows.Forms;
using Bratetor.SolriTro;
using static Bratetor.SolriTro.TouchController;

namespace WelleRel
{
    public class TouchThreshold : Threshold
    {
        private ProgressBar progressBar;
        private Label thresholdLabel;
        private Label signalLabel;
        private Button increaseButton;
        private Button decreaseButton;
        private Button suggestionButton;

        public TouchThreshold(TrackBar _trackBar, ProgressBar _progressBar, Label _thresholdLabel, Label _signalLabel, Button _increaseButton, Button _decreaseButton, Button _suggestionButton) : base(_trackBar)
        {
            progressBar = _progressBar;
            thresholdLabel = _thresholdLabel;
            signalLabel = _signalLabel;
            increaseButton = _increaseButton;
            decreaseButton = _decreaseButton;
            suggestionButton = _suggestionButton;
        }

        protected override void UpdateGraphics(TouchController _touchController)
        {
            // UNKNOWN and any unlisted type leave the label text unchanged, but the buttons are
            // still refreshed below.
            switch (_touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                case TouchController.TouchControllerType.ZXY110:
                    {
                        thresholdLabel.Text = "Activation Threshold: " + trackBar.Value.ToString();
                        if (MVPContainer.Sensitivity_Presenter != null)
                        {
                            // The deactivation slider is lowered first and then its
                            // OnUpdateGraphics is called, which refreshes its label and buttons.
                            // When there is no presenter, the coupling is skipped.
                            if (MVPContainer.Sensitivity_Presenter.lowerTouchThreshold.trackBar.Value > trackBar.Value)
                            {
                                MVPContainer.Sensitivity_Presenter.lowerTouchThreshold.trackBar.Value = trackBar.Value;
                                MVPContainer.Sensitivity_Presenter.lowerTouchThreshold.OnUpdateGraphics(_touchController);
                            }
                        }
                        break;
                    }
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    {
                        thresholdLabel.Text = "Touch Threshold: " + trackBar.Value.ToString();
                        break;
                    }

                case TouchControllerType.UNKNOWN:
                    break;

            }

            UpdateGUI();
        }

        protected override void UpdateController(TouchController _touchController)
        {
            // Read before the switch, so Sensitivity_Presenter must be set for every model,
            // including the multi-touch ones that never use the value.
            ushort deactivate = (ushort)MVPContainer.Sensitivity_Presenter.lowerTouchThreshold.trackBar.Value;

            ushort activate = (ushort)trackBar.Value;

            switch (_touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                case TouchController.TouchControllerType.ZXY110:
                    {
                        // The three steps run in this order so the result is floor ≤ deactivate ≤
                        // activate. Activation is raised to the ZXY100 floor first, then
                        // deactivation is pulled down to activation, then deactivation is raised
                        // to the floor, which cannot pass activation because activation already
                        // meets the floor. For example, activation 30 with deactivation 50 sends
                        // 30 for both.
                        if (activate < GlobalParameters.ZXY100_SENSITIVITY_LIMIT_LOW)
                        {
                            trackBar.Value = GlobalParameters.ZXY100_SENSITIVITY_LIMIT_LOW;
                            activate = (ushort)trackBar.Value;
                        }

                        if (deactivate > trackBar.Value)
                        {
                            MVPContainer.Sensitivity_Presenter.lowerTouchThreshold.trackBar.Value = trackBar.Value;
                            deactivate = (ushort)trackBar.Value;
                            MVPContainer.Sensitivity_Presenter.lowerTouchThreshold.OnUpdateGraphics(_touchController);
                        }

                        if (deactivate < GlobalParameters.ZXY100_SENSITIVITY_LIMIT_LOW)
                        {
                            // This raise writes the lower slider without calling its
                            // OnUpdateGraphics, so its label is not refreshed here.
                            MVPContainer.Sensitivity_Presenter.lowerTouchThreshold.trackBar.Value = GlobalParameters.ZXY100_SENSITIVITY_LIMIT_LOW;
                            deactivate = (ushort)GlobalParameters.ZXY100_SENSITIVITY_LIMIT_LOW;
                        }

                        switch (_touchController.touchControllerType)
                        {
                            case TouchController.TouchControllerType.ZXY100:
                                {
                                    // Bytes are enough for the 10 to 100 range that
                                    // ZXY110_GUI_Setup sets.
                                    _touchController.zxy100.SetTouchThresholds((byte)deactivate, (byte)activate);
                                    break;
                                }
                            case TouchController.TouchControllerType.ZXY110:
                                {
                                    // Compares the new lower value with the upper threshold the
                                    // controller holds now. If the new lower value is higher, the
                                    // upper value is written first; otherwise the lower value is.
                                    // Either way the stored lower value stays at or below the
                                    // stored upper one between the writes. For example, with a
                                    // held upper of 40 and new values 50 and 60, the 60 goes
                                    // first.
                                    if (deactivate > _touchController.UpperThreshold)
                                    {
                                        // INCREASING
                                        _touchController.SetConfigParam((int)ZXY110.ConfigParamIds.CONFIG_PARAM_ID__UPPER_THRESHOLD, (ushort)activate);
                                        _touchController.SetConfigParam((int)ZXY110.ConfigParamIds.CONFIG_PARAM_ID__LOWER_THRESHOLD, (ushort)deactivate);
                                    }
                                    else
                                    {
                                        // DECREASING
                                        _touchController.SetConfigParam((int)ZXY110.ConfigParamIds.CONFIG_PARAM_ID__LOWER_THRESHOLD, (ushort)deactivate);
                                        _touchController.SetConfigParam((int)ZXY110.ConfigParamIds.CONFIG_PARAM_ID__UPPER_THRESHOLD, (ushort)activate);
                                    }
                                    break;
                                }
                        }

                        break;
                    }
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    {
                        // The multi-touch models use their own floor and write only the upper
                        // threshold; the deactivation slider plays no part.
                        if (trackBar.Value < GlobalParameters.ZXY200_SENSITIVITY_LIMIT_LOW)
                        {
                            trackBar.Value = GlobalParameters.ZXY200_SENSITIVITY_LIMIT_LOW;
                        }
                        _touchController.SetConfigParam((int)MultiTouchController.ConfigParamIds.CONFIG_PARAM_ID__UPPER_THRESHOLD, (ushort)trackBar.Value);
                        break;
                    }
            }
        }

        /// <summary>
        /// Chooses the setup by model. Only the ZXY100 and ZXY110 setups take the controller, which
        /// the ZXY100 setup uses to inspect the comms port. UNKNOWN and any unlisted type get the
        /// default setup.
        /// </summary>
        public override void InitialiseGUI(TouchController _touchController)
        {
            switch (_touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    {
                        ZXY100_GUI_Setup(_touchController);
                        break;
                    }
                case TouchController.TouchControllerType.ZXY110:
                    {
                        ZXY110_GUI_Setup(_touchController);
                        break;
                    }
                case TouchController.TouchControllerType.ZXY150:
                    {
                        ZXY150_GUI_Setup();
                        break;
                    }
                case TouchController.TouchControllerType.ZXY200:
                    {
                        ZXY200_GUI_Setup();
                        break;
                    }
                case TouchController.TouchControllerType.ZXY300:
                    {
                        ZXY300_GUI_Setup();
                        break;
                    }
                case TouchController.TouchControllerType.ZXY500:
                    {
                        ZXY500_GUI_Setup();
                        break;
                    }
                default:
                    {
                        Default_GUI_Setup();
                        break;
                    }
            }

            // Runs after the setup because the setup changes Minimum and Maximum, and those decide
            // the button states.
            UpdateGUI();
        }

        /// <summary>
        /// Disables the increase button at Maximum and the decrease button at Minimum, then
        /// repaints the slider.
        /// </summary>
        public void UpdateGUI()
        {
            if (trackBar.Value == trackBar.Maximum)
            {
                increaseButton.Enabled = false;
            }
            else
            {
                increaseButton.Enabled = true;
            }

            if (trackBar.Value == trackBar.Minimum)
            {
                decreaseButton.Enabled = false;
            }
            else
            {
                decreaseButton.Enabled = true;
            }

            trackBar.Invalidate();

        }

        protected override void Default_GUI_Setup()
        {
            decreaseButton.Enabled = false;
            increaseButton.Enabled = false;
            // A 0 to 100 range is set even though every control is hidden and disabled.
            trackBar.Minimum = 0;
            trackBar.Maximum = 100;
            trackBar.SmallChange = 10;
            trackBar.TickFrequency = 10;
            trackBar.Enabled = false;
            thresholdLabel.Visible = false;
            trackBar.Visible = false;
            decreaseButton.Visible = false;
            increaseButton.Visible = false;
            progressBar.Visible = false;
            signalLabel.Visible = false;
            suggestionButton.Enabled = false;
            suggestionButton.Visible = false;
        }

        protected override void ZXY100_GUI_Setup(TouchController _touchController)
        {
            // Starts from the ZXY110 layout and only adds the signal display. The type test keeps
            // that display hidden if this method runs for another model.
            ZXY110_GUI_Setup(_touchController);
            if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
            {
                // Don't show progress bars if connected to a ZXY100 via a zKey (AKA ElvezaHID)


                if (_touchController.commsPort.commsPortType != CommsPort.CommsPortType.USB || !_touchController.commsPort.isElvezaHidEtsDevice())
                {
                    // Shows the progress bar and the signal label unless the port is USB and
                    // isElvezaHidEtsDevice reports true. A port that is not USB shows them without
                    // asking the device.
                    progressBar.Enabled = true;
                    progressBar.Visible = true;
                    signalLabel.Enabled = true;
                    signalLabel.Visible = true;
                }
            }
        }

        protected override void ZXY110_GUI_Setup(TouchController _touchController)
        {
            decreaseButton.Enabled = true;
            increaseButton.Enabled = true;
            // Sets the bar to 0 to 100 but leaves the visibility of the progress bar and signal
            // label unchanged. Only the ZXY100 path and the multi-touch setup turn them on.
            progressBar.Maximum = 100;
            progressBar.Minimum = 0;
            // The slider runs from 10 to 100 in steps of 10, which keeps the values sent to a
            // ZXY100 within a byte.
            trackBar.Minimum = 10;
            trackBar.Maximum = 100;
            trackBar.SmallChange = 10;
            trackBar.TickFrequency = 10;

            trackBar.Enabled = true;
            thresholdLabel.Visible = true;
            trackBar.Visible = true;

            decreaseButton.Visible = true;
            increaseButton.Visible = true;
            suggestionButton.Enabled = true;
            suggestionButton.Visible = true;

        }

        protected override void ZXY150_GUI_Setup()
        {
            ZXY500_GUI_Setup();
        }

        protected override void ZXY200_GUI_Setup()
        {
            ZXY500_GUI_Setup();
            //EdgeConsiderations
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
            {
                // Under the EDGE_X_ZXY200 customization, a ZXY200 keeps the multi-touch layout but
                // its suggestion button is disabled and hidden.
                suggestionButton.Enabled = false;
                suggestionButton.Visible = false;
            }
        }

        protected override void ZXY300_GUI_Setup()
        {
            ZXY500_GUI_Setup();
        }

        protected override void ZXY500_GUI_Setup()
        {
            decreaseButton.Enabled = true;
            increaseButton.Enabled = true;
            // The progress bar and the slider both top out at 500, so signal and threshold share a
            // scale. The slider minimum of 25 is set separately from the
            // ZXY200_SENSITIVITY_LIMIT_LOW floor enforced in UpdateController.
            progressBar.Maximum = 500;
            progressBar.Minimum = 0;
            trackBar.Minimum = 25;
            trackBar.Maximum = 500;
            trackBar.SmallChange = 10;
            trackBar.TickFrequency = 10;

            trackBar.Enabled = true;
            thresholdLabel.Visible = true;
            trackBar.Visible = true;

            decreaseButton.Visible = true;
            increaseButton.Visible = true;
            // Unlike the ZXY110 setup, this setup turns the signal display on itself.
            progressBar.Enabled = true;
            progressBar.Visible = true;
            signalLabel.Enabled = true;
            signalLabel.Visible = true;
            suggestionButton.Enabled = true;
            suggestionButton.Visible = true;
        }


    }
}
