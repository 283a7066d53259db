/*
 * Implements the event handlers of the touch-controller configuration form, turning user actions
 * into calls on the shared TouchController object. The connect handler tears down any existing
 * link and builds a new controller from a connection string ("USB" or "SERIAL " plus a port name).
 * Sliders, combo boxes and checkboxes either send one flash parameter straight away or rebuild a
 * local value first (the noise filter mask and the three master and three slave SPI register words
 * in aSpiRegisters_Master and aSpiRegisters_Slave). Register edits turn their label red and are
 * sent only when the matching Save button is pressed, which turns the label blue. The raw-data
 * test window switches the controller into raw mode while it is open and back to XY data mode once
 * it closes.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing;
using ZXY100_Config_Tool.Properties;

namespace ZXY100_Config_Tool
{
    public partial class ZXYConfigForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reconnects from scratch on every click: it closes the old port, drops the old
        /// controller, builds a new one for the chosen transport and then runs the connection
        /// sequence.
        /// </summary>
        private void button_Connect_Click(object sender, EventArgs e)
        {
            string TouchControllerCommString = "";

            // USB or Serial? -> connection string
            if (TouchController != null)
                if (TouchController.CommsPort != null)
                    TouchController.CommsPort.Disconnect();

            // Clearing the field here means TouchController stays null until
            // CreateTouchControllerObject assigns a new one.
            TouchController = null;

            // The USB radio button takes priority. Any other selection is treated as serial.
            if (radioButton_USB.Checked)
            {
                TouchControllerCommString = "USB";
            }
            else
            {
                // The connection string is "SERIAL " followed by the combo box text, for example
                // "SERIAL COM3". If detectCOMPorts found no ports, the text may be empty and the
                // string is just "SERIAL ".
                TouchControllerCommString = "SERIAL " + comboBoxCOMPorts.Text;
            }

            // The controller object must exist before ConnectToTouchscreen is called, so these two
            // calls must stay in this order.
            CreateTouchControllerObject(TouchControllerCommString);

            ConnectToTouchscreen();
        }

        /// <summary>
        /// Refills the serial port list from the port names the operating system reports, replacing
        /// the previous entries.
        /// </summary>
        private void detectCOMPorts()
        {
        
             // now get com port info
             
             comboBoxCOMPorts.Items.Clear();
             // GetPortNames returns an array that may be empty. In that case the loop adds
             // nothing.
             string[] aPortList;

             aPortList = System.IO.Ports.SerialPort.GetPortNames();

             foreach(string port in aPortList){
                comboBoxCOMPorts.Items.Add(port);
             }

             // The first port is preselected only when at least one exists. Setting SelectedIndex
             // on an empty list would throw.
             if (comboBoxCOMPorts.Items.Count > 0){
                comboBoxCOMPorts.SelectedIndex = 0;
             }
        }

        /// <summary>
        /// Shows the raw wire-level display full size in a modal window. The controller stays in
        /// raw mode for as long as the window is open.
        /// </summary>
        private void button_ShowLargeTestSensorPage_Click(object sender, EventArgs e)
        {
            // The window is sized to the primary screen's working area, which excludes the
            // taskbar, so it fills the usable desktop.
            Form testForm = new LargeRawDataForm();
            testForm.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            testForm.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;

            // The number of wires to draw comes from the X wire count in versionInfo, so version
            // information must already have been read from the controller.
            largeWireLevelDisplay.NumberOfWires = (int)versionInfo.NumberOfWiresX;
            largeWireLevelDisplay.ShowWireIndexes = true;
            largeWireLevelDisplay.ShowDataValues = true;
            largeWireLevelDisplay.Dock = DockStyle.Fill;
            largeWireLevelDisplay.WireThickness = 5;
            largeWireLevelDisplay.XWireColor = Color.DarkOrange;
            largeWireLevelDisplay.YWireColor = Color.DarkOrange;
            // The thresholds come from basicSettings and are narrowed to ushort for the display
            // control.
            largeWireLevelDisplay.LowerThreshold = (ushort)basicSettings.LowerThreshold;
            largeWireLevelDisplay.LowerThresholdColor = Color.DodgerBlue;
            largeWireLevelDisplay.UpperThreshold = (ushort)basicSettings.UpperThreshold;
            largeWireLevelDisplay.UpperThresholdColor = Color.Red;
            largeWireLevelDisplay.ToggleThresholdBolding = true;
            // The same largeWireLevelDisplay control is reconfigured and added to each new test
            // window.
            testForm.Controls.Add(largeWireLevelDisplay);
            // LargeRawDataFormOpen is true only while the dialog is showing, so other code can
            // tell where incoming raw data should be drawn.
            LargeRawDataFormOpen = true;
            // Raw mode is switched on before ShowDialog, so data is already flowing when the
            // window first appears.
            TouchController.SetRawMode(true);
            // ShowDialog blocks here until the user closes the window. Only after that do the flag
            // reset and the switch to XY mode run.
            testForm.ShowDialog();
            LargeRawDataFormOpen = false;
            TouchController.SetXYDataMode(true);
        }

        /// <summary>
        /// Writes the chosen point-click option to flash parameter 31 as the selected index plus
        /// one. For example, the first entry (index 0) sends 1.
        /// </summary>
        private void comboBox_PointClickOptions_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Nothing is sent while the combo box is disabled, so changing its selection while
            // disabled does not reach the controller.
            if (comboBox_PointClickOptions.Enabled == true)
            {
                TouchController.SetFlashParam(31, (UInt16)(comboBox_PointClickOptions.SelectedIndex + 1));
            }
        }

        /// <summary>
        /// Fires both on slider drags and on the nudge buttons below. It updates the label and
        /// writes the new value to flash parameter 32.
        /// </summary>
        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            // "D2" pads to two digits, so a value of 7 shows as "07us".
            label_BaseNoScanTimer.Text = "Base no-scan timer: " + trackBarNoScanTimer.Value.ToString("D2") + "us";

            TouchController.SetFlashParam(32, (UInt16)(trackBarNoScanTimer.Value));
        }

        /// <summary>
        /// Writes the multiplier slider value to flash parameter 33 and shows it with an "x"
        /// suffix.
        /// </summary>
        private void trackBar2_ValueChanged(object sender, EventArgs e)
        {
            label_NoScanTimerMultiplier.Text = "No-scan timer multiplier: " + trackBarNoScanMultiplier.Value.ToString() + "x";

            TouchController.SetFlashParam(33, (UInt16)(trackBarNoScanMultiplier.Value));
        }

        /// <summary>
        /// Moves the timer slider down by one step. Because setting Value raises ValueChanged, the
        /// label update and parameter write happen through trackBar1_ValueChanged.
        /// </summary>
        private void button_NoScanTimer_NudgeDown_Click(object sender, EventArgs e)
        {
            // The bounds check keeps the slider inside Minimum..Maximum. TrackBar.Value throws
            // ArgumentOutOfRangeException for values outside that range.
            if (trackBarNoScanTimer.Value > trackBarNoScanTimer.Minimum)
                trackBarNoScanTimer.Value = trackBarNoScanTimer.Value - 1;
        }

        /// <summary>
        /// This is the upward counterpart of the nudge-down handler, limited by Maximum.
        /// </summary>
        private void button_NoScanTimer_NudgeUp_Click(object sender, EventArgs e)
        {
            if (trackBarNoScanTimer.Value < trackBarNoScanTimer.Maximum)
                trackBarNoScanTimer.Value = trackBarNoScanTimer.Value + 1;
        }

      /// <summary>
      /// Updates one bit of the mask field to match the checkbox that raised the event. Checkbox N
      /// controls bit N (checkbox 7 is 0x80, checkbox 0 is 0x01), and the other bits are left as
      /// they were.
      /// </summary>
      private void vUpdateNoiseFilterMask(Object sender)
      {
         // The sender must be a CheckBox. The cast throws for any other control.
         CheckBox cb = (CheckBox)sender;

         // A checked box sets its bit with OR. An unchecked box clears it with AND against the
         // complement of the bit. For example, mask 0x81 with box 7 unchecked gives 0x81 & 0x7F =
         // 0x01.
         if(cb == checkBox_NoiseFilterMask_7){
            if(cb.Checked){
               mask |= 0x80;
            }else{
               mask &= 0x7F;
            }
         }

         if(cb == checkBox_NoiseFilterMask_6){
            if(cb.Checked){
               mask |= 0x40;
            }else{
               mask &= 0xBF;
            }
         }

         if(cb == checkBox_NoiseFilterMask_5){
            if(cb.Checked){
               mask |= 0x20;
            }else{
               mask &= 0xDF;
            }
         }

         if(cb == checkBox_NoiseFilterMask_4){
            if(cb.Checked){
               mask |= 0x10;
            }else{
               mask &= 0xEF;
            }
         }

         if(cb == checkBox_NoiseFilterMask_3){
            if(cb.Checked){
               mask |= 0x08;
            }else{
               mask &= 0xF7;
            }
         }

         if(cb == checkBox_NoiseFilterMask_2){
            if(cb.Checked){
               mask |= 0x04;
            }else{
               mask &= 0xFB;
            }
         }

         if(cb == checkBox_NoiseFilterMask_1){
            if(cb.Checked){
               mask |= 0x02;
            }else{
               mask &= 0xFD;
            }
         }

         if(cb == checkBox_NoiseFilterMask_0){
            if(cb.Checked){
               mask |= 0x01;
            }else{
               mask &= 0xFE;
            }
         }   

         // The mask is sent to the controller only when the checkbox is enabled. Toggling a
         // disabled box changes only the local mask and the label.
         if(cb.Enabled){
            TouchController.SetNoiseFilterMask(mask);
         }

         // "X2" prints two upper-case hex digits, so a mask of 0x05 reads "0x05".
         label_NoiseFilterMask.Text = "Noise Filter Mask: 0x" + mask.ToString("X2");
      }

      /// <summary>
      /// Sends the resample averaging count to flash parameter 36, then clears the test-sensor
      /// statistics.
      /// </summary>
      private void numericUpDown_ResampleAveraging_ValueChanged(object sender, EventArgs e)
      {
         // inform firmware
         TouchController.SetFlashParam(36, (byte)numericUpDown_ResampleAveraging.Value);

         // reset stats which holds the lowest count
         ResetTestSensorStats();
      }

      /// <summary>
      /// Loads the default words for the three SPI registers on both sides and shows them. Index 0
      /// is the TEST register, 1 is CONFIG 2 and 2 is CONFIG 1, and the Update and Save methods
      /// below use this same order.
      /// </summary>
      private void spiRegisterInit()
      {
         // Each default equals its register's fixed base plus certain bits. For example, 0xC017 is
         // the TEST base 0xC001 with bits 0x0010, 0x0004 and 0x0002 added. The checkbox states are
         // not read here.
         aSpiRegisters_Master[0] = 0xC017;
         aSpiRegisters_Master[1] = 0x8008;
         aSpiRegisters_Master[2] = 0x4000;

         // The slave defaults differ from the master's in CONFIG 2 and CONFIG 1. For example,
         // 0x8001 is the CONFIG 2 base 0x8000 with only bit 0x0001 set.
         aSpiRegisters_Slave[0] = 0xC017;
         aSpiRegisters_Slave[1] = 0x8001;
         aSpiRegisters_Slave[2] = 0x400A;

         // "x4" prints four lower-case hex digits, so 0xC017 appears as "0xc017". These labels
         // keep their current colour, unlike the red and blue used by the edit and save handlers.
         label_SpiRegister_TEST_Master.Text = string.Format("0x{0:x4}", aSpiRegisters_Master[0]);
         label_SpiRegister_TEST_Slave.Text = string.Format("0x{0:x4}", aSpiRegisters_Slave[0]);

         label_SpiRegister_Config_2_Master.Text = string.Format("0x{0:x4}", aSpiRegisters_Master[1]);
         label_SpiRegister_Config_2_Slave.Text = string.Format("0x{0:x4}", aSpiRegisters_Slave[1]);

         label_SpiRegister_Config_1_Master.Text = string.Format("0x{0:x4}", aSpiRegisters_Master[2]);
         label_SpiRegister_Config_1_Slave.Text = string.Format("0x{0:x4}", aSpiRegisters_Slave[2]);
      }

      /// <summary>
      /// Every master TEST checkbox handler simply rebuilds the whole TEST word from all the
      /// checkboxes.
      /// </summary>
      private void checkBox_SPI_INCI_1_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_TEST_Master();
      }

      private void checkBox_SPI_INCI_0_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_TEST_Master();
      }

      private void checkBox_SPI_DIV1_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_TEST_Master();
      }

      private void checkBox_SPI_AMPA_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_TEST_Master();
      }

      private void checkBox_SPI_OSCI_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_TEST_Master();
      }

      private void checkBox_SPI_ROSC_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_TEST_Master();
      }

      private void checkBox_SPI_RCTR_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_TEST_Master();
      }

      /// <summary>
      /// Rebuilds the master TEST register word from its fixed base and the seven checkboxes. The
      /// word is recomputed from every box each time, so the order of toggles never matters.
      /// </summary>
      private void vUpdate_SpiRegister_TEST_Master()
      {
         // The rebuild starts from the base 0xC001, which keeps the fixed bits whatever the boxes
         // show. For example, with only INCI_1 and RCTR checked the result is 0xC001 | 0x0080 |
         // 0x0002 = 0xC083.
         aSpiRegisters_Master[0] = 0xC001;

         // The seven boxes map to bits 0x0080 down to 0x0002 in a fixed order.
         if (checkBox_SPI_INCI_1_Master.Checked)
         {
            aSpiRegisters_Master[0] = (UInt16)(aSpiRegisters_Master[0] | 0x0080);
         }

         if (checkBox_SPI_INCI_0_Master.Checked)
         {
            aSpiRegisters_Master[0] = (UInt16)(aSpiRegisters_Master[0] | 0x0040);
         }

         if (checkBox_SPI_DIV1_Master.Checked)
         {
            aSpiRegisters_Master[0] = (UInt16)(aSpiRegisters_Master[0] | 0x0020);
         }

         if (checkBox_SPI_AMPA_Master.Checked)
         {
            aSpiRegisters_Master[0] = (UInt16)(aSpiRegisters_Master[0] | 0x0010);
         }

         if (checkBox_SPI_OSCI_Master.Checked)
         {
            aSpiRegisters_Master[0] = (UInt16)(aSpiRegisters_Master[0] | 0x0008);
         }

         if (checkBox_SPI_ROSC_Master.Checked)
         {
            aSpiRegisters_Master[0] = (UInt16)(aSpiRegisters_Master[0] | 0x0004);
         }

         if (checkBox_SPI_RCTR_Master.Checked)
         {
            aSpiRegisters_Master[0] = (UInt16)(aSpiRegisters_Master[0] | 0x0002);
         }

         // A red label means the value shown has been edited but not yet sent.
         label_SpiRegister_TEST_Master.ForeColor = Color.Red;
         label_SpiRegister_TEST_Master.Text = string.Format("0x{0:x4}", aSpiRegisters_Master[0]);
      }

      /// <summary>
      /// Sends the master TEST word to the controller and turns the label blue to show it matches
      /// what was sent. The first argument, 0, selects the master side here.
      /// </summary>
      private void button_SpiRegister_TEST_Master_Save_Click(object sender, EventArgs e)
      {
         label_SpiRegister_TEST_Master.ForeColor = Color.Blue;

         TouchController.UpdateASICRegisters(0, aSpiRegisters_Master[0]);
      }

      /// <summary>
      /// Every slave TEST checkbox handler rebuilds the slave word, mirroring the master handlers.
      /// </summary>
      private void checkBox_SPI_INCI_1_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_TEST_Slave();
      }

      private void checkBox_SPI_INCI_0_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_TEST_Slave();
      }

      private void checkBox_SPI_DIV1_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_TEST_Slave();
      }

      private void checkBox_SPI_AMPA_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_TEST_Slave();
      }

      private void checkBox_SPI_OSCI_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_TEST_Slave();
      }

      private void checkBox_SPI_ROSC_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_TEST_Slave();
      }

      private void checkBox_SPI_RCTR_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_TEST_Slave();
      }

      /// <summary>
      /// Uses the same base value and bit layout as the master TEST rebuild, but reads the slave
      /// checkboxes and writes aSpiRegisters_Slave[0].
      /// </summary>
      private void vUpdate_SpiRegister_TEST_Slave()
      {
         aSpiRegisters_Slave[0] = 0xC001;

         if(checkBox_SPI_INCI_1_Slave.Checked)
         {
            aSpiRegisters_Slave[0] = (UInt16)(aSpiRegisters_Slave[0] | 0x0080);
         }

         if(checkBox_SPI_INCI_0_Slave.Checked)
         {
            aSpiRegisters_Slave[0] = (UInt16)(aSpiRegisters_Slave[0] | 0x0040);
         }

         if(checkBox_SPI_DIV1_Slave.Checked)
         {
            aSpiRegisters_Slave[0] = (UInt16)(aSpiRegisters_Slave[0] | 0x0020);
         }

         if(checkBox_SPI_AMPA_Slave.Checked)
         {
            aSpiRegisters_Slave[0] = (UInt16)(aSpiRegisters_Slave[0] | 0x0010);
         }

         if(checkBox_SPI_OSCI_Slave.Checked)
         {
            aSpiRegisters_Slave[0] = (UInt16)(aSpiRegisters_Slave[0] | 0x0008);
         }

         if(checkBox_SPI_ROSC_Slave.Checked)
         {
            aSpiRegisters_Slave[0] = (UInt16)(aSpiRegisters_Slave[0] | 0x0004);
         }

         if(checkBox_SPI_RCTR_Slave.Checked)
         {
            aSpiRegisters_Slave[0] = (UInt16)(aSpiRegisters_Slave[0] | 0x0002);
         }

         label_SpiRegister_TEST_Slave.ForeColor = Color.Red;
         label_SpiRegister_TEST_Slave.Text = string.Format("0x{0:x4}", aSpiRegisters_Slave[0]);
      }

      /// <summary>
      /// Sends the slave TEST word using side selector 1. Editing the slave checkboxes never
      /// touches the master array.
      /// </summary>
      private void button_SpiRegister_TEST_Slave_Save_Click(object sender, EventArgs e)
      {
         label_SpiRegister_TEST_Slave.ForeColor = Color.Blue;

         TouchController.UpdateASICRegisters(1, aSpiRegisters_Slave[0]);
      }

      /// <summary>
      /// Every master CONFIG 2 checkbox handler rebuilds the master CONFIG 2 word.
      /// </summary>
      private void checkBox_SPI_SIS_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      private void checkBox_SPI_SYNC_1_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      private void checkBox_SPI_SYNC_0_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      private void checkBox_SPI_ACRS_1_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      private void checkBox_SPI_ACRS_0_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      private void checkBox_SPI_AUTO_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      private void checkBox_SPI_DIV_2_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      private void checkBox_SPI_DIV_1_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      private void checkBox_SPI_DIV_0_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      private void checkBox_SPI_DADD_2_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      private void checkBox_SPI_DADD_1_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      private void checkBox_SPI_DADD_0_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG2_Master();
      }

      /// <summary>
      /// Rebuilds master CONFIG 2 from the base 0x8000 and twelve checkboxes, one bit each, from
      /// 0x0800 (SIS) down to 0x0001 (DADD_0).
      /// </summary>
      private void vUpdate_SpiRegister_CONFIG2_Master()
      {
         // Example: with SIS, DIV_0 and DADD_0 checked, the result is 0x8000 | 0x0800 | 0x0008 |
         // 0x0001 = 0x8809. Bits above 0x0800 other than the base are never set from the UI.
         aSpiRegisters_Master[1] = 0x8000;

         if (checkBox_SPI_SIS_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0800);
         }

         if (checkBox_SPI_SYNC_1_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0400);
         }

         if (checkBox_SPI_SYNC_0_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0200);
         }

         if (checkBox_SPI_ACRS_1_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0100);
         }

         if (checkBox_SPI_ACRS_0_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0080);
         }

         if (checkBox_SPI_AUTO_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0040);
         }

         if (checkBox_SPI_DIV_2_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0020);
         }

         if (checkBox_SPI_DIV_1_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0010);
         }

         if (checkBox_SPI_DIV_0_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0008);
         }

         if (checkBox_SPI_DADD_2_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0004);
         }

         if (checkBox_SPI_DADD_1_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0002);
         }

         if (checkBox_SPI_DADD_0_Master.Checked)
         {
            aSpiRegisters_Master[1] = (UInt16)(aSpiRegisters_Master[1] | 0x0001);
         }

         label_SpiRegister_Config_2_Master.ForeColor = Color.Red;
         label_SpiRegister_Config_2_Master.Text = string.Format("0x{0:x4}", aSpiRegisters_Master[1]);
      }

      /// <summary>
      /// Sends master CONFIG 2 with side selector 0 and marks the label as sent.
      /// </summary>
      private void button_SpiRegister_Config_2_Master_Save_Click(object sender, EventArgs e)
      {
         label_SpiRegister_Config_2_Master.ForeColor = Color.Blue;

         TouchController.UpdateASICRegisters(0, aSpiRegisters_Master[1]);
      }

      /// <summary>
      /// Every slave CONFIG 2 checkbox handler rebuilds the slave CONFIG 2 word.
      /// </summary>
      private void checkBox_SPI_SIS_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      private void checkBox_SPI_SYNC_1_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      private void checkBox_SPI_SYNC_0_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      private void checkBox_SPI_ACRS_1_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      private void checkBox_SPI_ACRS_0_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      private void checkBox_SPI_AUTO_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      private void checkBox_SPI_DIV_2_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      private void checkBox_SPI_DIV_1_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      private void checkBox_SPI_DIV_0_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      private void checkBox_SPI_DADD_2_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      private void checkBox_SPI_DADD_1_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      private void checkBox_SPI_DADD_0_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG2_Slave();
      }

      /// <summary>
      /// Uses the same base value and twelve-bit layout as the master CONFIG 2 rebuild, but reads
      /// the slave checkboxes and writes aSpiRegisters_Slave[1].
      /// </summary>
      private void vUpdate_SpiRegister_CONFIG2_Slave()
      {
         aSpiRegisters_Slave[1] = 0x8000;

         if(checkBox_SPI_SIS_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0800);
         }

         if(checkBox_SPI_SYNC_1_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0400);
         }

         if(checkBox_SPI_SYNC_0_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0200);
         }

         if(checkBox_SPI_ACRS_1_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0100);
         }

         if(checkBox_SPI_ACRS_0_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0080);
         }

         if(checkBox_SPI_AUTO_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0040);
         }

         if(checkBox_SPI_DIV_2_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0020);
         }

         if(checkBox_SPI_DIV_1_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0010);
         }

         if(checkBox_SPI_DIV_0_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0008);
         }

         if(checkBox_SPI_DADD_2_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0004);
         }

         if(checkBox_SPI_DADD_1_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0002);
         }

         if(checkBox_SPI_DADD_0_Slave.Checked)
         {
            aSpiRegisters_Slave[1] = (UInt16)(aSpiRegisters_Slave[1] | 0x0001);
         }

         label_SpiRegister_Config_2_Slave.ForeColor = Color.Red;
         label_SpiRegister_Config_2_Slave.Text = string.Format("0x{0:x4}", aSpiRegisters_Slave[1]);
      }

      /// <summary>
      /// Sends slave CONFIG 2 with side selector 1 and marks the label as sent.
      /// </summary>
      private void button_SpiRegister_Config_2_Slave_Save_Click(object sender, EventArgs e)
      {
         label_SpiRegister_Config_2_Slave.ForeColor = Color.Blue;

         TouchController.UpdateASICRegisters(1, aSpiRegisters_Slave[1]);
      }

      /// <summary>
      /// Every master CONFIG 1 checkbox handler rebuilds the master CONFIG 1 word.
      /// </summary>
      private void checkBox_SPI_DIVZ_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG1_Master();
      }

      private void checkBox_SPI_PST_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG1_Master();
      }

      private void checkBox_SPI_BST_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG1_Master();
      }

      private void checkBox_SPI_OST_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG1_Master();
      }

      private void checkBox_SPI_AST_Master_CheckedChanged(object sender, EventArgs e)
      {
           vUpdate_SpiRegister_CONFIG1_Master();
      }

      /// <summary>
      /// Rebuilds master CONFIG 1 from the base 0x4000 and five checkboxes covering bits 0x0010
      /// (DIVZ) down to 0x0001 (AST).
      /// </summary>
      private void vUpdate_SpiRegister_CONFIG1_Master()
      {
         // Example: with DIVZ and AST checked, the result is 0x4000 | 0x0010 | 0x0001 = 0x4011.
         // With no boxes checked, it is the bare 0x4000.
         aSpiRegisters_Master[2] = 0x4000;

         if (checkBox_SPI_DIVZ_Master.Checked)
         {
            aSpiRegisters_Master[2] = (UInt16)(aSpiRegisters_Master[2] | 0x0010);
         }

         if (checkBox_SPI_PST_Master.Checked)
         {
            aSpiRegisters_Master[2] = (UInt16)(aSpiRegisters_Master[2] | 0x0008);
         }

         if (checkBox_SPI_BST_Master.Checked)
         {
            aSpiRegisters_Master[2] = (UInt16)(aSpiRegisters_Master[2] | 0x0004);
         }

         if (checkBox_SPI_OST_Master.Checked)
         {
            aSpiRegisters_Master[2] = (UInt16)(aSpiRegisters_Master[2] | 0x0002);
         }

         if (checkBox_SPI_AST_Master.Checked)
         {
            aSpiRegisters_Master[2] = (UInt16)(aSpiRegisters_Master[2] | 0x0001);
         }

         label_SpiRegister_Config_1_Master.ForeColor = Color.Red;
         label_SpiRegister_Config_1_Master.Text = string.Format("0x{0:x4}", aSpiRegisters_Master[2]);
      }

      /// <summary>
      /// Sends master CONFIG 1 with side selector 0. All three master registers use the same side
      /// selector, and only the value differs.
      /// </summary>
      private void button_SpiRegister_Config_1_Master_Save_Click(object sender, EventArgs e)
      {
         label_SpiRegister_Config_1_Master.ForeColor = Color.Blue;

         TouchController.UpdateASICRegisters(0, aSpiRegisters_Master[2]);
      }

      /// <summary>
      /// Every slave CONFIG 1 checkbox handler rebuilds the slave CONFIG 1 word.
      /// </summary>
      private void checkBox_SPI_DIVZ_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG1_Slave();
      }

      private void checkBox_SPI_PST_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG1_Slave();
      }

      private void checkBox_SPI_BST_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG1_Slave();
      }

      private void checkBox_SPI_OST_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG1_Slave();
      }

      private void checkBox_SPI_AST_Slave_CheckedChanged(object sender, EventArgs e)
      {
         vUpdate_SpiRegister_CONFIG1_Slave();
      }

      /// <summary>
      /// Uses the same base value and bit layout as the master CONFIG 1 rebuild, but reads the
      /// slave checkboxes and writes aSpiRegisters_Slave[2].
      /// </summary>
      private void vUpdate_SpiRegister_CONFIG1_Slave()
      {
         aSpiRegisters_Slave[2] = 0x4000;

         if(checkBox_SPI_DIVZ_Slave.Checked)
         {
            aSpiRegisters_Slave[2] = (UInt16)(aSpiRegisters_Slave[2] | 0x0010);
         }

         if(checkBox_SPI_PST_Slave.Checked)
         {
            aSpiRegisters_Slave[2] = (UInt16)(aSpiRegisters_Slave[2] | 0x0008);
         }

         if(checkBox_SPI_BST_Slave.Checked)
         {
            aSpiRegisters_Slave[2] = (UInt16)(aSpiRegisters_Slave[2] | 0x0004);
         }

         if(checkBox_SPI_OST_Slave.Checked)
         {
            aSpiRegisters_Slave[2] = (UInt16)(aSpiRegisters_Slave[2] | 0x0002);
         }

         if(checkBox_SPI_AST_Slave.Checked)
         {
            aSpiRegisters_Slave[2] = (UInt16)(aSpiRegisters_Slave[2] | 0x0001);
         }

         label_SpiRegister_Config_1_Slave.ForeColor = Color.Red;
         label_SpiRegister_Config_1_Slave.Text = string.Format("0x{0:x4}", aSpiRegisters_Slave[2]);
      }

      /// <summary>
      /// Sends slave CONFIG 1 with side selector 1 and marks the label as sent.
      /// </summary>
      private void button_SpiRegister_Config_1_Slave_Save_Click(object sender, EventArgs e)
      {
         label_SpiRegister_Config_1_Slave.ForeColor = Color.Blue;

         TouchController.UpdateASICRegisters(1, aSpiRegisters_Slave[2]);
      }

      /// <summary>
      /// All eight noise-filter checkbox handlers pass their sender on, so vUpdateNoiseFilterMask
      /// can tell which bit to change.
      /// </summary>
      private void checkBox_NoiseFilterMask_7_CheckedChanged(object sender, EventArgs e)
      {
         vUpdateNoiseFilterMask(sender);
      }

      private void checkBox_NoiseFilterMask_6_CheckedChanged(object sender, EventArgs e)
      {
         vUpdateNoiseFilterMask(sender);
      }

      private void checkBox_NoiseFilterMask_5_CheckedChanged(object sender, EventArgs e)
      {
         vUpdateNoiseFilterMask(sender);
      }

      private void checkBox_NoiseFilterMask_4_CheckedChanged(object sender, EventArgs e)
      {
         vUpdateNoiseFilterMask(sender);
      }

      private void checkBox_NoiseFilterMask_3_CheckedChanged(object sender, EventArgs e)
      {
         vUpdateNoiseFilterMask(sender);
      }

      private void checkBox_NoiseFilterMask_2_CheckedChanged(object sender, EventArgs e)
      {
         vUpdateNoiseFilterMask(sender);
      }

      private void checkBox_NoiseFilterMask_1_CheckedChanged(object sender, EventArgs e)
      {
         vUpdateNoiseFilterMask(sender);
      }

      private void checkBox_NoiseFilterMask_0_CheckedChanged(object sender, EventArgs e)
      {
         vUpdateNoiseFilterMask(sender);
      }

      /// <summary>
      /// The bottom panel is hidden only while the tabPage_Talvato tab is selected. It is shown on
      /// every other tab.
      /// </summary>
      private void tabControlConfigure_SelectedIndexChanged(object sender, EventArgs e)
      {
	if (tabControlConfigure.SelectedTab == tabPage_Talvato)
            {
               panel_BottomPanel.Visible = false;
            }
            else
            {
               panel_BottomPanel.Visible = true;
            }
      }
      /// <summary>
      /// Deletes the current XY log file. File.Delete does nothing if the file does not exist, but
      /// it throws if the path or its directory is invalid.
      /// </summary>
      private void button_XYLogging_StartNewFile_Click(object sender, EventArgs e)
      {
         System.IO.File.Delete(xyLoggingFilename);
      }

      /// <summary>
      /// Asks the controller to run an equalization straight away.
      /// </summary>
      private void button1_Click(object sender, EventArgs e)
      {
         TouchController.ForceEqualization();
      }

      /// <summary>
      /// Follows the standard Windows Forms dispose pattern. Designer-created components are
      /// released only on an explicit dispose, and the base class always gets the call.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
      }
   }
}
