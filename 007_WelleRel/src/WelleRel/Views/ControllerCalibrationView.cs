using System;
using System.Windows.Forms;
using WelleRel.Presenters;

namespace WelleRel.Views
{
    // The form half of the on-board calibration; its controls are in ControllerCalibrationForm.Designer.cs (004).
    public partial class ControllerCalibrationView : Form, I_ControllerCalibrationView
    {
        private ControllerCalibrationPresenter presenter;

        public ControllerCalibrationView()
        {
            InitializeComponent();
        }

        public ControllerCalibrationPresenter Presenter { set { presenter = value; } }
        public Form ControllerCalibration_Form => this;
        public Panel ControllerCalibration_Panel => panel_ControllerCalibration;
        public Label Guidance_Label => label_Guidance;
        public Timer CollectData_Timer => timer_collectData;
        public Timer Watchdog_Timer => timer_Watchdog;

        private void ControllerCalibrationForm_Load(object sender, EventArgs e) => presenter.OnLoadForm();
        private void ControllerCalibrationForm_KeyDown(object sender, KeyEventArgs e) => presenter.OnKeyDown(sender, e);
        private void panel1_Paint(object sender, PaintEventArgs e) => presenter.DrawTarget(e);
        private void timer_collectData_Tick(object sender, EventArgs e) => presenter.OnCollectDataTick();
        private void timer_Watchdog_Tick(object sender, EventArgs e) => presenter.OnWatchdogTick();
    }
}
