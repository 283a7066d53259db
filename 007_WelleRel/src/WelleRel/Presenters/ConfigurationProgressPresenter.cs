/*
 * Drives a progress dialog by setting its progress value, action text and instruction text. It
 * records a cancel request, which the running operation has to poll through GetCancelledState.
 * Cancel is enabled at construction and disabled once it is pressed or DisableCancel is called.
 * ExitForm hides and disposes the form.
 */
using System.Windows.Forms;
using WelleRel.Views;

namespace WelleRel.Presenters
{
    public class ConfigurationProgressPresenter
    {
        readonly I_ConfigurationProgressView view;
        /// <summary>
        /// Set only by OnCancel and never cleared, so each presenter instance serves a single run.
        /// </summary>
        bool cancelled;

        public ConfigurationProgressPresenter(I_ConfigurationProgressView _view)
        {
            view = _view;
            view.Presenter = this;

            view.Cancel_Button.Enabled = true;
        }

        public void OnUpdateProgress(int _value, bool _forceUIRefresh = false)
        {
            view.ConfigurationProgress_Value = _value;

            if(_forceUIRefresh == true)
            {
                // Invalidate only asks for a repaint of the progress bar.
                view.ConfigurationProgress_ProgressBar.Invalidate();
            }
        }

        public void SetAction(string _action)
        {
            view.Action_Text = _action;
        }

        public void SetInstruction(string _instruction)
        {
            view.Instruction_Text = _instruction;
            view.ConfigurationProgress_Form.Invalidate();
        }

        public void OnCancel()
        {
            cancelled = true;
            DisableCancel();
        }

        public bool GetCancelledState()
        {
            return cancelled;
        }

        public void DisableCancel()
        {
            view.Cancel_Button.Enabled = false;
        }

        public void ExitForm()
        {
            view.ConfigurationProgress_Form.Hide();
            // After disposal the view's form cannot be shown again.
            view.ConfigurationProgress_Form.Dispose();
        }
    }
}
