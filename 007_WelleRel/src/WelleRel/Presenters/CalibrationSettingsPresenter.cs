/*
 * Prepares and reads the calibration-settings dialog. It shows the Windows-calibration options
 * only when asked. Their controls are enabled only for users with admin rights; other users see an
 * admin message instead. The four margin spinners are limited to 0–99 percent, with defaults that
 * depend on the customization, and the dialog is centred over the caller's form. On confirm, the
 * chosen values are copied into public fields. A top/bottom or left/right pair whose sum exceeds
 * 99 is scaled down. The radio-button handlers enable or disable the margin controls and block
 * Confirm when multipleTouchScreens is set.
 */
using System.Drawing;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Views;

namespace WelleRel.Presenters
{
    public class CalibrationSettingsPresenter
    {
        private readonly I_CalibrationSettingsView view;

        private string NewTouchCalibration_Information = "Indicate any parts of the display which are " +
                                                         "not underneath the sensor's DisplayArea.\n\n" +
                                                         "Select the Top/Bottom margins as a percentage of screen height.\n" +
                                                         "Select the Left/Right margins as a percentage of screen width.";


        private string OldTouchCalibration_Information = "For best results the calibration points should be as close to the " +
                                                         "edge of the display as possible.\n\n" +
                                                         "Select the Top/Bottom margins as a percentage of screen height.\n" +
                                                         "Select the Left/Right margins as a percentage of screen width.";
        /// <summary>
        /// The margin fields stay -1 unless OnConfirmPressed runs.
        /// </summary>
        public int top = -1;
        public int bottom = -1;
        public int left = -1;
        public int right = -1;
        /// <summary>
        /// Every margin spinner is limited to 0–99 percent and starts at 0.
        /// </summary>
        private const byte MAX_PERCENTAGE = 99;
        private const byte MIN_PERCENTAGE = 0;
        private const byte DEFAULT_PERCENTAGE = 0;
        public bool removeWindowsCalibration;
        public bool runWindowsStandardCalibration;
        /// <summary>
        /// Never set inside this class. It is read when the radio-button handlers run, so it must
        /// be set before the user changes the calibration choice.
        /// </summary>
        public bool multipleTouchScreens;

        public CalibrationSettingsPresenter(I_CalibrationSettingsView _view, Point formLocation, Size formSize,
                                            bool showWindowsCalibrationOptions)
        {
            view = _view;
            view.Presenter = this;
            InitialiseGUI(formLocation, formSize, showWindowsCalibrationOptions);
        }

        public void InitialiseGUI(Point _formLocation, Size _formSize, bool _showWindowsCalibrationOptions)
        {
            if (_showWindowsCalibrationOptions)
            {
                view.WindowsCalibration_Panel.Enabled = true;
                view.WindowsCalibration_Panel.Visible = true;

                // Without admin rights, the check box and radio buttons keep their initial view
                // state, and an admin message is shown instead.
                if (CommonFunctions.UserHasAdminRights())
                {
                    // Defaults for admins: remove the existing Windows calibration, and use
                    // 4-point calibration.
                    view.RemoveCalibration_CheckBox.Checked = true;
                    view.RemoveCalibration_CheckBox.Enabled = true;

                    view.SixteenPointCalibration_RadioButton.Visible = true;
                    view.SixteenPointCalibration_RadioButton.Enabled = true;

                    view.FourPointCalibration_RadioButton.Checked = true;
                    view.FourPointCalibration_RadioButton.Visible = true;
                    view.FourPointCalibration_RadioButton.Enabled = true;
                }else
                {                    
                    view.AdminMessage_Visible = true;
                }
            }else
            {
                view.WindowsCalibration_Panel.Enabled = false;
                view.WindowsCalibration_Panel.Visible = false;
            }
            // GlobalParameters.enableOldCalibration decides which instruction text is shown.
            if (GlobalParameters.enableOldCalibration)
                view.Instructions_Label.Text = OldTouchCalibration_Information;
            else
                view.Instructions_Label.Text = NewTouchCalibration_Information;

            // Minimum and Maximum are set before Value, so the default is assigned within the
            // allowed range.
            view.TopMargin_NumericUpDown.Maximum = MAX_PERCENTAGE;
            view.TopMargin_NumericUpDown.Minimum = MIN_PERCENTAGE;
            view.TopMargin_NumericUpDown.Value = DEFAULT_PERCENTAGE;

            view.BottomMargin_NumericUpDown.Maximum = MAX_PERCENTAGE;
            view.BottomMargin_NumericUpDown.Minimum = MIN_PERCENTAGE;
            view.BottomMargin_NumericUpDown.Value = DEFAULT_PERCENTAGE;

            view.LeftMargin_NumericUpDown.Maximum = MAX_PERCENTAGE;
            view.LeftMargin_NumericUpDown.Minimum = MIN_PERCENTAGE;
            view.LeftMargin_NumericUpDown.Value = DEFAULT_PERCENTAGE;

            view.RightMargin_NumericUpDown.Maximum = MAX_PERCENTAGE;
            view.RightMargin_NumericUpDown.Minimum = MIN_PERCENTAGE;
            view.RightMargin_NumericUpDown.Value = DEFAULT_PERCENTAGE;

            // This customization overrides the defaults to 5% top and bottom and 17% left and
            // right.
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
            {
                view.TopMargin_NumericUpDown.Value = DEFAULT_PERCENTAGE + 5;
                view.BottomMargin_NumericUpDown.Value = DEFAULT_PERCENTAGE + 5;
                view.LeftMargin_NumericUpDown.Value = DEFAULT_PERCENTAGE + 17;
                view.RightMargin_NumericUpDown.Value = DEFAULT_PERCENTAGE + 17;
            }

            // The default result is Cancel, so a dialog closed without confirming reports Cancel.
            view.CalibrationSettings_Form.DialogResult = DialogResult.Cancel;
            view.Confirm_Button.Select();

            // Centres the dialog over the caller's form. For example, a form at X 100 that is 800
            // wide, with a 400-wide dialog, gives 100 + 400 − 200 = 300.
            view.CalibrationSettings_Form.Location = new Point(_formLocation.X + (_formSize.Width / 2) - view.CalibrationSettings_Form.Width / 2,
                                                 _formLocation.Y + (_formSize.Height / 2) - view.CalibrationSettings_Form.Height / 2);
        }

