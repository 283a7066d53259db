/*
 * Multi-display page contract: settable welcome text and colour, auto-scroll, and three buttons
 * for the presenter to handle.
 */
using System.Windows.Forms;
using System.Drawing;

namespace WelleRel.Views
{
    public interface I_MultiDisplayView
    {
        WelleRel.Presenters.MultiDisplayPresenter Presenter { set; }

        // Control exposed properties:

        bool PageAutoScroll { get; set; }
        /// <summary>
        /// Set-only, like the other views' message setters.
        /// </summary>
        string WelcomeMsg { set; }
        Color WelcomeMsgColour { set; }

        Button ManualSetup_Button { get; }
        Button WindowsSetup_Button { get; }
        Button Verify_Button { get; }
    }
}
