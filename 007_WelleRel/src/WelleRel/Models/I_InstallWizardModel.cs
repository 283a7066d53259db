/*
 * Types and contract for the install wizard. Integration tests move through the listed states and
 * end as Pass, Fail or Warning. The model holds the forms and presenters for basic setup and
 * integration tests plus the touch-test process, supplies messages for a given controller, and can
 * report whether setup or tests are running.
 */
using System.Windows.Forms;
using System.Diagnostics;

using Bratetor.SolriTro;
using WelleRel.Views;
using WelleRel.Presenters;

namespace WelleRel.Models
{
    public enum IntegrationTestStates { NULL, INIT, SAVE_RESULTS, WAIT_FOR_TOUCH };
    public enum IntegrationTestResult { Pass, Fail, Warning };
    /// <summary>
    /// One test outcome: its name, a free-text comment and the result.
    /// </summary>
    public struct IntegrationTestDetails
    {
        public string name;
        public string comment;
        public IntegrationTestResult result;
    }

    public interface I_InstallWizardModel
    {
        #region Interface
        string ITGuideFile { get; }
        string TouchTestExecutable { get; set; }
        IntegrationTestsView IntegrationTests_View { get; set; }
        IntegrationTestsPresenter IntegrationTests_Presenter { get; set; }
        BasicSetupView BasicSetupForm { get; set; }
        BasicSetupPresenter BasicSetup_Presenter { get; set; }
        /// <summary>
        /// Settable so the model can keep the started touch-test process, named by
        /// TouchTestExecutable, alongside the open forms.
        /// </summary>
        Process TouchTestProcess { get; set; }
        string GetWelcomeMessage(TouchController.TouchControllerType _controllerType);
        string GetBasicSetupMessage(TouchController _touchController);
        bool isRunningSetupOrTests();
        void CloseForms();
        #endregion
    }
}
