/*
 * Test sensor page contract with a warning string and one button.
 */
using System.Windows.Forms;

namespace WelleRel.Views
{
    public interface I_TestSensorView
    {
        WelleRel.Presenters.TestSensorPresenter Presenter { set; }

        bool PageAutoScroll { set; }
        /// <summary>
        /// Readable and settable, unlike most view text here.
        /// </summary>
        string Warning { get; set; }

        // Page contains one button:
        Button TestSensor_Button { get; }
    }
}
