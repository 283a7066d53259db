/*
 * Install wizard page contract. The presenter pushes the welcome and step-three text and colours
 * through setters. It also gets the wizard's panels and its five buttons to wire up and toggle.
 */
using System.Resources;
using System.Drawing;
using System.Windows.Forms;

namespace WelleRel.Views
{
    public interface I_InstallWizardView
    {
        WelleRel.Presenters.InstallWizardPresenter Presenter { set; }

        // Control exposed properties:
        bool PageAutoScroll { get; set; }

        /// <summary>
        /// Text and colour setters have no getter, so the presenter must keep its own copy of
        /// whatever it last displayed.
        /// </summary>
        string Welcome_Message { set; }
        Color Welcome_ForeColor { set; }

        string Step3_Message { set; }
        /// <summary>
        /// Unlike the step-three message, the admin notice's visibility is readable as well as
        /// settable.
        /// </summary>
        bool Step3_AdminMessage_Visible { get; set; }
        Color Step3_ForeColor { set; }

        Panel InstallWizard_Panel { get; }
        Panel IntegrationGuide_Panel { get; }

        Button IntegrationGuide_Button { get; }
        Button IntegrationTests_Button { get; }
        Button BasicSetup_Button { get; }
        Button Calibrate_Button { get; }
        Button TouchTest_Button { get; }
    }
};
