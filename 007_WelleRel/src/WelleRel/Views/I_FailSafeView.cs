/*
 * Fail-safe form contract: receives its presenter, exposes the form and shows it.
 */
using System.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
    public interface I_FailSafeView
    {
        #region Interface
        FailSafePresenter Presenter { set; }
        Form FailSafe_Form { get; }
        void ShowForm();
        #endregion
    }
}
