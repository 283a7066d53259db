/*
 * Controller calibration form: a panel, a guidance label, and two timers for data collection and a
 * watchdog.
 */
using System.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
	public interface I_ControllerCalibrationView
	{
		#region Interface
		ControllerCalibrationPresenter Presenter { set; }
		Form ControllerCalibration_Form { get; } 
		Panel ControllerCalibration_Panel { get; } 
		Label Guidance_Label { get; }
		Timer CollectData_Timer { get; }
		Timer Watchdog_Timer { get; }
		#endregion
	}
}
