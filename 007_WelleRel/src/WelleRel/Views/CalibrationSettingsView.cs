/*
 * Dialog form that shows four margin spinners and, when enabled, the Windows calibration options,
 * and hands every user decision to CalibrationSettingsPresenter. The public properties expose the
 * controls themselves, so the presenter can read the margins and show, hide or enable the panels.
 * Presenter must be assigned before the form loads, because the Load, OK and radio handlers call
 * it without a null check. On OK the presenter is told first and the dialog then closes with OK;
 * Cancel closes without telling it.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using WelleRel.Presenters;

namespace WelleRel.Views
{
    public partial class CalibrationSettingsView : Form, I_CalibrationSettingsView
    {
        #region Properties

        /// <summary>
        /// Set by the owner before showing the form; every handler except Cancel and the Enter
        /// handlers dereferences it.
        /// </summary>
        public CalibrationSettingsPresenter Presenter { get; set; }

        /// <summary>
        /// Toggles the red warning label inside the Windows options panel; it can only appear while
        /// that panel is visible too.
        /// </summary>
        public bool AdminMessage_Visible { get { return this.label_CalibrateControl_RunAsAdmin_Message.Visible; } set { this.label_CalibrateControl_RunAsAdmin_Message.Visible = value; } }

        /// <summary>
        /// Returns the form itself so the presenter can reach Form members through the interface.
        /// </summary>
        public Form CalibrationSettings_Form { get { return this; } }

        public Panel WindowsCalibration_Panel { get { return this.panel_WindowsCalibrationOptions; } set { this.panel_WindowsCalibrationOptions = value; } }

        public Panel CustomMargins_Panel { get { return this.panel_CustomCalibrationMargins; } }

        public CheckBox RemoveCalibration_CheckBox { get { return this.checkBox_RemoveWindowsCalibration; } }

        public RadioButton FourPointCalibration_RadioButton { get { return this.radioButton_Custom4PointCalibration; } }

        public RadioButton SixteenPointCalibration_RadioButton { get { return this.radioButton_Windows16PointCalibration; } }

        public Label TopMargin_Label { get { return this.label_Top; } }

        public Label BottomMargin_Label { get { return this.label_Bottom; } }

        public Label LeftMargin_Label { get { return this.label_Left; } }

        public Label RightMargin_Label { get { return this.label_Right; } }

        public Label Instructions_Label { get { return this.label_CalibrationControl_Instruction; } }

        public Label CustomMargins_Label { get { return this.label_CustomCalibrationMargins; } }

        public NumericUpDown TopMargin_NumericUpDown { get { return this.numUpDown_Top; } }

        public NumericUpDown BottomMargin_NumericUpDown { get { return this.numUpDown_Bottom; } }

        public NumericUpDown LeftMargin_NumericUpDown { get { return this.numUpDown_Left; } }

        public NumericUpDown RightMargin_NumericUpDown { get { return this.numUpDown_Right; } }

        public Button Confirm_Button { get { return this.button_OK; } }

        public Button Cancel_Button { get { return this.button_Cancel; } }

        #endregion //Properties

        #region Constructor

        public CalibrationSettingsView()
        {
            InitializeComponent();
        }
        #endregion //Constructor

        #region EventHandlers

        /// <summary>
        /// OnConfirmPressed runs while the controls are still open, so it can read the margin
        /// values; if it throws, DialogResult is never set and the dialog stays open.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            Presenter.OnConfirmPressed();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// CheckedChanged fires both for the radio that becomes checked and for the one that
        /// becomes unchecked, so the new state is passed rather than assumed true.
        /// </summary>
        private void radioButton_Custom4PointCalibration_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.On4PointCalibration(this.radioButton_Custom4PointCalibration.Checked);
        }

        private void radioButton_Windows16PointCalibration_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.On16PointCalibration(this.radioButton_Windows16PointCalibration.Checked);
        }

        /// <summary>
        /// Passes the 4-point radio's state at load; it starts unchecked, so this is false unless
        /// it was checked before the form loaded.
        /// </summary>
        private void CalibrateControlForm_Load(object sender, EventArgs e)
        {
            this.Presenter.OnHandleMultipleTouchControllers(this.radioButton_Custom4PointCalibration.Checked);
        }

        /// <summary>
        /// Selecting the whole text on focus lets a typed value replace the current one instead of
        /// being inserted beside it.
        /// </summary>
        private void numUpDown_Left_Enter(object sender, EventArgs e)
        {
            this.numUpDown_Left.Select(0, numUpDown_Left.Text.Length);
        }

        private void numUpDown_Top_Enter(object sender, EventArgs e)
        {
            this.numUpDown_Top.Select(0, numUpDown_Top.Text.Length);
        }

        private void numUpDown_Right_Enter(object sender, EventArgs e)
        {
            this.numUpDown_Right.Select(0, numUpDown_Right.Text.Length);
        }

        private void numUpDown_Bottom_Enter(object sender, EventArgs e)
        {
            this.numUpDown_Bottom.Select(0, numUpDown_Bottom.Text.Length);
        }

        #endregion //EventHandlers
    }
}
