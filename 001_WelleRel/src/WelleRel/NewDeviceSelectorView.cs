/*
 * A passive view: each form and control event is forwarded unchanged to Presenter, which makes
 * every decision. The presenter reaches the controls only through the accessor properties below,
 * which I_DeviceSelectorView exposes. Presenter must be assigned between construction and showing,
 * because the first handler to use it, Load, would otherwise throw NullReferenceException. The
 * only state the form keeps itself is hasMinimized, which lets it repaint once after a restore.
 */
using DeviceSelector;
using DeviceSelector.Presenters;
using DeviceSelector.Views;
using System;
using System.Windows.Forms;

namespace WelleRel
{
    public partial class NewDeviceSelectorView : Form, I_DeviceSelectorView
    {
        // Presenters
        public DeviceSelectorPresenter Presenter { get; set; }

        // Accessors
        public Form DeviceSelector_Form { get { return this; } }
        /// <summary>
        /// Each accessor returns the designer field directly, so the presenter changes the live
        /// control. About_TabPage is built by InitializeComponent but is never added to
        /// tabControl_Main there.
        /// </summary>
        public TabControl Main_TabControl { get { return this.tabControl_Main; } }
        public TabPage About_TabPage { get { return this.tabPage_About; } }
        public TabPage DeviceSelector_TabPage { get { return this.tabPage_DeviceSelection; } }
        public Label SelectedDeviceLabel { get { return this.label_SelectDevice; } }
        public ListBox ControllerList_ListBox { get { return this.listBox_ControllerList; } }
        public Button Configure_Button { get { return this.button_Configure; } }
        public Button TestTool_Button { get { return this.button_MT_Test_Tool; } }
        public Button VirtualButtonsDesigner_Button { get { return this.button_VirtualButtonsDesigner; } }
        public Button SerialConnection_Button { get { return this.button_SerialConnection; } }
        public PictureBox USBConnection_PictureBox { get { return this.pictureBox_USB; } }
        public PictureBox USBConnected_PictureBox { get { return this.pictureBox_USBConnected; } }
        public Label ConnectControllerMessage_Label { get { return this.label_ConnectAController; } }
        /// <summary>
        /// InitializeComponent sets the interval to 1000 ms but leaves the timer disabled. Each
        /// tick, once it is started, goes to RelaunchTimer_Tick.
        /// </summary>
        public Timer ApplicationRelaunch_Timer { get { return this.relaunch_timer; } }

        /// <summary>
        /// Set when a resize leaves the window minimized, and cleared by the next resize that does
        /// not.
        /// </summary>
        private bool hasMinimized = false;

        public NewDeviceSelectorView()
        {
            // Builds the controls and wires their events; Presenter is still null at this point.
            InitializeComponent();
        }

        private void NewDeviceSelectorView_Load(object sender, EventArgs e)
        {
            this.Presenter.OnFormLoad();
        }

        private void DeviceSelectorView_Shown(object sender, EventArgs e)
        {
            this.Presenter.OnFormShown();
        }

        private void DeviceSelectorView_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Presenter.OnFormClose();
        }

        private void tabControl_Main_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Presenter.OnSelectedTabChanged();
        }

        private void NewDeviceSelectorView_SizeChanged(object sender, EventArgs e)
        {
            // Minimizing also raises SizeChanged, so this only records it and skips the repaint.
            if (WindowState == FormWindowState.Minimized)
            {
                hasMinimized = true;
                return;
            }
            // The flag is cleared first, so the repaint and double-buffering setup run once per
            // restore rather than on every resize.
            if (hasMinimized)
            {
                hasMinimized = false;
                this.Refresh();
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                listBox_ControllerList.SetDoubleBuffered();
            }
        }

        private void button_Configure_Click(object sender, EventArgs e)
        {
            this.Presenter.OnConfigureDevice_Pressed();
        }

        private void button_RefreshDeviceList_Click(object sender, EventArgs e)
        {
            this.Presenter.OnRefreshDeviceList_Pressed();
        }

        private void button_MT_Test_Tool_Click(object sender, EventArgs e)
        {
            this.Presenter.OnLaunch_TestTool_Pressed();
        }

        private void button_VirtualButtonsDesigner_Click(object sender, EventArgs e)
        {
            this.Presenter.OnLaunch_VirtualButtonsDesigner_Pressed();
        }

        private void button_SerialConnection_Click(object sender, EventArgs e)
        {
            this.Presenter.OnSerialConnection_Pressed();
        }

        private void listBox_ControllerList_KeyDown(object sender, KeyEventArgs e)
        {
            this.Presenter.OnControllerListBox_KeyDown(sender, e);
        }

        /// <summary>
        /// Double-clicking a list entry has the same effect as pressing Configure.
        /// </summary>
        private void listBox_ControllerList_DoubleClick(object sender, EventArgs e)
        {
            this.Presenter.OnConfigureDevice_Pressed();
        }

        private void listBox_ControllerList_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Presenter.OnControllerListIndex_Changed();
        }

        private void relaunch_timer_Tick(object sender, EventArgs e)
        {
            this.Presenter.RelaunchTimer_Tick();
        }
    }
}
