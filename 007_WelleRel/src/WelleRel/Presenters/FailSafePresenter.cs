/*
 * Shows the fail-safe form and disables the main form while it is up. OnExitForm re-enables the
 * main form, so the two calls must be paired.
 */
using WelleRel.Views;

namespace WelleRel.Presenters
{
    public class FailSafePresenter
    {
        private readonly I_FailSafeView view;

        public FailSafePresenter(I_FailSafeView _view)
        {
            view = _view;
            view.Presenter = this;
        }

        public void OnShowForm()
        {
            view.ShowForm();
            if (GlobalParameters.mainForm != null)
                GlobalParameters.mainForm.DisableForm();
        }

        public void OnExitForm()
        {
            if (GlobalParameters.mainForm != null)
                GlobalParameters.mainForm.EnableForm();
        }
    }
}
