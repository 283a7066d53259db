/*
 * Palm rejection page contract: a threshold track bar with step buttons, a signal progress bar
 * with its label, and a suggested-value button.
 */
using System.Windows.Forms;

namespace WelleRel.Views
{
    public interface I_PalmRejectionView
    {
        WelleRel.Presenters.PalmRejectionPresenter Presenter { set; }

        // Control exposed properties:
        bool PageAutoScroll { get; set; }

        Label PalmRejection_Label { get; }

        Label PalmRejectionSignal_Label { get; }
        TrackBar PalmRejection_TrackBar { get; }
        ProgressBar PalmRejectionSignal_ProgressBar { get; }
        
        /// <summary>
        /// Step buttons sit alongside the track bar for the same threshold.
        /// </summary>
        Button ThresholdIncrease_Button { get; }
        Button ThresholdDecrease_Button { get; }
        Button Suggested_Button { get; }
    }
}
