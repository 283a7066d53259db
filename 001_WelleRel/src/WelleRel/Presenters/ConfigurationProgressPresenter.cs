/*
 * Drives a progress dialog for long device operations. Worker code reports through
 * OnUpdateProgress, SetAction and SetInstruction. The view forwards Cancel clicks to OnCancel,
 * which only sets a flag, so the running operation must poll GetCancelledState to stop. ExitForm
 * hides and disposes the form, and after it no other method here should be called because the
 * view's controls are gone.
 */
using System;
using System.Windows;
using System.Windows.Forms;

using WelleRel.Views;

namespace WelleRel.Presenters
{
    /// <summary>
    /// This is the presenter for the ConfigurationProgress view. It manages the progress dialog shown
    /// when erasing devices, upgrading boot loaders or applications etc
    /// </summary>
    public class ConfigurationProgressPresenter
    {
        #region Attributes
        /// <summary>
        /// A reference to the associated view.
        /// </summary>
        private readonly I_ConfigurationProgressView view;

        /// <summary>
        /// True when the progress dialog is cancelled otherwise false.
        /// </summary>
        private bool cancelled;
        #endregion

        #region Constructor
        /// <summary>
        /// A constructor that takes a I_ConfigurationProgressView as a parameter.
        /// </summary>
        /// <param name="_view">The view to associate with this controller.</param>
        public ConfigurationProgressPresenter(I_ConfigurationProgressView _view)
        {
            view = _view;
            view.Presenter = this;
            // Every new dialog starts with Cancel available; DisableCancel is the only thing that
            // turns it off.
            view.Cancel_Button.Enabled = true;
        }
        #endregion

        #region Events
        /// <summary>
        /// Called to update the progress bar.
        /// </summary>
        /// <param name="_value">The value to update it by(0-100)</param>
        public void OnUpdateProgress(int _value, bool _forceUIRefresh = false)
        {
            // Expects 0 to 100, and the value is passed to the view unchanged.
            view.ConfigurationProgress_Value = _value;

            // Invalidate only queues a repaint of the bar; without the flag, the bar repaints
            // whenever the UI next gets to it.
            if (_forceUIRefresh)
                view.ConfigurationProgress_ProgressBar.Invalidate();
        }

        /// <summary>
        /// Called when responding to a user's actions or an events
        /// </summary>
        /// <param name="_action">The action to show</param>
        public void SetAction(string _action)
        {
            view.Action_Text = _action;
        }

        /// <summary>
        /// Called when prompting the user to complete an action.
        /// </summary>
        /// <param name="_instruction">The instruction to show</param>
        public void SetInstruction(string _instruction)
        {
            view.Instruction_Text = _instruction;
            // Invalidates the whole form so that the new instruction is repainted along with the
            // rest of the dialog.
            view.ConfigurationProgress_Form.Invalidate();
        }
        /// <summary>
        /// Called when the user presses Cancel.
        /// </summary>
        public void OnCancel()
        {
            // Nothing here ever resets the flag, so once cancelled the presenter stays cancelled
            // for its lifetime.
            cancelled = true;
            // Disabling the button stops repeated clicks once cancellation has been requested.
            DisableCancel();
        }

        /// <summary>
        /// Returns whether or not the dialog has been cancelled.
        /// </summary>
        public bool GetCancelledState()
        {
            return cancelled;
        }
        
        /// <summary>
        /// Used to disable the cancel button (Can't cancel a boot loader upgrade)
        /// </summary>
        public void DisableCancel()
        {
            // This leaves the cancelled flag untouched, so GetCancelledState keeps whatever value
            // it already had.
            view.Cancel_Button.Enabled = false;
        }

        /// <summary>
        /// Exits the Configuration Progress form
        /// </summary>
        public void ExitForm()
        {
            view.ConfigurationProgress_Form.Hide();
            // After Dispose the form cannot be shown again, so a new dialog needs a new view and
            // presenter.
            view.ConfigurationProgress_Form.Dispose(); 
        }
        #endregion

    }
}
