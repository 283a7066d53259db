/*
 * Ties one track bar, its label and two step buttons to a device setting that is sent as a single
 * byte. UpdateGraphics refreshes the label and the button states, and UpdateController writes the
 * slider value to a ZXY100 or a ZXY110. The per-model setup methods show the controls, with a
 * maximum of 4, only for those two models, and hide them for every other model. The ZXY100 setup
 * reuses the ZXY110 one, and the ZXY150, ZXY200 and ZXY300 setups reuse the ZXY500 one.
 */
using System.Windows.Forms;
using Bratetor.SolriTro;

namespace WelleRel
{
    public class GlassThickness : Threshold
    {
        private Label label;
        private Button increaseButton;
        private Button decreaseButton;

        public GlassThickness(TrackBar _trackBar, Label _label, Button _increaseButton, Button _decreaseButton) : base(_trackBar)
        {
            label = _label;
            increaseButton = _increaseButton;
            decreaseButton = _decreaseButton;
        }

        protected override void UpdateGraphics(TouchController _touchController)
        {
            // The label shows the raw slider value, and UpdateGUI then brings the step buttons
            // into line with that value.
            label.Text = "Coarse Sensitivity: " + trackBar.Value.ToString();

            UpdateGUI();
        }

        protected override void UpdateController(TouchController _touchController)
        {
            // Only the two older models take this setting; any other type falls through with no
            // write. The byte cast fits because ZXY110_GUI_Setup caps the slider at 4.
            switch (_touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    {
                        _touchController.zxy100.SetGlassThickness((byte)trackBar.Value);
                        break;
                    }

                case TouchController.TouchControllerType.ZXY110:
                    {
                        _touchController.SetConfigParam((int)ZXY110.ConfigParamIds.CONFIG_PARAM_ID__GLASS_THICKNESS, (byte)trackBar.Value);
                        break;
                    }
            }

        }

        /// <summary>
        /// Disables the increase button at the slider's Maximum and the decrease button at its
        /// Minimum, so each button is clickable only while a step in its direction remains.
        /// Invalidate repaints the slider.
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
            decreaseButton.Visible = false;
            increaseButton.Visible = false;
            label.Visible = false;
            trackBar.Visible = false;
        }

        protected override void ZXY100_GUI_Setup()
        {
            ZXY110_GUI_Setup();
        }

        protected override void ZXY110_GUI_Setup()
        {
            decreaseButton.Enabled = true;
            increaseButton.Enabled = true;
            // A LargeChange of 1 makes a click on the track move a single step, which suits a
            // range that ends at 4. Minimum keeps whatever value the track bar already has.
            trackBar.LargeChange = 1;
            trackBar.Maximum = 4;
            trackBar.Enabled = true;
            decreaseButton.Visible = true;
            increaseButton.Visible = true;
            label.Visible = true;
            trackBar.Visible = true;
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

        /// <summary>
        /// Matches the default setup: on the multi-touch models the setting is disabled and hidden.
        /// </summary>
        protected override void ZXY500_GUI_Setup()
        {
            decreaseButton.Enabled = false;
            increaseButton.Enabled = false;
            trackBar.Enabled = false;
            decreaseButton.Visible = false;
            increaseButton.Visible = false;
            label.Visible = false;
            trackBar.Visible = false;
        }
    }
}
