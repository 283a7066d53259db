/*
 * Wait window contract exposing just its form.
 */
using System.Windows.Forms;

namespace WelleRel.Views
{
    public interface I_WaitFormView
    {
        WelleRel.Presenters.WaitFormPresenter Presenter { set; }

        Form WaitForm { get; }
    }
}
