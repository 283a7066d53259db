/*
 * Keeps a pressure-smoothing slider, its label and two step buttons in step. UpdateController
 * writes the slider value to the current controller under the id that GetConfigParamMapping
 * returns for pressure smoothing, so it needs no per-model switch. The class defines no
 * model-specific setup.
 */
using System.Windows.Forms;
using Bratetor.SolriTro;

namespace WelleRel
{

    public class PressureSmoothing : Threshold
    {
        private Label label;
        private Button increaseButton;
        private Button decreaseButton;

        public PressureSmoothing(TrackBar _trackBar, Label _label, Button _increaseButton, Button _decreaseButton) : base(_trackBar)
        {
            label = _label;
            increaseButton = _increaseButton;
            decreaseButton = _decreaseButton;
        }


        protected override void UpdateGraphics(TouchController _touchController)
        {
            label.Text = "Pressure Smoothing: " + trackBar.Value.ToString();
            UpdateGUI();
        }

        protected override void UpdateController(TouchController _touchController)
        {
            // Ignores the controller passed in and uses the one from GlobalParameters.controller.
            // The value is cast to ushort.
            GlobalParameters.controller.GetTouchController().SetConfigParam(GlobalParameters.controller.GetTouchController().GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__PRESSURE_SMOOTHING), (ushort)trackBar.Value);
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
    }

}
