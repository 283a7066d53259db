/*
 * Lets a presenter drive the indicator bar's WinForms timers and labels directly. Timer here is
 * the Windows Forms timer, as System.Windows.Forms is the only namespace imported.
 */
using System.Windows.Forms;

namespace WelleRel.Views
{
    public interface I_IndicatorBarView
    {
        /// <summary>
        /// Write-only: the view is handed its presenter, but holders of this interface cannot read
        /// it back.
        /// </summary>
        WelleRel.Presenters.IndicatorBarPresenter Presenter { set; }

        Timer CommsResult_Timer { get; }
        Timer Indicator_Timer { get; }

        Label NoiseIndicator_Label { get; }
        Label TouchIndicator_Label { get; }
        Label PalmIndicator_Label { get; }
        Label FailsafeIndicator_Label { get; }

        Label Ack_Label { get; }
        Label Status_Label { get; }
        Label SelectedDevice_Label { get; }
    }
};
