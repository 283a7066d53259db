/*
 * Declares a display binding window that the presenter positions, gives an icon and key-up
 * handler, enables or disables, and closes. The instructions panel and the binding panel can only
 * be read.
 */
using System.Windows.Forms;
using System.Drawing;

namespace WelleRel
{
    namespace Views
    {


        public interface I_DisplayBindingView
        {
            // Properties
            Presenters.DisplayBindingPresenter Presenter { set; }

            Point                   DisplayBinding_Location { set; }
            Icon                    DisplayBinding_Icon     { set; }
            KeyEventHandler         DisplayBinding_KeyUp    { set; }
            bool                    Enabled                 { set; }
            Panel                   Instructions_Panel      { get; }
            Panel                   DisplayBinding_Panel    { get; }

            // methods
            void CloseForm();
        }
    }
}
