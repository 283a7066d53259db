/*
 * Display binding form: the presenter sets its location, icon, enabled state and key-up handler,
 * and can close it.
 */
using System.Drawing;
using System.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
	public interface I_DisplayBindingView
	{
		#region Interface
		DisplayBindingPresenter Presenter { set; }
		Point DisplayBinding_Location { set; }
		Icon DisplayBinding_Icon { set; }
		/// <summary>
		/// Set-only, so the presenter supplies the key-up handler rather than subscribing to an
		/// event.
		/// </summary>
		KeyEventHandler DisplayBinding_KeyUp { set; }
        bool Enabled { set;  }
		Panel Instructions_Panel { get; }
		Panel DisplayBinding_Panel { get; }
		#endregion

		void CloseForm();
	}
}
