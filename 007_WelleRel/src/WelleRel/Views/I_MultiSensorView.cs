/*
 * Multi-sensor layout page contract. It exposes the option combo box, the layout and
 * inactive-sensor panels, and an inactive-panel count control.
 */
using System.Windows.Forms;

namespace WelleRel.Views
{
    public interface I_MultiSensorView
    {
        WelleRel.Presenters.MultiSensorPresenter Presenter { set; }

        /// <summary>
        /// Set-only here, while some other views also allow reading it.
        /// </summary>
        bool PageAutoScroll { set; }
        /// <summary>
        /// Read-only width, the only non-control value this page reports back.
        /// </summary>
        int PageWidth { get; }

        ComboBox MultiSensorOptions_ComboBox { get; }

        Label Instructions_Label { get; }
        Button Apply_Button { get; }

        Panel Portrait_Panel { get; }
        Panel Landscape_Panel { get; }

        Panel SensorLayoutOptions_Panel { get; }

        Panel InactiveSensors_Panel { get; }
        NumericUpDown InactivePanels_NumericUpDown { get; }
        Label InactivePanels_Label { get; }
    }
}
