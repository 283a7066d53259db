/*
 * Windows Forms form that exposes itself as the wait form for its presenter.
 */
using System.Windows.Forms;
using WelleRel.Presenters;

namespace WelleRel.Views
{
    public class WaitFormView : Form, I_WaitFormView
    {
        public WaitFormPresenter Presenter { get; set; }

        public Form WaitForm => this;
    }
}
