/*
 * Integration tests window contract, exposing its form, panels, two labels and two timers for a
 * presenter to control directly.
 */
using System.Windows.Forms;

namespace WelleRel.Views
{
    public interface I_IntegrationTestsView
    {
        WelleRel.Presenters.IntegrationTestsPresenter Presenter { set; }

        Form IntegrationTests_Form { get; }
        Panel IntegrationTests_Panel { get; }
        Panel IntegrationTestsCentre_Panel { get; }
        Label Top_Label { get; }
        Label Bottom_Label { get; }
        /// <summary>
        /// Two separate timers, one named for the tests and one for exiting a state machine.
        /// </summary>
        Timer IntegrationTests_Timer { get; }
        Timer ExitStateMachine_Timer { get; }
    }
}