        public void OnConfirmPressed()
        {
            top = (int)view.TopMargin_NumericUpDown.Value;
            bottom = (int)view.BottomMargin_NumericUpDown.Value;
            left = (int)view.LeftMargin_NumericUpDown.Value;
            right = (int)view.RightMargin_NumericUpDown.Value;
            // Both options are read even when the Windows-calibration panel is hidden.
            removeWindowsCalibration = view.RemoveCalibration_CheckBox.Checked;
            runWindowsStandardCalibration = view.SixteenPointCalibration_RadioButton.Checked;
            // Scales both margins down when they overlap. For example, top 60 and bottom 50 sum to
            // 110, so the modifier is 11 and the multiplier is (100 + 22) / 100 = 1.22. Truncation
            // then gives top 49 and bottom 40.
            if (top + bottom > 99)
            {
                int percentageModifier = top + bottom - 99;
                float multiplyer = ((float)(100 + percentageModifier * 2) / 100);
                top = (int)(top / multiplyer);
                bottom = (int)(bottom / multiplyer);
            }
            // Uses the same scaling for the width pair. For example, left 70 and right 40 give a
            // multiplier of 1.22, so left becomes 57 and right becomes 32.
            if( left + right > 99)
            {
                int percentageModifier = left + right - 99;
                float multiplyer = ((float)(100 + percentageModifier * 2) / 100);
                left = (int)(left / multiplyer);
                right = (int)(right / multiplyer);
            }
        }

        /// <summary>
        /// Enables or disables every margin control together with the 4-point option.
        /// </summary>
        public void On4PointCalibration(bool _isChecked) {
            bool flag = _isChecked;          
            view.TopMargin_Label.Enabled = flag;
            view.BottomMargin_Label.Enabled = flag;
            view.LeftMargin_Label.Enabled = flag;
            view.RightMargin_Label.Enabled = flag;
            view.TopMargin_NumericUpDown.Enabled = flag;
            view.BottomMargin_NumericUpDown.Enabled = flag;
            view.LeftMargin_NumericUpDown.Enabled = flag;
            view.RightMargin_NumericUpDown.Enabled = flag;
            view.Instructions_Label.Enabled = flag;
            view.CustomMargins_Label.Enabled = flag;
            // Runs last so that its multi-controller lockout overrides the enables above.
            this.OnHandleMultipleTouchControllers(_isChecked);
        }
        
        public void On16PointCalibration(bool _isChecked) {
            
            // Selecting 16-point always allows Confirm. Deselecting it blocks Confirm only when
            // multiple touch screens are present, because 4-point is then locked out too.
            if (_isChecked)
            {
                view.Confirm_Button.Enabled = true;
            }else
            {
                if (this.multipleTouchScreens)
                {
                    view.Confirm_Button.Enabled = false;
                }
            }
        }

        public void OnHandleMultipleTouchControllers(bool _is4Point_Checked)
        {
            if (this.multipleTouchScreens && _is4Point_Checked)
            {
                // Disables everything in the margins panel, then re-enables just the label and
                // instructions so they can show the problem in red.
                foreach (Control ctorl in view.CustomMargins_Panel.Controls)
                {
                    ctorl.Enabled = false;
                }

                view.CustomMargins_Label.Enabled = true;
                view.CustomMargins_Label.Text = "Custom Calibration Problem";
                view.CustomMargins_Label.ForeColor = Color.Red;

                view.Instructions_Label.Enabled = true;
                view.Instructions_Label.ForeColor = Color.DarkRed;
                view.Instructions_Label.Text = "The Windows 'tabcal.exe' application does not allow custom calibrations when more than one touchscreen controller is connected.\n" +
                                               "Please disconnect all touchscreen controllers except the one that you want to calibrate.";

                view.Confirm_Button.Enabled = false;
            }
        }
    }
}
