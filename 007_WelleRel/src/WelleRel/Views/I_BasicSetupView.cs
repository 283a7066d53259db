/*
 * Basic setup view: exposes the form and panel, lets the presenter set window state and location,
 * and offers guidance and message labels.
 */
using System.Drawing;
using System.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
    public interface I_BasicSetupView
    {
        #region Interface
        BasicSetupPresenter Presenter { set; }
        Form BasicSetup_Form { get;  }
        Panel BasicSetup_Panel { get; }
        FormWindowState BasicSetupForm_WindowState { set; }
        Point BasicSetupForm_Location { set; }
        Label Guidance_Label { get; }
        Label UserMessage_Label { get; }
        /// <summary>
        /// Two separate timers, one for setup steps and one for leaving the setup state machine.
        /// </summary>
        Timer BasicSetup_Timer { get; }
        Timer ExitStateMachine_Timer { get; }
        #endregion
    }
}
