/*
 * Contract for each tab presenter: build its page inside the given tab for a controller, then
 * adjust auto-scroll when a resize ends.
 */
using System.Windows.Forms;
using Bratetor.SolriTro;

namespace WelleRel
{
	public interface I_TabPage_Presenter
	{
		#region Interface
		void InitialiseGUI(TabControl tabControl, TabPage tabPage, TouchController touchController);
		void OnResizeEnd(bool bAutoScroll);
		#endregion
	}
}
