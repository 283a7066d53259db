/*
 * Drives the deactivation (lower) touch threshold slider and ties it to the activation slider at
 * MVPContainer.Sensitivity_Presenter.touchThreshold. Whenever this value rises above the
 * activation value, the activation slider is raised to match and redrawn, so deactivation never
 * ends above activation. UpdateGraphics enforces this on screen. UpdateController enforces it
 * again before writing both thresholds, to a ZXY100 in one call or to a ZXY110 as two config
 * writes whose order depends on the direction of change. Only the ZXY100 and ZXY110 setups show
 * the controls; the multi-touch setups set a range but hide them.
 */
using System.Windows.Forms;
using Bratetor.SolriTro;
using static Bratetor.SolriTro.TouchController;

namespace WelleRel
{
    public class LowerTouchThreshold : Threshold
    {
        private Label label;
        private Button increaseButton;
        private Button decreaseButton;

        public LowerTouchThreshold(TrackBar _trackBar, Label _label, Button _increaseButton, Button _decreaseButton) : base(_trackBar)
        {
            label = _label;
            increaseButton = _increaseButton;
            decreaseButton = _decreaseButton;
        }

        protected override void UpdateGraphics(TouchController _touchController)
        {
            // The floor applies to every controller type. The clamp runs before the label is
            // built, so the label never shows a value below the floor.
            if (trackBar.Value < GlobalParameters.ZXY100_SENSITIVITY_LIMIT_LOW)
            {
                trackBar.Value = GlobalParameters.ZXY100_SENSITIVITY_LIMIT_LOW;
            }

            // The activation slider is raised first and then its OnUpdateGraphics is called, which
            // refreshes its own label and buttons. When there is no presenter, the coupling is
            // skipped.
            if (MVPContainer.Sensitivity_Presenter != null)
            {
                if (trackBar.Value > MVPContainer.Sensitivity_Presenter.touchThreshold.trackBar.Value)
                {
                    MVPContainer.Sensitivity_Presenter.touchThreshold.trackBar.Value = trackBar.Value;
                    MVPContainer.Sensitivity_Presenter.touchThreshold.OnUpdateGraphics(_touchController);
                }
            }
            // The & marks the next character as the label's access key in Windows Forms.
            label.Text = "&Deactivation Threshold: " + trackBar.Value.ToString();
            UpdateGUI();
        }

        protected override void UpdateController(TouchController _touchController)
        {
            ushort deactivate;

            deactivate = (ushort)trackBar.Value;

            // Unlike UpdateGraphics, this path reads the presenter without a null check, so
            // Sensitivity_Presenter must be set before any controller update.
            ushort activate = (ushort)MVPContainer.Sensitivity_Presenter.touchThreshold.trackBar.Value;

            switch (_touchController.touchControllerType)
            {
                case TouchControllerType.ZXY100:
                case TouchControllerType.ZXY110:
                    {
                        // If deactivation is above activation, activation is raised to it and read
                        // again. For example, deactivate 60 against activate 40 sends 60 for both.
                        if (trackBar.Value > activate)
                        {
                            MVPContainer.Sensitivity_Presenter.touchThreshold.trackBar.Value = trackBar.Value;
                            MVPContainer.Sensitivity_Presenter.touchThreshold.OnUpdateGraphics(_touchController);
                            activate = (ushort)MVPContainer.Sensitivity_Presenter.touchThreshold.trackBar.Value;
                        }

                        switch (_touchController.touchControllerType)
                        {
                            case TouchControllerType.ZXY100:
                                {
                                    // Both thresholds go in a single call as bytes, and the 10 to
                                    // 100 range from ZXY110_GUI_Setup fits in a byte.
                                    _touchController.zxy100.SetTouchThresholds((byte)deactivate, (byte)activate);
                                    break;
                                }
                            case TouchControllerType.ZXY110:
                                {
                                    // UpperThreshold is the upper value the controller holds now.
                                    // If the new lower value exceeds it, the upper value is
                                    // written first: with a held upper of 50 and new values 60 and
                                    // 70, writing 70 and then 60 keeps the stored lower value from
                                    // passing the stored upper between the two writes. Otherwise
                                    // the lower value goes first, which keeps the new upper from
                                    // dropping below the old lower.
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
            }
        }

        /// <summary>
        /// Disables each step button at its end of the range, then repaints the slider.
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
            trackBar.Enabled = false;
            label.Visible = false;
            trackBar.Visible = false;
            decreaseButton.Visible = false;
            increaseButton.Visible = false;
        }

        protected override void ZXY100_GUI_Setup()
        {
            ZXY110_GUI_Setup();
        }

        protected override void ZXY110_GUI_Setup()
        {
            decreaseButton.Enabled = true;
            increaseButton.Enabled = true;
            //Change deactivation threshold trackbar to 10 - 100 with increments of 10
            trackBar.Minimum = 10;
            trackBar.Maximum = 100;
            trackBar.SmallChange = 10;
            trackBar.TickFrequency = 10;
            trackBar.Enabled = true;

            label.Visible = true;
            trackBar.Visible = true;

            decreaseButton.Visible = true;
            increaseButton.Visible = true;
        }

        protected override void ZXY150_GUI_Setup()
        {
            ZXY500_GUI_Setup();
        }

        protected override void ZXY200_GUI_Setup()
        {
            ZXY500_GUI_Setup();
        }

        protected override void ZXY300_GUI_Setup()
        {
            ZXY500_GUI_Setup();
        }

        protected override void ZXY500_GUI_Setup()
        {
            decreaseButton.Enabled = true;
            increaseButton.Enabled = true;
            //Change deactivation threshold trackbar to 0 - 100 with increments of 10
            trackBar.Minimum = 0;
            trackBar.Maximum = 100;
            trackBar.SmallChange = 10;
            trackBar.TickFrequency = 10;
            trackBar.Enabled = true;

            // The controls stay hidden on these models, even though the buttons are left enabled.
            label.Visible = false;
            trackBar.Visible = false;

            decreaseButton.Visible = false;
            increaseButton.Visible = false;
        }
    }
}
