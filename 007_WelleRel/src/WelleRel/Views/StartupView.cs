using System.Windows.Forms;

namespace WelleRel.Views
{
    // The start-up form GlobalParameters.startup holds; MainFormPresenter closes it once the main form is up.
    public class StartupView : Form
    {
    }
}
