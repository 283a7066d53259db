/*
 * Passes the basic-setup window's events to its presenter. Load, key presses, clicks on the panel,
 * text changes in either label and panel resizes each call one presenter method. The view keeps no
 * state beyond its controls.
 */
using System;
using System.Windows.Forms;
using WelleRel.Models;
using WelleRel.Presenters;


namespace WelleRel.Views
{
    public partial class BasicSetupView : Form, I_BasicSetupView
    {
        #region - Class constructors

        /// <summary>
        /// constructor: BasicSetupView 
        /// </summary>
        public BasicSetupView()
        {
            // Wires every handler below, so each event raised after this point reaches the
            // presenter.
            InitializeComponent();
        }

        #endregion Class constructor


        #region - Event Handlers #######################################################################################


        /// <summary>
        /// BasicSetupForm_Load: 
        /// </summary>
        private void BasicSetupForm_Load(System.Object sender, System.EventArgs e)
        {
            // Presenter is used unchecked here, so it must be assigned before the form is shown.
            Presenter.OnLoadForm();

        }

        public void BasicSetupForm_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Public, and it passes the sender and key arguments unchanged so the presenter can
            // read the key itself.
            Presenter.OnKeyDown(sender, e);

        }

        private void panel_Form_MouseClick(object sender, MouseEventArgs e)
        {
            Presenter.OnMouseClick();

        }

        private void label_UserMessage_TextChanged(object sender, EventArgs e)
        {
            // The user message label sizes itself to its text, so its width changes with each new
            // message and the layout is centred again.
            Presenter.CentreGraphics();
        }

        private void label_Guidance_TextChanged(object sender, EventArgs e)
        {
            Presenter.CentreGraphics();
        }

        private void panel_Form_SizeChanged(object sender, EventArgs e)
        {
            // Only this handler checks for a missing presenter, so a resize with no presenter set
            // is ignored; every other handler assumes one exists.
            if (Presenter != null)
            {
                Presenter.OnFormSizeChanged();
            }

        }

        #endregion - Event Handlers ####################################################################################
    }
}
