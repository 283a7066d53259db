/*
 * Contract for saving and loading a controller's configuration. Each action has an overload with
 * an explicit file name and one without, and RunMode defaults to Standard.
 */
using Bratetor.SolriTro;

namespace WelleRel.Models
{
	public interface I_ControllerOptionsModel
	{
		#region Interface
		void LaunchSaveConfig(TouchController _touchController, RunMode _runMode = RunMode.Standard);
		void LaunchSaveConfig(TouchController _touchController, string _saveFileName, RunMode _runMode = RunMode.Standard);
		void LaunchLoadConfig(TouchController _touchController, RunMode _runMode = RunMode.Standard);
		void LaunchLoadConfig(TouchController _touchController, string _fileToLoad, RunMode _runMode = RunMode.Standard);
		#endregion
	}
}
