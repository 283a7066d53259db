using System;
using System.Windows.Forms;
using WelleRel.Presenters;

namespace WelleRel.Views
{
    // The integration-tests form; its controls are in IntegrationTestsForm.Designer.cs.
    public partial class IntegrationTestsView : Form, I_IntegrationTestsView
    {
        private IntegrationTestsPresenter presenter;

        public IntegrationTestsView()
        {
            InitializeComponent();
        }

        public IntegrationTestsPresenter Presenter { set { presenter = value; } }
        public Form IntegrationTests_Form => this;
        public Panel IntegrationTests_Panel => panel_Form;
        public Panel IntegrationTestsCentre_Panel => panel_Centre;
        public Label Top_Label => label1;
        public Label Bottom_Label => finished_Label;
        public Timer IntegrationTests_Timer => integrationTestsTimer;
        public Timer ExitStateMachine_Timer => exitStateMachineTimer;

        private void IntegrationTestsForm_Load(object sender, EventArgs e) => presenter.OnLoadIntegrationTests();
        private void integrationTestsTimer_Tick(object sender, EventArgs e) => presenter.OnIntegrationTestsTimer_Tick(ref panel_Form);
        private void panel_Form_MouseClick(object sender, MouseEventArgs e) => presenter.OnExitTouch();

        private void IntegrationTestsForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                presenter.ExitForm();
        }
    }
}
