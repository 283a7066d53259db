/*
 * Pressure sensing page contract. It exposes OS and application check boxes and buttons, a signal
 * meter, and scaling and smoothing controls for the presenter to read and update.
 */
using System.Windows.Forms;

namespace WelleRel.Views
{
    public interface I_PressureSensingView
    {
        WelleRel.Presenters.PressureSensingPresenter Presenter { set; }

        bool PageAutoScroll { set; }

        /// <summary>
        /// One check box and one button each for the OS and the application target.
        /// </summary>
        CheckBox PressureSensing_OS_CheckBox { get; }
        CheckBox PressureSensing_APP_CheckBox { get; }

        Button PressureSensing_OS_Button { get; }
        Button PressureSensing_APP_Button { get; }
        ProgressBar PressureSensingSignal_ProgressBar { get; }
        Label PressureSensingSignal_Label { get; }
        /// <summary>
        /// Scaling and smoothing each get the same set: a track bar, a value label, and increase
        /// and decrease buttons.
        /// </summary>
        TrackBar PressureScaling_TrackBar { get; }
        Label PressureScaling_Label { get; }
        Button PressureScaling_Increase_Button { get; }
        Button PressureScaling_Decrease_Button { get; }
        TrackBar PressureSmoothing_TrackBar { get; }
        Label PressureSmoothing_Label { get; }
        Button PressureSmoothing_Increase_Button { get; }
        Button PressureSmoothing_Decrease_Button { get; }
    }
}
