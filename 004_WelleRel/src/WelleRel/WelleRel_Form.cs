/*
 * Main window of the touch-controller setup tool. It finds a controller, connects to it, and shows
 * or hides the setup pages depending on whether that connection succeeds. The constructor builds
 * the title and About text, reads the target-device argument as a COM port or a USB location, and
 * leaves only the About tab visible. When the form is first shown, lookForNewDevices runs
 * connect_and_setup_gui, which chooses one entry from the connected-controller list and hands it
 * to ConnectToController. ConnectToController hooks the removal and ACK/NAK events and reports
 * commsOK. After a failed attempt the 500 ms search timer retries for as long as
 * bControllerConnected stays false, and FormClosing stops every timer before it disconnects and
 * disposes the controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;
using Bratetor.SolriTro;

namespace WelleRel
{
    public partial class WelleRel_Form : Form
    {
        /// <summary>
        /// Starts as Unknown, and FormClosed turns a value that is still Unknown into Normal, so
        /// any reason assigned before the window closes is kept.
        /// </summary>
        public ExitType ExitReason = ExitType.Unknown;

        private bool pausePolling;
        private bool no_GetFields;
        /// <summary>
        /// When true, connect_and_setup_gui closes the form with MissingDevArgument instead of
        /// picking the first ZXY device, whenever neither a COM port nor a USB path came from the
        /// command line.
        /// </summary>
        private bool noDeviceArgMeansDie;
        /// <summary>
        /// Assigned by ConnectToController and reset to null when the connection attempt fails;
        /// FormClosing disconnects and disposes whatever instance is still held.
        /// </summary>
        public TouchController touchController;
        private Process touchTestProcess;
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread. It is enabled after a failed
        /// connection or after post-firmware-update recovery, and disabled again once a controller
        /// is connected.
        /// </summary>
        System.Windows.Forms.Timer timer_LookForNewDevices = new System.Windows.Forms.Timer();
        /// <summary>
        /// Relative path, so it resolves against the process's current working directory, two
        /// levels up.
        /// </summary>
        readonly string ITGuideFile = "..\\..\\Documents\\Integration_Checklist.pdf";
        /// <summary>
        /// Read by connect_and_setup_gui to decide whether to rebuild
        /// MultiDisplaySetup.controllerList; changed through enableMultiDisplay.
        /// </summary>
        private bool enableMultiDisplayTab = true;

        private ManualBinding form_MultiDisplay_ManualSetup;
        CalibrateControlForm customCalCtrlForm;

        private WaitForm waitForm;
        private IntegrationTestsForm myIntegrationTestsForm;
        private BasicSetupForm myBasicSetupForm;
        private LargeRawDataForm myLargeRawDataForm;
        private ControllerCalibrationForm myControllerCalibrationForm;

        /// <summary>
        /// Set by the constructor when the device argument contains "COM"; connect_and_setup_gui
        /// gives it priority over any USB path.
        /// </summary>
        private string comPortFromCommandLine;
        /// <summary>
        /// Location information for the requested USB device. connect_and_setup_gui overwrites it
        /// with the location of the first ZXY device it picks, so every later search looks for that
        /// same device.
        /// </summary>
        private string usbPathFromCommandLine;
        /// <summary>
        /// Location information of the controller from the last successful normal connection.
        /// </summary>
        private string selectedWorkingPath;

        /// <summary>
        /// Cleared on every successful connection.
        /// </summary>
        private bool inFailSafeMode;
        private bool trappedMode;
        /// <summary>
        /// When set, the next successful connection is treated as recovery: the flag is cleared,
        /// the session is not marked connected, and the search timer reconnects on its next tick.
        /// </summary>
        private bool fwUpdateRecoveryNeeded;
        /// <summary>
        /// Gates the search timer: ticks do nothing while this is true.
        /// </summary>
        private bool bControllerConnected = false;

        /// <summary>
        /// Single-bit masks, each a distinct power of two, so they can be tested independently
        /// within one status word.
        /// </summary>
        private const int STATUS_PALM_REJECT_BIT  = 0x0001;
        private const int STATUS_INACTIVE_BIT     = 0x0002;
        private const int STATUS_FIRST_TOUCH_MODE_BIT = 0x0004;
        private const int STATUS_INHIBIT_BIT      = 0x0008;
        private const int STATUS_TOUCH_ACTIVE_BIT = 0x0010;

        // Keep these values in sync with those set in MPU\etlevel.h
        // and the sensitivity limits in nvram_service.c
        private const int ZXY100_SENSITIVITY_LIMIT_LOW = 10;
        /// <summary>
        /// Lower and upper bounds per controller family. The 500 value also serves as the
        /// device-search timer interval, and the 100 value as the settle delay for ELVEZA_HID_ETS
        /// devices.
        /// </summary>
        private const int ZXY200_SENSITIVITY_LIMIT_LOW = 25;
        private const int ZXY110_PALM_REJECT_LIMIT_LOW = 10;
        private const int ZXY110_PALM_REJECT_LIMIT_HIGH = 100;
        private const int ZXY200_PALM_REJECT_LIMIT_LOW = 50;
        private const int ZXY200_PALM_REJECT_LIMIT_HIGH = 500;

        private int nakCount = 0;
        /// <summary>
        /// Reset to false when a connection attempt fails, before the form closes.
        /// </summary>
        private bool bDisableChangesToGUI = false;
        /// <summary>
        /// Cleared during post-firmware-update recovery.
        /// </summary>
        private bool bForceFirmwareUpdate = false;
        private int serialCommsTickCounter = 0;
        private int noisyCountdown = 0;
        private int equalizingCountdown = 0;
        private List<SoftKey> allSoftKeys;
        private bool ShowingAltKeys;
        private bool bIdentifyDisplaysVisible;

        private bool screenIdent_done = false;
        public static Icon zyIcon;

        /// <summary>
        /// Chooses which of the two thresholds a shared control acts on.
        /// </summary>
        private enum ThresholdControlSelection
        {
            TOUCH_THRESHOLD,
            PALM_REJECTION_THRESHOLD
        }

        /// <summary>
        /// Defaults to the touch threshold.
        /// </summary>
        private ThresholdControlSelection thresholdControlSelection = ThresholdControlSelection.TOUCH_THRESHOLD;

        private bool bControllerCalibrationFlag;

        /// <summary>
        /// The controls declared below are created by InitializeComponent, which the constructor
        /// calls before it reads or writes any of them.
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.Timer showCommsResultTimer;
        private Panel panel_BottomPanel;
        private Label label_Ack;
        private System.Windows.Forms.Timer timer_updateLEDs;
        private Label label_LED_Noise;
        private Label label_LED_Palm;
        private Label label_LED_Touch;
        private Label label_SelectDevice;
        private Label label_Status;
        internal ToolTip toolTip_WindowsSetup;
        private Label label_LED_Failsafe;
        private TabPage tabPage_FirmwareUpdate;
        private Panel panel_FirmwareUpdate;
        private Label label_FirmwareUpdate_Warning2;
        private Label label_FirmwareUpdate_Warning1;
        private Label label_FirmwareUpdate_Description2;
        private Label label_FirmwareUpdate_Description1;
        private Button button_FirmwareUpdate_Browse;
        private Label label_FirmwareUpdate_Status;
        private ProgressBar progressBar_FirmwareUpdate;
        private TabPage tabPage_ManualSetup;
        private TabControl tabControl_ManualSetup;
        private TabPage tabPage_ControllerOptions;
        private GroupBox groupBox_ZYS_Files;
        private Button button_LoadConfiguration;
        private Button button_SaveConfiguration;
        private GroupBox groupBox_ControllerOptions;
        private Button button_RestoreFactorySettings;
        private Button button_ForceEqualise;
        private GroupBox groupBox_CustomCalibration;
        private Label label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message;
        private Button button_CustomWindowsCalibration;
        private Button button_CustomOnBoardCalibration;
        private GroupBox groupBox_TouchOptions;
        private CheckBox checkBox_PointClickMode;
        private Button button_PointClickMode;
        private CheckBox checkBox_MouseMode;
        private Button button_MouseMode;
        private Label label_NumberOfTouches;
        private Button button_Increase_NumberOfTouches;
        private TrackBar trackBar_NumberOfTouches;
        private Button button_Decrease_NumberOfTouches;
        private TabPage tabPage_Sensitivity;
        private Label label_LowerTouchThreshold;
        private Button button_Increase_LowerTouchThreshold;
        private TrackBar trackBar_LowerTouchThreshold;
        private Button button_Decrease_LowerTouchThreshold;
        private Label label_GlassThickness;
        private Button button_Increase_GlassThickness;
        private TrackBar trackBar_GlassThickness;
        private Button button_Decrease_GlassThickness;
        private Label label_TouchThreshold_Instruction;
        private Button button_SuggestedSettings_TouchThreshold;
        private Label label_TouchThreshold;
        private ProgressBar progressBar_SignalLevel_Threshold;
        private Button button_Increase_TouchThreshold;
        private TrackBar trackBar_TouchThreshold;
        private Label label_SignalLevel_TouchThreshold;
        private Button button_Decrease_TouchThreshold;
        private TabPage tabPage_AxisOptions;
        private Panel panel_AxisOptions;
        private Label label_AxisOptions_InvertX;
        private CheckBox checkBox_SwapXY;
        private Button button_SwapXY;
        private Label label_AxisOptions_SwapXY;
        private Label label_AxisOptions_InvertY;
        private CheckBox checkBox_InvertXAxis;
        private CheckBox checkBox_InvertYAxis;
        private Button button_InvertXAxis;
        private Button button_InvertYAxis;
        private TabPage tabPage_PalmRejection;
        private Button button_SuggestedSettings_PalmRejectionThreshold;
        private Label label_PalmRejectionThreshold_Instruction;
        private Label label_PalmRejectionThreshold;
        private ProgressBar progressBar_SignalLevel_PalmRejectionThreshold;
        private Button button_Increase_PalmRejectionThreshold;
        private Button button_Decrease_PalmRejectionThreshold;
        private Label label_SignalLevel_PalmRejection;
        private TrackBar trackBar_PalmRejectionThreshold;
        private TabPage tabPage_PressureSensing;
        private Label label_PressureScaling;
        private Button button_PressureScaling_Increase;
        private TrackBar trackBar_PressureScaling;
        private Button button_PressureScaling_Decrease;
        private Label label_PressureSmoothing;
        private ProgressBar progressBar_PressureSignal;
        private Button button_PressureSmoothing_Increase;
        private TrackBar trackBar_PressureSmoothing;
        private Label label_PressureSignal;
        private Button button_PressureSmoothing_Decrease;
        private TabPage tabPage_ActiveArea;
        private Label label_P2_Y;
        private Label label_P2_X;
        private Label label_P1_Y;
        private Label label_P1_X;
        private NumericUpDown numericUpDown_ActiveArea_BR_Y;
        private NumericUpDown numericUpDown_ActiveArea_BR_X;
        private NumericUpDown numericUpDown_ActiveArea_TL_Y;
        private Label label_ActiveArea_Instruction;
        private ListBox listBox_ActiveArea;
        private NumericUpDown numericUpDown_ActiveArea_TL_X;
        private Panel panel_ActiveArea_Bezel_Outer;
        private Panel panel_ActiveArea_Bezel_Inner;
        private TabPage tabPage_TestSensor;
        private Label label_TestSensor_Warning2;
        private Button button_TestSensor;
        private Label label_TestSensor_Warning1;
        private TabPage tabPage_InstallWizard;
        private Panel panel_InstallWizard;
        private Button Button_IT_Guide;
        private Label label_InstallWizard_Step3_RunAsAdmin_Message;
        private Label label_InstallWizard_Step4_Instruction;
        private Label label_InstallWizard_Step4_Text;
        private Label label_InstallWizard_Step3_Instruction;
        private Label label_InstallWizard_Step2_Instruction;
        private Label label_InstallWizard_Step1_Instruction;
        private Label label_InstallWizard_Step3_Text;
        private Label label_InstallWizard_Step2_Text;
        private Label label_InstallWizard_Step1_Text;
        private Button button_InstallWizard_IntegrationTests;
        private Button button_InstallWizard_BasicSetup;
        private Button button_InstallWizard_Calibrate;
        private Button button_InstallWizard_TouchTest;
        private Label label_InstallWizard_Welcome;
        private Label label_InstallWizard_Arrow;
        private TabPage tabPage_MultiDisplaySettings;
        private Panel panel_MultiDisplayWizard;
        private Label label_Arrow;
        private Label label_MultiDisplay_OR_Text;
        private Label label_MultiDisplay_Step1_Instruction_ManualSetup;
        private Label label_MultiDisplay_Step2_Instruction;
        private Label label_MultiDisplay_Step1_Instruction_WindowsSetup;
        private Label label_MultiDisplay_Step2_Text;
        private Label label_MultiDisplay_Step1_Text;
        private Button button_WindowsDisplaySetup;
        private Button button_MultiDisplay_Verify;
        private Button button_MultiDisplay_ManualSetup;
        private Label label_MultiDisplay_Welcome;
        private TabControl tabControl_Main;
        private Panel panel_IT_Document;
        private CheckBox checkBox_PressureSensing_APP;
        private Button button_PressureSensing_APP;
        private CheckBox checkBox_PressureSensing_OS;
        private Button button_PressureSensing_OS;
        private TabPage tabPage_MultiSensor;
        private ComboBox comboBox_MultiSensor_Options;
        private Panel panel_MultiSensor_Landscape;
        private Panel panel_MultiSensor_Portrait;
        private Button button_MultiSensor_Apply;
        private Label label_MultiSensor_Instruction;

        #region Constructors and Destructor
        public WelleRel_Form(string targetDevice)
        {
            ElroNia.tsLog(2, "START _Form");
            ElroNia.LogHeader("SelsaRex: " + BuildData_SelsaRex.InLineVersion());

            // Default list of supported controllers; it is replaced later in the constructor when
            // the ELVEZA_HID_ETS customization is active.
            About.setSupportedControllerString("ZXY500-U-OFF-64-A\r\n" +
                                              "\r\n" +
                                              "ZXY500-U-OFF-128-A\r\n" +
                                              "\r\n" +
                                              "ZXY500-U-OFF-256-A\r\n" +
                                              "ZXY500-U-OFF-256-B\r\n" +
                                              "\r\n");
            // Must run before Text, About or label_Status is used, because the controls are
            // created here.
            InitializeComponent();
            // The window title is built from the version string; for example "App: 1.2 Library:
            // 3.4" becomes "SelsaRex 1.2_3.4".
            Text = BuildData_SelsaRex.InLineVersion().Replace("App:", "SelsaRex").Replace(" Library: ", "_");
            // Puts each "***" marker on its own line for the About page; "A *** B" becomes "A",
            // then " ***", then "B" on separate lines.
            About.SetVersionString(Text.Replace(" ***", "\r\n ***").Replace("*** ", "***\r\n"));

            // Both tests are ordinal and case-sensitive, and targetDevice must not be null. An
            // argument containing both "COM" and "VID" sets both fields, but the COM port wins in
            // connect_and_setup_gui.
            if (targetDevice.Contains("COM"))
            {
                comPortFromCommandLine = targetDevice;
            }
            if (targetDevice.Contains("VID"))
            {
                // The argument is turned into location information, which connect_and_setup_gui
                // later matches as a substring of each connected-controller entry.
                usbPathFromCommandLine = RalviLix.GetDeviceLocationInformation(targetDevice);
            }
            // Display setup and the stored controller-to-display binding are loaded before any
            // controller connects.
            MultiDisplaySetup.Setup();
            RalviLix.UpdateControllerDisplayBindingFromRegistry();

            // Publishes the form's icon statically so other windows can reuse it.
            zyIcon = this.Icon;
            SetupSoftKeys();

            // This customization replaces the default supported-controller text set above.
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.ELVEZA_HID_ETS)
            {
                About.setSupportedControllerString("ZXY100-U-OFF-[32|64|128]-[A|B|C]\nETC");
            }

            // Any build that is not a release candidate shows its version in red.
            if (BuildData_SelsaRex.buildStatus != BuildData_SelsaRex.BuildStatus.RC)
            {
                About.SetVersionColour(Color.Red);
            }
            // HID-11804 only show more detailed version info in the About page
             About.AppendVersionString("\n");
            // Each OS detail is appended only when it is non-empty; Version is tested against null
            // instead of the empty string.
            if (OSInfo.Name != "")    {
                 About.AppendVersionString(OSInfo.Name);
            }
            if (OSInfo.Edition != "")    {
                 About.AppendVersionString(OSInfo.Edition);
            }
            if (OSInfo.Bits != "")   {
                 About.AppendVersionString(" "+OSInfo.Bits);
            }
            if (OSInfo.ServicePack != "") {
                 About.AppendVersionString("\nSP: " + OSInfo.ServicePack);
            }
            if (OSInfo.Version != null)   {
                 About.AppendVersionString("\n("+ OSInfo.Version + ") ");
            }
            // The form stays hidden with only the About tab until Shown starts the first search.
            // The search timer is configured here but left disabled.
            Visible = false;
            HideGUIPages();
            timer_LookForNewDevices.Enabled = false;
            // The retry interval takes its value from this constant, so searches repeat every 500
            // ms.
            timer_LookForNewDevices.Interval = ZXY200_PALM_REJECT_LIMIT_HIGH;
            // Subscribed once, here, so each tick runs the handler once.
            timer_LookForNewDevices.Tick += timer_LookForNewDevices_Tick;
            label_Status.Text = "";
            ElroNia.tsLog(2, "END _Form");
        }

        private void WelleRel_Form_Load(object sender, EventArgs e)
        {

        }


        private void WelleRel_Form_Shown(object sender, EventArgs e)
        {
            ElroNia.tsLog(2, "START _Form_Shown");
            // The LED timer is configured disabled at 200 ms; enableUpdateLEDSTimer turns it on
            // after a successful connection. Shown fires once per form, so the handler is added
            // only once.
            timer_updateLEDs.Enabled = false;
            timer_updateLEDs.Interval = 200;
            timer_updateLEDs.Tick += updateLEDSTimer_Tick;

            HideGUIPages();
            // The first search runs synchronously on the UI thread, including the 200 ms pauses
            // after each connection attempt.
            lookForNewDevices();
            WindowState = FormWindowState.Normal;
            ElroNia.tsLog(2, "END _Form_Shown");
        }
        #endregion

        #region  Form Events
        private void WelleRel_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Timers stop first so that no tick reaches a controller that is being torn down.
            showCommsResultTimer.Enabled = false;
            timer_updateLEDs.Enabled = false;
            timer_LookForNewDevices.Enabled = false;
            if (touchController != null)
            {
                if (touchController.commsPort != null)
                {
                    // Raw data mode is switched off only in application mode, before the port is
                    // disconnected.
                    if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                    {
                        touchController.SetRawDataMode(false);
                    }
                    touchController.Disconnect();
                }
                // Dispose runs even when commsPort is null, in which case no disconnect is
                // attempted.
                touchController.Dispose();
            }
        }

        private void WelleRel_Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Keeps any exit reason set earlier; otherwise the close counts as normal.
            if (this.ExitReason == ExitType.Unknown)
            {
                this.ExitReason = ExitType.Normal;
            }
        }

        // Make it possible to resize the window to smaller resolutions.
        private void WelleRel_Form_ResizeEnd(object sender, EventArgs e)
        {
            // Uses the working area of the screen that holds the form. Example: 1024x768 falls to
            // the else branch and gets a fixed 800x600 window; 1280x600 takes the first branch,
            // because either dimension at or below its limit is enough.
            Size customSize = System.Windows.Forms.Screen.FromControl(this).WorkingArea.Size;
            bool autoscroll = false;
            if ((customSize.Width <= 800 || customSize.Height <= 600))
            {
                // Setting minimum and maximum to the same size stops the user from resizing.
                MinimumSize = customSize;
                MaximumSize = customSize;

                Size = customSize;

                MaximizeBox = true;

                // the only way to remove the window maximize restore button is to max the window, then disable the max box.
                WindowState = FormWindowState.Maximized;
                MaximizeBox = false;
                autoscroll = true;
            }
            else
            {
                // On larger screens the window is pinned to exactly 800x600 and scrolling is off.
                customSize.Width = 800;
                customSize.Height = 600;

                MinimumSize = customSize;
                MaximumSize = customSize;

                Size = customSize;

                MaximizeBox = true;

                // the only way to remove the window maximize restore button is to max the window, then disable the max box.
                WindowState = FormWindowState.Normal;
                MaximizeBox = false;
                autoscroll = false;
            }

            // Workaround for some tab pages that don't autoscroll when resized beyond restored size.
            tabPage_FirmwareUpdate.AutoScroll = autoscroll;
            panel_FirmwareUpdate.AutoScroll = autoscroll;
            tabPage_InstallWizard.AutoScroll = autoscroll;
            panel_InstallWizard.AutoScroll = autoscroll;
            tabPage_ManualSetup.AutoScroll = autoscroll;
            tabPage_ControllerOptions.AutoScroll = autoscroll;
            tabPage_Sensitivity.AutoScroll = autoscroll;
            tabPage_PalmRejection.AutoScroll = autoscroll;
            tabPage_AxisOptions.AutoScroll = autoscroll;
            tabPage_ActiveArea.AutoScroll = autoscroll;
            tabPage_TestSensor.AutoScroll = autoscroll;
            tabPage_MultiDisplaySettings.AutoScroll = autoscroll;
            panel_MultiDisplayWizard.AutoScroll = autoscroll;
        }
        #endregion

        #region GUI controls
        private void vUpdateStatus(string s)
        {
            // Refresh repaints immediately, because the search that follows keeps the UI thread
            // busy and a plain text change would not be painted until it ends.
            label_Status.Text = s;
            label_Status.Refresh();
        }

        public void lookForNewDevices()
        {
            ElroNia.tsLog(2, "START: lookForNewDevices");
            vUpdateStatus("Searching for devices ...");
            // Stops the timer so that no further tick starts another search; the connection path
            // re-enables it when an attempt fails.
            timer_LookForNewDevices.Enabled = false;
            label_SelectDevice.Text = "";
            // Clears the old list so that connect_and_setup_gui builds a fresh one.
            CommsUtils.clearList();

            connect_and_setup_gui();
            vUpdateStatus("");
            ElroNia.tsLog(2, "END: lookForNewDevices");
        }

        public void timer_LookForNewDevices_Tick(object sender, EventArgs e)
        {
            ElroNia.tsLog(2, "START: timer_LookForNewDevices_Tick  connected:" + bControllerConnected);
            {
                // Searches only while no controller is connected. HideGUIPages first resets the
                // tabs to About alone.
                if (!bControllerConnected)
                {
                    HideGUIPages();
                    lookForNewDevices();
                }
            }
            ElroNia.tsLog(2, "END: timer_LookForNewDevices_Tick");
        }

        internal void setTrappedMode(bool trappedMode)
        {
            this.trappedMode = trappedMode;

        }

        internal void enableMultiDisplay(bool enableMultiDisp)
        {
            // Read by connect_and_setup_gui on the next search.
            enableMultiDisplayTab = enableMultiDisp;
        }
        public void connect_and_setup_gui()
        {
            // The list is built once and used both to choose the device and to fill the
            // multi-display controller list.
            List<string> connectedControllerList = CommsUtils.createListOfConnectedTouchControllers(true);
            ElroNia.tsLog(2, "START: connect_and_setup_gui, numDevices=" + connectedControllerList.Count);

            // If comms port argument passed from the command line
            if (comPortFromCommandLine != null)
            {
                ElroNia.tsLog(2, "comPortFromCommandLine=" + comPortFromCommandLine);

                // The label text doubles as the device key that connectToSelectedDevice looks up.
                label_SelectDevice.Text = comPortFromCommandLine;

                connectToSelectedDevice(label_SelectDevice.Text);
                // A 200 ms pause follows every connection attempt, in each of the three branches.
                System.Threading.Thread.Sleep(200);
            }
            else if (usbPathFromCommandLine != null)
            {
                ElroNia.tsLog(2, "usbPathFromCommandLine=" + usbPathFromCommandLine);

                bool bFoundUsbDevice = false;
                string checkDevice = "";

                // The first entry containing the location string wins, and later matches are
                // ignored.
                foreach (string listItem in connectedControllerList)
                {
                    // We are now compatable with devices in bootmode and appmode
                    {
                        checkDevice = listItem;

                        if (checkDevice.Contains(usbPathFromCommandLine))
                        {
                            
                            // Inserts 27 spaces after the last ']'; entries with no ']' stay
                            // unchanged. The same padding is applied in all three places where
                            // list entries are copied.
                            int idx = checkDevice.LastIndexOf(']');
                            if (idx != -1)
                            {
                                checkDevice = checkDevice.Insert( idx + 1, "                           ");
                            }

                            bFoundUsbDevice = true;
                            break;
                        }
                    }
                }
                if (!bFoundUsbDevice)
                {
                    // closeMe is called, and this method then still connects using the label's
                    // current text, which lookForNewDevices left empty.
                    closeMe(ExitType.DeviceNotFound, "Specified device not found");                    
                }
                else
                {
                    label_SelectDevice.Text = checkDevice;
                }
                connectToSelectedDevice(label_SelectDevice.Text);
                System.Threading.Thread.Sleep(200);
            }
            else
            {
                ElroNia.tsLog(2, "no device arg, picking first device");

                // The check is case-sensitive, so only entries containing "ZXY" in upper case are
                // candidates; the first one found is used.
                if (noDeviceArgMeansDie)
                {
                    closeMe(ExitType.MissingDevArgument, "No device has been specified");
                }
                else
                {
                    bool bFoundZyDevice = false;
                    string checkDevice = "";

                    foreach (string listItem in connectedControllerList)
                    {
                        // We are now compatable with devices in bootmode and appmode
                        {
                            checkDevice = listItem;

                            if (checkDevice.Contains("ZXY"))
                            {
                                int idx = checkDevice.LastIndexOf(']');
                                if (idx != -1)
                                {
                                    checkDevice = checkDevice.Insert(idx + 1, "                           ");
                                }
                                bFoundZyDevice = true;
                                break;
                            }
                        }
                    }
                    if (!bFoundZyDevice)
                    {
                        closeMe(ExitType.DeviceNotFound, "Specified device not found");
                    }
                    else
                    {
                        label_SelectDevice.Text = checkDevice;
                    }
                    // Remembering the chosen device's location makes later searches take the
                    // USB-path branch and look for this same controller.
                    usbPathFromCommandLine = RalviLix.GetDeviceLocationInformation(checkDevice);

                    connectToSelectedDevice(label_SelectDevice.Text);
                    System.Threading.Thread.Sleep(200);
                }
            }

            // The multi-display controller list is cleared and refilled with every connected
            // entry, padded the same way as the selected label.
            if (enableMultiDisplayTab)
            {
                // Update the controller list
                MultiDisplaySetup.refreshDisplayList();
                MultiDisplaySetup.controllerList.Clear();
                foreach (string listItem in connectedControllerList)
                {
                    string checkDevice = listItem;
                    int idx = checkDevice.LastIndexOf(']');
                    if (idx != -1)
                    {
                        checkDevice = checkDevice.Insert(idx + 1, "                           ");
                    }
                    MultiDisplaySetup.controllerList.Add(checkDevice);

                }
            }

            // Any open wait form is closed once the search completes.
            if (waitForm != null)
            {
                waitForm.closeMessage();
                waitForm = null;
            }
            ElroNia.tsLog(2, "END: connect_and_setup_gui connected:" + bControllerConnected);
        }
        private void connectToSelectedDevice(string deviceDetails)
        {
            // On success, either a post-firmware-update recovery pass runs or a normal session
            // starts.
            if (ConnectToController(deviceDetails))
            {
                inFailSafeMode = false;

                if (fwUpdateRecoveryNeeded)
                {
                    fwUpdateRecoveryNeeded = false;
                    ElroNia.LogHeader("post FWU recovery - prep for normal session");
                    // The session is left unconnected and the search timer is started, so the next
                    // tick, 500 ms later, hides the pages and reconnects.
                    bControllerConnected = false;
                    bForceFirmwareUpdate = false;

                    timer_LookForNewDevices.Enabled = true;
                }
                else
                {
                    timer_LookForNewDevices.Enabled = false;
                    bControllerConnected = true;
                    selectedWorkingPath = RalviLix.GetDeviceLocationInformation(deviceDetails);
                    // Starts LED polling only for a normal connected session.
                    enableUpdateLEDSTimer();
                }
            }
            else
            {
                // On failure, GUI changes are allowed again and the application-removal handler
                // runs directly, as though the device had been unplugged; the form then closes
                // with DeviceNotFound and the device details.
                bDisableChangesToGUI = false;
                delegate_ApplicationDeviceRemoved(this, new EventArgs());
                closeMe(ExitType.DeviceNotFound, "Cannot find device\r\n" + deviceDetails);
            }
        }

        private bool ConnectToController(string deviceDetails)
        {
            bool bResult = false;

            ElroNia.LogHeader("ConnectToController " + deviceDetails);
            // LEDs are cleared before any new controller is looked up.
            turnOffLEDs();

            // The device text is matched against the connected list; null means no match, and
            // bResult then stays false.
            touchController = CommsUtils.getTouchControllerFromListOfConnectedControllers(deviceDetails);

            if (touchController != null)
            {
                // Devices of this kind get a 100 ms pause, the value of this constant, before
                // their mode is read.
                if (touchController.commsPort.isElvezaHidEtsDevice())
                {
                    System.Threading.Thread.Sleep(ZXY110_PALM_REJECT_LIMIT_HIGH);
                }

                // Only bootloader and application modes can succeed; any other mode leaves bResult
                // false.
                switch (touchController.commsPort.commsPortMode)
                {
                    case CommsPort.CommsPortMode.BL:
                        if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB)
                        {
                            // The removal event is hooked only for USB ports.
                            touchController.tc_bootloaderDeviceRemovedEvent += delegate_BootloaderDeviceRemoved;
                        }
                        bootloaderDeviceAttached();
                        bResult = touchController.commsOK;
                        break;

                    case CommsPort.CommsPortMode.APP:
                        if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB)
                        {
                            ElroNia.tsLog(3, "Register delegate_ApplicationDeviceRemoved ...");
                            touchController.tc_applicationDeviceRemovedEvent += delegate_ApplicationDeviceRemoved;
                            ElroNia.tsLog(3, "Done");
                        }
                        // ACK/NAK reporting is hooked for every port type in application mode.
                        touchController.ackOrNakEvent += delegate_ACKorNAK;

                        applicationDeviceAttached();
                        bResult = touchController.commsOK;
                        break;
                }
            }

            // When comms fail, the controller is disconnected and dropped, and the search timer
            // restarts so the next tick retries.
            if (!bResult)
            {
                ElroNia.tsLog(1, "WARNING: touchController.commsOK=false");
                if (touchController != null)
                {
                    touchController.Disconnect();
                }
                touchController = null;
                timer_LookForNewDevices.Enabled = true;
            }

            // Every other connected controller is released, whether or not this attempt succeeded.
            CommsUtils.DisconnectAllButThis(deviceDetails);
            return bResult;
        }

        private void HideGUIPages()
        {
            // The tab control is hidden while its pages are rebuilt.
            tabControl_Main.Visible = false;
            turnOffLEDs();  // This needs to be before we clear the tabs. Because updateLEDs() checks for visibility of things like tabPage_ControllerOptions
            tabControl_Main.TabPages.Clear();
            tabControl_ManualSetup.TabPages.Clear();
            // About is the only page left, and it is selected.
            tabControl_Main.Controls.Add(About.GetTabPage());
            tabControl_Main.SelectedTab = About.GetTabPage();

            tabControl_Main.Visible = true;
            Invalidate();
            // Processes pending messages so that the reset tabs are painted before the synchronous
            // device search that usually follows.
            Application.DoEvents();
        }
        #endregion
    }
}
