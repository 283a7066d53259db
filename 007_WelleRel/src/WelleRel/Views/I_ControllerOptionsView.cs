/*
 * Controller options view. Generic controls such as the touch-count track bar suit all
 * controllers. Specific controls cover mouse and point-click modes, four button character choices,
 * calibration, factory reset, equalizing, and saving or loading the configuration.
 */
using System.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
    public interface I_ControllerOptionsView
    {
        #region Interface
        ControllerOptionsPresenter Presenter { set; }
        bool PageAutoScroll { get; set; }

        bool AdminMessage_Visible { get; set; }

        // Generic Controls - all controllers will have some
        Panel TrackBar_Panel { get; }
        /// <summary>
        /// Separate panel used for single-touch controllers.
        /// </summary>
        Panel SingleTouchController_Panel { get; }
        /// <summary>
        /// Touch count is shown on a track bar with a label and changed through the increase and
        /// decrease buttons listed below.
        /// </summary>
        TrackBar Touches_TrackBar { get; }
        Label Touches_Label { get; }

        GroupBox TouchOptions_GroupBox { get; }
        GroupBox CustomCalibration_GroupBox { get; }
        GroupBox ButtonOptions_GroupBox { get; }

        // Specific option controls
        CheckBox MouseMode_CheckBox { get; }
        CheckBox PointClickMode_CheckBox { get; }
        /// <summary>
        /// Buttons 0 to 3 each have a character picked from its own combo box.
        /// </summary>
        ComboBox Button0Character_ComboBox { get; }
        ComboBox Button1Character_ComboBox { get; }
        ComboBox Button2Character_ComboBox { get; }
        ComboBox Button3Character_ComboBox { get; }

        Button TouchesIncrease_Button { get; }
        Button TouchesDecrease_Button { get; }
        /// <summary>
        /// Mouse and point-click modes each have both a button and a check box.
        /// </summary>
        Button MouseMode_Button { get; }
        Button PointClickMode_Button { get; }
        Button CustomOnBoardCalibration_Button { get; }
        Button WindowsCalibration_Button { get; }
        Button RestoreFactoryDefault_Button { get; }
        Button ForceEqualize_Button { get; }
        Button SaveConfiguration_Button { get; }
        Button LoadConfiguration_Button { get; }
        #endregion
    }
}
