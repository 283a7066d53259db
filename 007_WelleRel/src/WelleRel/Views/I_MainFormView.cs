/*
 * Main window contract. A presenter gets the form, the indicator bar host panel, a loading overlay
 * picture box, and two tab controls with their tab pages. It can then show, hide or switch pages
 * directly.
 */
using System.Windows.Forms;

namespace WelleRel.Views
{
    public interface I_MainFormView
    {
        /// <summary>
        /// Write-only presenter injection, the same pattern as every view interface here.
        /// </summary>
        WelleRel.Presenters.MainFormPresenter Presenter { set; }

        // Control exposed properties:
        Form MainForm { get; }
        Panel IndicatorBar_Panel { get; }
        PictureBox LoadingOverlay_PictureBox { get; }

        TabControl Main_TabControl { get; }
        TabControl ManualSetup_TabControl { get; }

        TabPage MultiDisplay_TabPage { get; }
        TabPage MultiSensor_TabPage { get; }
        TabPage InstallWizard_TabPage { get; }
        TabPage ManualSetup_TabPage { get; }
        TabPage FirmwareUpdate_TabPage { get; }
        TabPage About_TabPage { get; }

        /// <summary>
        /// A second group of tab pages, named after the manual setup options. Which tab control
        /// holds them is decided by the implementing form.
        /// </summary>
        TabPage ControllerOptions_TabPage { get; }
        TabPage Sensitivity_TabPage { get; }
        TabPage AxisOptions_TabPage { get; }
        TabPage PalmRejection_TabPage { get; }
        TabPage PressureSensing_TabPage { get; }
        TabPage ActiveArea_TabPage { get; }
        TabPage TestSensor_TabPage { get; }
        TabPage ButtonLighting_TabPage { get; }

        /// <summary>
        /// The only method in the interface. Every other member hands out a control or the form
        /// itself.
        /// </summary>
        void CloseForm();
    }
}
