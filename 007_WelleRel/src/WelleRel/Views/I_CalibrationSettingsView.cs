/*
 * Calibration settings form: choose four or sixteen point calibration, or remove calibration.
 * Custom margins use paired labels and numeric inputs for the top, bottom, left and right edges,
 * with confirm and cancel buttons.
 */
using System.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
    public interface I_CalibrationSettingsView
    {
        #region Interface
        CalibrationSettingsPresenter Presenter { set; }
        bool AdminMessage_Visible { get; set; }
        Form CalibrationSettings_Form { get; }
        /// <summary>
        /// The Windows calibration panel is the only control here with a setter as well as a
        /// getter.
        /// </summary>
        Panel WindowsCalibration_Panel { get; set; }
        Panel CustomMargins_Panel { get; }
        CheckBox RemoveCalibration_CheckBox { get; }
        RadioButton FourPointCalibration_RadioButton { get; }
        RadioButton SixteenPointCalibration_RadioButton { get; }
        Label TopMargin_Label { get; }
        Label BottomMargin_Label { get; }
        Label LeftMargin_Label { get; }
        Label RightMargin_Label { get; }
        Label Instructions_Label { get; }
        Label CustomMargins_Label { get; }
        NumericUpDown TopMargin_NumericUpDown { get; }
        NumericUpDown BottomMargin_NumericUpDown { get; }
        NumericUpDown LeftMargin_NumericUpDown { get; }
        NumericUpDown RightMargin_NumericUpDown { get; }
        Button Confirm_Button { get; }
        Button Cancel_Button { get; }
        #endregion
    }
}
