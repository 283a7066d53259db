using System;
using System.IO;
using System.Windows.Forms;
using Bratetor.Comms;
using Bratetor.Widgets;

namespace ZXY100_Config_Tool
{
    /// <summary>
    /// The settings window: connects a ZXY100 over USB or serial and shows its settings in the
    /// controls the handlers in ZXYConfigForm.cs serve.
    /// </summary>
    public partial class ZXYConfigForm : Form
    {
        /// <summary>
        /// Program reopens the window while this is true.
        /// </summary>
        public bool RestartMe = false;

        private ZXYController TouchController;
        private ZXYController.ControllerVersionInfo versionInfo;
        private ZXYController.ControllerBasicSettings basicSettings;
        private byte mask;
        private UInt16[] aSpiRegisters_Master = new UInt16[3];
        private UInt16[] aSpiRegisters_Slave = new UInt16[3];
        private string xyLoggingFilename = Path.Combine(Application.StartupPath, "XYLog.txt");
        private bool LargeRawDataFormOpen = false;
        private WireLevelDisplay largeWireLevelDisplay = new WireLevelDisplay(16, 16);

        public ZXYConfigForm(string commsPort)
        {
            InitializeComponent();

            detectCOMPorts();
            spiRegisterInit();

            // "USB" or "SERIAL=COMn" from the command line
            if (commsPort.StartsWith("SERIAL"))
            {
                radioButton_Serial.Checked = true;
                comboBoxCOMPorts.Items.Add(commsPort.Substring(7));
                comboBoxCOMPorts.SelectedIndex = comboBoxCOMPorts.Items.Count - 1;
            }

            this.Shown += (s, e) => button_Connect_Click(button_Connect, EventArgs.Empty);
        }

        private void CreateTouchControllerObject(string commString)
        {
            TouchController = new ZXY100(commString);
            TouchController.RawDataFrame += TouchController_RawDataFrame;
            TouchController.XYDataFrame += TouchController_XYDataFrame;
        }

        /// <summary>
        /// Connects, reads the versions and settings, and shows them with the write-back controls
        /// disabled so that showing a value does not send it.
        /// </summary>
        private void ConnectToTouchscreen()
        {
            if (TouchController.Connect() != CommunicationsPort.CommsPortMode.Application)
            {
                Text = "ZXY100 Config Tool - not connected";
                return;
            }

            versionInfo = TouchController.GetVersionInfo();
            basicSettings = TouchController.GetBasicSettings();
            ZXYController.ControllerAdvancedSettings advancedSettings = TouchController.GetAdvancedSettings();
            if (basicSettings == null || advancedSettings == null)
            {
                Text = "ZXY100 Config Tool - not connected";
                return;
            }
            Text = "ZXY100 Config Tool - connected " + versionInfo.UniqueProcessorID;

            comboBox_PointClickOptions.Enabled = false;
            ZXYController.FlashParameter p = TouchController.GetFlashParam(31);
            if (p != null && p.Value >= 1 && p.Value <= comboBox_PointClickOptions.Items.Count)
                comboBox_PointClickOptions.SelectedIndex = p.Value - 1;
            comboBox_PointClickOptions.Enabled = true;

            CheckBox[] maskBoxes = { checkBox_NoiseFilterMask_0, checkBox_NoiseFilterMask_1, checkBox_NoiseFilterMask_2, checkBox_NoiseFilterMask_3,
                                     checkBox_NoiseFilterMask_4, checkBox_NoiseFilterMask_5, checkBox_NoiseFilterMask_6, checkBox_NoiseFilterMask_7 };
            for (int bit = 0; bit < 8; bit++)
            {
                maskBoxes[bit].Enabled = false;
                maskBoxes[bit].Checked = (advancedSettings.NoiseFilterMask & (1 << bit)) != 0;
                maskBoxes[bit].Enabled = true;
            }

            // The track bars and the averaging box write on every change, so they are set only
            // when the value differs.
            SetWhenDifferent(trackBarNoScanTimer, TouchController.GetFlashParam(32));
            SetWhenDifferent(trackBarNoScanMultiplier, TouchController.GetFlashParam(33));
            // A value equal to the control's default changes nothing, so the labels are written here too.
            label_BaseNoScanTimer.Text = "Base no-scan timer: " + trackBarNoScanTimer.Value.ToString("D2") + "us";
            label_NoScanTimerMultiplier.Text = "No-scan timer multiplier: " + trackBarNoScanMultiplier.Value.ToString() + "x";
            label_NoiseFilterMask.Text = "Noise Filter Mask: 0x" + mask.ToString("X2");
            p = TouchController.GetFlashParam(36);
            if (p != null && p.Value != numericUpDown_ResampleAveraging.Value && p.Value <= numericUpDown_ResampleAveraging.Maximum)
                numericUpDown_ResampleAveraging.Value = p.Value;

            largeWireLevelDisplay.NumberOfWiresX = versionInfo.NumberOfWiresX;
            largeWireLevelDisplay.NumberOfWiresY = versionInfo.NumberOfWiresY;
            TouchController.SetXYDataMode(true);
        }

        private static void SetWhenDifferent(TrackBar trackBar, ZXYController.FlashParameter p)
        {
            if (p != null && p.Value != trackBar.Value && p.Value >= trackBar.Minimum && p.Value <= trackBar.Maximum)
                trackBar.Value = p.Value;
        }

        /// <summary>
        /// Clears the peaks the test sensor view holds.
        /// </summary>
        private void ResetTestSensorStats()
        {
            largeWireLevelDisplay.XPeak = 0;
            largeWireLevelDisplay.YPeak = 0;
        }

        private void TouchController_RawDataFrame(object sender, RawDataEventArgs e)
        {
            if (LargeRawDataFormOpen && largeWireLevelDisplay.IsHandleCreated)
                largeWireLevelDisplay.BeginInvoke((MethodInvoker)delegate
                {
                    largeWireLevelDisplay.FPS = e.WireData.FPS;
                    largeWireLevelDisplay.UpdateWireLevelsGraphic(e.WireData.XWires, e.WireData.YWires);
                });
        }

        private void TouchController_XYDataFrame(object sender, XYEventArgs e)
        {
            File.AppendAllText(xyLoggingFilename, e.TouchPoint.ContactID + "," + e.TouchPoint.X + "," + e.TouchPoint.Y + "," + e.TouchPoint.IsTouched + Environment.NewLine);
        }
    }

    /// <summary>
    /// The full-screen test sensor window; ESC closes it.
    /// </summary>
    public class LargeRawDataForm : Form
    {
        public LargeRawDataForm()
        {
            Text = "Test Sensor";
            StartPosition = FormStartPosition.Manual;
            Location = Screen.PrimaryScreen.WorkingArea.Location;
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }
    }
}
