/*
 * Sensitivity page contract. It exposes glass thickness, touch threshold and lower touch threshold
 * adjusters, plus a signal level meter and a suggested-value button.
 */
using System.Windows.Forms;

namespace WelleRel.Views
{
    public interface I_SensitivityView
    {
        WelleRel.Presenters.SensitivityPresenter Presenter { set; }

        // Control exposed properties:
        bool PageAutoScroll { get; set; }

        // Glass thickness adjustment
        TrackBar GlassThickness_TrackBar { get; }
        /// <summary>
        /// Each adjuster pairs its track bar with a value label and increase and decrease buttons.
        /// </summary>
        Label GlassThickness_Label { get; }
        Button GlassThicknessIncrease_Button { get; }
        Button GlassThicknessDecrease_Button { get; }

        // Touch threshold adjustment
        TrackBar TouchThreshold_TrackBar { get; }
        Label TouchThreshold_Label { get; }
        Button TouchThresholdIncrease_Button { get; }
        Button TouchThresholdDecrease_Button { get; }
        ProgressBar SignalLevel_ProgressBar { get; }
        Label SignalLevel_Label { get; }

        /// <summary>
        /// The lower threshold has its own full set of controls, separate from the main touch
        /// threshold.
        /// </summary>
        TrackBar LowerTouchThreshold_TrackBar { get; }
        Label LowerTouchThreshold_Label { get; }
        Button LowerTouchThresholdIncrease_Button { get; }
        Button LowerTouchThresholdDecrease_Button { get; }

        /// <summary>
        /// A single suggested button for the whole page, not one per adjuster.
        /// </summary>
        Button Suggested_Button { get; }
    }
}
