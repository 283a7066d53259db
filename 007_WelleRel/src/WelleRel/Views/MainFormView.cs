/*
 * Hosts the tool's main window and hands its tab control, tab pages, bottom panel and loading
 * overlay to a presenter so it can fill and switch them. The form does no work of its own. It
 * forwards its lifecycle, resize, key and tab events to the presenter through `Presenter`. That
 * property must be set before the form is shown, because every handler dereferences it without a
 * null check.
 */
using System;
using System.Windows.Forms;
using WelleRel.Presenters;
using WelleRel.Properties;

namespace WelleRel.Views
{
    public partial class MainFormView : Form, I_MainFormView
    {
        /// <summary>
        /// `InitializeComponent` creates the main tab control and the overlay hidden, so nothing
        /// but the bottom panel shows until the presenter makes one of them visible.
        /// </summary>
        public MainFormView()
        {
            InitializeComponent();
        }

        #region Public Functions

        public MainFormPresenter Presenter { get; set; }

        public Form MainForm
        {
            get { return this; }
        }

        /// <summary>
        /// Each accessor returns the live control the form displays, so anything the presenter adds
        /// to or changes on it appears in the window.
        /// </summary>
        public Panel IndicatorBar_Panel
        {
            get { return this.panel_bottomPanel; }
        }

        public PictureBox LoadingOverlay_PictureBox
        {
            get { return this.pictureBox_BratetorLoadingOverlay; }
        }

        public TabControl Main_TabControl
        {
            get { return this.tabControl_Main; }
        }

        public TabControl ManualSetup_TabControl
        {
            get { return this.tabControl_ManualSetup; }
        }

        public TabPage MultiDisplay_TabPage
        {
            get { return this.tabPage_MultiDisplaySettings; }
        }

        public TabPage MultiSensor_TabPage
        {
            get { return this.tabPage_MultiSensor; }
        }

        public TabPage InstallWizard_TabPage
        {
            get { return this.tabPage_InstallWizard; }
        }

        public TabPage ManualSetup_TabPage
        {
            get { return this.tabPage_ManualSetup; }
        }

        public TabPage FirmwareUpdate_TabPage
        {
            get { return this.tabPage_FirmwareUpdate; }
        }

        public TabPage About_TabPage
        {
            get { return this.tabPage_About; }
        }

        public TabPage ControllerOptions_TabPage
        {
            get { return this.tabPage_ControllerOptions; }
        }

        public TabPage Sensitivity_TabPage
        {
            get { return this.tabPage_Sensitivity; }
        }

        public TabPage AxisOptions_TabPage
        {
            get { return this.tabPage_AxisOptions; }
        }

        public TabPage PalmRejection_TabPage
        {
            get { return this.tabPage_PalmRejection; }
        }

        public TabPage PressureSensing_TabPage
        {
            get { return this.tabPage_PressureSensing; }
        }

        public TabPage ActiveArea_TabPage
        {
            get { return this.tabPage_ActiveAreas; }
        }

        public TabPage TestSensor_TabPage
        {
            get { return this.tabPage_TestSensor; }
        }

        public TabPage ButtonLighting_TabPage
        {
            get { return this.tabPage_ButtonLighting; }
        }

        #endregion Public Functions

        #region Protected Functions

        /// <summary>
        /// Windows then paints this window and all its child controls bottom to top in one
        /// double-buffered pass, which reduces flicker when tab pages holding many controls redraw.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        #endregion Protected Functions

        #region Private Functions

        #region Form Events

        /// <summary>
        /// Load runs before the window first appears, while Shown runs after it is first displayed,
        /// so the presenter receives `OnFormLoad` and then `OnFormShow`.
        /// </summary>
        private void WelleRel_Form_Load(object sender, EventArgs e)
        {
            Presenter.OnFormLoad();
        }

        private void WelleRel_Form_Shown(object sender, EventArgs e)
        {
            Presenter.OnFormShow();
        }

        /// <summary>
        /// The event args are not forwarded, so the presenter cannot cancel closing through this
        /// call. `OnFormClosed` always follows.
        /// </summary>
        private void WelleRel_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            Presenter.OnFormClosing();
        }

        private void WelleRel_Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            Presenter.OnFormClosed();
        }

        /// <summary>
        /// The form's minimum and maximum sizes are both 800x600, so in practice these events
        /// mostly come from the user dragging the window, which also raises ResizeBegin and
        /// ResizeEnd.
        /// </summary>
        private void MainFormView_ResizeBegin(object sender, EventArgs e)
        {
            Presenter.OnFormResizeBegin();
        }

        private void WelleRel_Form_ResizeEnd(object sender, EventArgs e)
        {
            Presenter.OnFormResizeEnd();
        }

        /// <summary>
        /// `KeyPreview` is on, so the form sees every key before the focused control does. When the
        /// main tab control has focus, the presenter gets the same key twice: here and in the tab
        /// control handlers.
        /// </summary>
        private void WelleRel_Form_KeyDown(object sender, KeyEventArgs e)
        {
            Presenter.OnKeyDown(sender, e);
        }

        private void WelleRel_Form_KeyUp(object sender, KeyEventArgs e)
        {
            Presenter.OnKeyUp(sender, e);
        }

        private void tabControl_Main_SelectedIndexChanged(object sender, EventArgs e)
        {
            Presenter.OnMainTabChanged(sender, e);
        }

        private void tabControl_Main_KeyDown(object sender, KeyEventArgs e)
        {
            Presenter.OnMainTab_KeyDown(sender, e);
        }

        private void tabControl_Main_KeyUp(object sender, KeyEventArgs e)
        {
            Presenter.OnMainTab_KeyUp(sender, e);
        }

        /// <summary>
        /// Selecting fires before the page changes, so the presenter can set `e.Cancel` to keep the
        /// current tab, and SelectedIndexChanged then does not fire.
        /// </summary>
        private void tabControl_Main_Selecting(object sender, TabControlCancelEventArgs e)
        {
            Presenter.OnMainTab_Selecting(sender, e);
        }

        private void tabControl_ManualSetup_SelectedIndexChanged(object sender, EventArgs e)
        {
            Presenter.OnSettingsTabChanged(sender, e);
        }
        #endregion Form Events

        /// <summary>
        /// `Close` raises FormClosing and FormClosed, so closing from code reaches the presenter's
        /// closing handlers the same way a user close does.
        /// </summary>
        public void CloseForm()
        {
            this.Close();
        }

        #endregion Private Functions
    }
}
