/*
 * Shows a palm-rejection reading from the device beside a palm-rejection threshold slider.
 * ReadPalmRejectWeight fetches a status value from the current controller. SetPalmRejectWeight
 * clamps that value onto a progress bar and a signal label. UpdateGraphics and UpdateController
 * show and send the slider value, and the slider's minimum means off. The ZXY110 and multi-touch
 * setups give the progress bar and slider the same maximum so the reading and the threshold share
 * a scale. The ZXY100 gets the disabled default.
 */
using Bratetor.SolriTro;
using System.Windows.Forms;
using static Bratetor.SolriTro.TouchController;

namespace WelleRel
{
    public class PalmRejection : Threshold
    {
        private ProgressBar progressBar;
        private Label label;
        private Label signalLabel;
        private Button increaseButton;
        private Button decreaseButton;
        private Button suggestionButton;

        public PalmRejection(TrackBar _trackBar, ProgressBar _progressBar, Label _label, Label _signalLabel, Button _increaseButton, Button _decreaseButton, Button _suggestedButton) : base(_trackBar)
        {
            progressBar = _progressBar;
            label = _label;
            signalLabel = _signalLabel;
            increaseButton = _increaseButton;
            decreaseButton = _decreaseButton;
            suggestionButton = _suggestedButton;
        }

        public StatusValue ReadPalmRejectWeight()
        {
            StatusValue _statusValue = null;

            // Returns null when no controller is attached, and also for a ZXY100 or any unlisted
            // type, so callers must handle null.
            if (GlobalParameters.controller.GetTouchController() == null)
            {
                return null;
            }

            switch (GlobalParameters.controller.GetTouchController().touchControllerType)
            {
                case TouchControllerType.ZXY110:
                    {
                        // The ZXY110 reading comes from status index 35; the four multi-touch
                        // models use index 1.
                        _statusValue = GlobalParameters.controller.GetTouchController().GetStatusValue(35);
                        break;
                    }
                case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200:
                case TouchControllerType.ZXY300:
                case TouchControllerType.ZXY500:
                    {
                        _statusValue = GlobalParameters.controller.GetTouchController().GetStatusValue(1);
                        break;
                    }
                case TouchControllerType.ZXY100:
                    {
                        break;
                    }
            }

            return _statusValue;

        }

        public void SetPalmRejectWeight(StatusValue statusValue)
        {
            // A null status, such as ReadPalmRejectWeight returns with no controller, leaves the
            // display unchanged.
            if (statusValue != null)
            {
                int value = statusValue.Value;

                // Clamps the reading into the bar's range, because the ProgressBar.Value setter
                // throws outside Minimum..Maximum. For example, 120 against a Maximum of 100 is
                // shown as 100.
                if (value > progressBar.Maximum)
                {
                    value = progressBar.Maximum;
                }

                if (value < progressBar.Minimum)
                {
                    value = progressBar.Minimum;
                }

                // Value is written more than once so the target is reached by a change from a
                // neighbouring value. Below Maximum the detour goes up to value + 1 and back. At
                // Maximum it goes down to value − 1 instead, since value + 1 would throw.
                if (value < progressBar.Maximum)
                {
                    progressBar.Value = value + 1;
                    progressBar.Value = value;
                }
                else
                {
                    progressBar.Value = value;
                    progressBar.Value = value - 1;
                    progressBar.Value = value;
                }



                // The label shows the clamped value, not the raw reading.
                signalLabel.Text = "Signal Level: " + value.ToString();
            }
        }


        protected override void UpdateGraphics(Bratetor.SolriTro.TouchController touchController)
        {
            int value = trackBar.Value;

            string text = "Palm Rejection Threshold: ";
            // The slider minimum is shown as OFF instead of a number.
            if (value == trackBar.Minimum)
            {
                text = text + "OFF";
            }
            else
            {
                text = text + trackBar.Value.ToString();
            }

            label.Text = text;

            UpdateGUI();
        }

        protected override void UpdateController(Bratetor.SolriTro.TouchController touchController)
        {
            // The ZXY110 and the multi-touch models use different parameter ids. A ZXY100 or an
            // unlisted type gets no write.
            switch (touchController.touchControllerType)
            {
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110:
                    {
                        touchController.SetConfigParam((int)ZXY110.ConfigParamIds.CONFIG_PARAM_ID__PALM_REJECT_THRESHOLD, (ushort)trackBar.Value);
                        break;
                    }
                case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200:
                case TouchControllerType.ZXY300:
                case TouchControllerType.ZXY500:
                    {
                        touchController.SetConfigParam((int)MultiTouchController.ConfigParamIds.CONFIG_PARAM_ID__PALM_REJECT_WEIGHT_LIMIT, (ushort)trackBar.Value);
                        break;
                    }
            }

        }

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

        /// <summary>
        /// Disables the slider, the buttons and the suggestion button, but hides only the
        /// suggestion button; the other controls keep their current visibility.
        /// </summary>
        protected override void Default_GUI_Setup()
        {
            increaseButton.Enabled = false;
            decreaseButton.Enabled = false;
            trackBar.Enabled = false;
            suggestionButton.Enabled = false;
            suggestionButton.Visible = false;
        }

        protected override void ZXY100_GUI_Setup()
        {
            Default_GUI_Setup();
        }

        protected override void ZXY110_GUI_Setup()
        {

            increaseButton.Enabled = true;
            decreaseButton.Enabled = true;
            // The progress bar and the slider share the model's limit, so the reading and the
            // threshold sit on one scale.
            progressBar.Maximum = GlobalParameters.ZXY110_PALM_REJECT_LIMIT_HIGH;
            trackBar.Maximum = GlobalParameters.ZXY110_PALM_REJECT_LIMIT_HIGH;
            trackBar.Enabled = true;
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
        }

        protected override void ZXY300_GUI_Setup()
        {
            ZXY500_GUI_Setup();
        }

        protected override void ZXY500_GUI_Setup()
        {
            increaseButton.Enabled = true;
            decreaseButton.Enabled = true;
            // The four multi-touch models all use the ZXY200 limit.
            progressBar.Maximum = GlobalParameters.ZXY200_PALM_REJECT_LIMIT_HIGH;
            trackBar.Maximum = GlobalParameters.ZXY200_PALM_REJECT_LIMIT_HIGH;
            trackBar.Enabled = true;
            suggestionButton.Enabled = true;
            suggestionButton.Visible = true;
        }
    }
}
