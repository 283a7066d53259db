/*
 * Raw data window contract exposing its form and sensor panel.
 */
using System.Windows.Forms;

namespace WelleRel.Views
{
    public interface I_RawDataView
    {
        Presenters.RawDataPresenter Presenter { set; }

        Form RawData_Form { get; }

        Panel TestSensor_Panel { get; }
    }
}
