/*
 * Firmware update page: exposes a status string, a progress bar, a browse button and auto-scroll.
 */
using System.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
    public interface I_FirmwareUpdateView
    {
        #region Interface

        FirmwareUpdatePresenter Presenter { set; }
        bool PageAutoScroll { get; set; }
        string FirmwareUpdate_Status { get; set; }
        ProgressBar FirmwareUpdate_ProgressBar { get; }
        Button FirmwareUpdateBrowse_Button { get; }
        #endregion
    }
}
