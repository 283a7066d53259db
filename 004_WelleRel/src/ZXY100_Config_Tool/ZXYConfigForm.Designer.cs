using System;
using System.Windows.Forms;

namespace ZXY100_Config_Tool
{
    partial class ZXYConfigForm
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The tabs hold only the controls the handlers in ZXYConfigForm.cs serve.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControlConfigure = new TabControl();
            this.tabPage_Connection = new TabPage("Connection");
            this.tabPage_Settings = new TabPage("Settings");
            this.tabPage_AsicRegisters = new TabPage("ASIC Registers");
            this.tabPage_Talvato = new TabPage("Talvato");
            this.panel_BottomPanel = new FlowLayoutPanel();

            // Connection
            this.radioButton_USB = new RadioButton() { Text = "USB", Checked = true, AutoSize = true };
            this.radioButton_Serial = new RadioButton() { Text = "Serial", AutoSize = true };
            this.comboBoxCOMPorts = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
            this.button_Connect = new Button() { Text = "Connect", AutoSize = true };
            this.button_Connect.Click += new EventHandler(this.button_Connect_Click);
            AddRow(this.tabPage_Connection, this.radioButton_USB, this.radioButton_Serial, this.comboBoxCOMPorts, this.button_Connect);

            // Settings
            this.trackBarNoScanTimer = new TrackBar() { Minimum = 0, Maximum = 99, Width = 300 };
            this.trackBarNoScanTimer.ValueChanged += new EventHandler(this.trackBar1_ValueChanged);
            this.label_BaseNoScanTimer = new Label() { AutoSize = true };
            this.button_NoScanTimer_NudgeDown = new Button() { Text = "-", Width = 30 };
            this.button_NoScanTimer_NudgeDown.Click += new EventHandler(this.button_NoScanTimer_NudgeDown_Click);
            this.button_NoScanTimer_NudgeUp = new Button() { Text = "+", Width = 30 };
            this.button_NoScanTimer_NudgeUp.Click += new EventHandler(this.button_NoScanTimer_NudgeUp_Click);
            this.trackBarNoScanMultiplier = new TrackBar() { Minimum = 1, Maximum = 16, Width = 300 };
            this.trackBarNoScanMultiplier.ValueChanged += new EventHandler(this.trackBar2_ValueChanged);
            this.label_NoScanTimerMultiplier = new Label() { AutoSize = true };
            this.numericUpDown_ResampleAveraging = new NumericUpDown() { Minimum = 0, Maximum = 255 };
            this.numericUpDown_ResampleAveraging.ValueChanged += new EventHandler(this.numericUpDown_ResampleAveraging_ValueChanged);
            this.label_NoiseFilterMask = new Label() { AutoSize = true };
            this.checkBox_NoiseFilterMask_7 = new CheckBox() { Text = "7", AutoSize = true, Enabled = false };
            this.checkBox_NoiseFilterMask_7.CheckedChanged += new EventHandler(this.checkBox_NoiseFilterMask_7_CheckedChanged);
            this.checkBox_NoiseFilterMask_6 = new CheckBox() { Text = "6", AutoSize = true, Enabled = false };
            this.checkBox_NoiseFilterMask_6.CheckedChanged += new EventHandler(this.checkBox_NoiseFilterMask_6_CheckedChanged);
            this.checkBox_NoiseFilterMask_5 = new CheckBox() { Text = "5", AutoSize = true, Enabled = false };
            this.checkBox_NoiseFilterMask_5.CheckedChanged += new EventHandler(this.checkBox_NoiseFilterMask_5_CheckedChanged);
            this.checkBox_NoiseFilterMask_4 = new CheckBox() { Text = "4", AutoSize = true, Enabled = false };
            this.checkBox_NoiseFilterMask_4.CheckedChanged += new EventHandler(this.checkBox_NoiseFilterMask_4_CheckedChanged);
            this.checkBox_NoiseFilterMask_3 = new CheckBox() { Text = "3", AutoSize = true, Enabled = false };
            this.checkBox_NoiseFilterMask_3.CheckedChanged += new EventHandler(this.checkBox_NoiseFilterMask_3_CheckedChanged);
            this.checkBox_NoiseFilterMask_2 = new CheckBox() { Text = "2", AutoSize = true, Enabled = false };
            this.checkBox_NoiseFilterMask_2.CheckedChanged += new EventHandler(this.checkBox_NoiseFilterMask_2_CheckedChanged);
            this.checkBox_NoiseFilterMask_1 = new CheckBox() { Text = "1", AutoSize = true, Enabled = false };
            this.checkBox_NoiseFilterMask_1.CheckedChanged += new EventHandler(this.checkBox_NoiseFilterMask_1_CheckedChanged);
            this.checkBox_NoiseFilterMask_0 = new CheckBox() { Text = "0", AutoSize = true, Enabled = false };
            this.checkBox_NoiseFilterMask_0.CheckedChanged += new EventHandler(this.checkBox_NoiseFilterMask_0_CheckedChanged);
            this.button_XYLogging_StartNewFile = new Button() { Text = "XY logging: start new file", AutoSize = true };
            this.button_XYLogging_StartNewFile.Click += new EventHandler(this.button_XYLogging_StartNewFile_Click);
            AddRow(this.tabPage_Settings, this.label_BaseNoScanTimer, this.trackBarNoScanTimer, this.button_NoScanTimer_NudgeDown, this.button_NoScanTimer_NudgeUp);
            AddRow(this.tabPage_Settings, this.label_NoScanTimerMultiplier, this.trackBarNoScanMultiplier);
            AddRow(this.tabPage_Settings, this.label_NoiseFilterMask, this.checkBox_NoiseFilterMask_7, this.checkBox_NoiseFilterMask_6, this.checkBox_NoiseFilterMask_5, this.checkBox_NoiseFilterMask_4, this.checkBox_NoiseFilterMask_3, this.checkBox_NoiseFilterMask_2, this.checkBox_NoiseFilterMask_1, this.checkBox_NoiseFilterMask_0);
            AddRow(this.tabPage_Settings, new Label() { Text = "Resample averaging", AutoSize = true }, this.numericUpDown_ResampleAveraging, this.button_XYLogging_StartNewFile);

            // ASIC registers: TEST, CONFIG 2 and CONFIG 1 words for the Master and Slave chips; the boxes start as the default words (spiRegisterInit) have them
            this.checkBox_SPI_INCI_1_Master = new CheckBox() { Text = "INCI_1", AutoSize = true };
            this.checkBox_SPI_INCI_1_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_INCI_1_CheckedChanged);
            this.checkBox_SPI_INCI_0_Master = new CheckBox() { Text = "INCI_0", AutoSize = true };
            this.checkBox_SPI_INCI_0_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_INCI_0_Master_CheckedChanged);
            this.checkBox_SPI_DIV1_Master = new CheckBox() { Text = "DIV1", AutoSize = true };
            this.checkBox_SPI_DIV1_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_DIV1_Master_CheckedChanged);
            this.checkBox_SPI_AMPA_Master = new CheckBox() { Text = "AMPA", AutoSize = true, Checked = true };
            this.checkBox_SPI_AMPA_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_AMPA_Master_CheckedChanged);
            this.checkBox_SPI_OSCI_Master = new CheckBox() { Text = "OSCI", AutoSize = true };
            this.checkBox_SPI_OSCI_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_OSCI_Master_CheckedChanged);
            this.checkBox_SPI_ROSC_Master = new CheckBox() { Text = "ROSC", AutoSize = true, Checked = true };
            this.checkBox_SPI_ROSC_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_ROSC_Master_CheckedChanged);
            this.checkBox_SPI_RCTR_Master = new CheckBox() { Text = "RCTR", AutoSize = true, Checked = true };
            this.checkBox_SPI_RCTR_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_RCTR_Master_CheckedChanged);
            this.label_SpiRegister_TEST_Master = new Label() { AutoSize = true };
            this.button_SpiRegister_TEST_Master_Save = new Button() { Text = "Save", AutoSize = true };
            this.button_SpiRegister_TEST_Master_Save.Click += new EventHandler(this.button_SpiRegister_TEST_Master_Save_Click);
            AddRow(this.tabPage_AsicRegisters, new Label() { Text = "Master TEST", AutoSize = true }, this.label_SpiRegister_TEST_Master, this.checkBox_SPI_INCI_1_Master, this.checkBox_SPI_INCI_0_Master, this.checkBox_SPI_DIV1_Master, this.checkBox_SPI_AMPA_Master, this.checkBox_SPI_OSCI_Master, this.checkBox_SPI_ROSC_Master, this.checkBox_SPI_RCTR_Master, this.button_SpiRegister_TEST_Master_Save);
            this.checkBox_SPI_SIS_Master = new CheckBox() { Text = "SIS", AutoSize = true };
            this.checkBox_SPI_SIS_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_SIS_Master_CheckedChanged);
            this.checkBox_SPI_SYNC_1_Master = new CheckBox() { Text = "SYNC_1", AutoSize = true };
            this.checkBox_SPI_SYNC_1_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_SYNC_1_Master_CheckedChanged);
            this.checkBox_SPI_SYNC_0_Master = new CheckBox() { Text = "SYNC_0", AutoSize = true };
            this.checkBox_SPI_SYNC_0_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_SYNC_0_Master_CheckedChanged);
            this.checkBox_SPI_ACRS_1_Master = new CheckBox() { Text = "ACRS_1", AutoSize = true };
            this.checkBox_SPI_ACRS_1_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_ACRS_1_Master_CheckedChanged);
            this.checkBox_SPI_ACRS_0_Master = new CheckBox() { Text = "ACRS_0", AutoSize = true };
            this.checkBox_SPI_ACRS_0_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_ACRS_0_Master_CheckedChanged);
            this.checkBox_SPI_AUTO_Master = new CheckBox() { Text = "AUTO", AutoSize = true };
            this.checkBox_SPI_AUTO_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_AUTO_Master_CheckedChanged);
            this.checkBox_SPI_DIV_2_Master = new CheckBox() { Text = "DIV_2", AutoSize = true };
            this.checkBox_SPI_DIV_2_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_DIV_2_Master_CheckedChanged);
            this.checkBox_SPI_DIV_1_Master = new CheckBox() { Text = "DIV_1", AutoSize = true };
            this.checkBox_SPI_DIV_1_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_DIV_1_Master_CheckedChanged);
            this.checkBox_SPI_DIV_0_Master = new CheckBox() { Text = "DIV_0", AutoSize = true, Checked = true };
            this.checkBox_SPI_DIV_0_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_DIV_0_Master_CheckedChanged);
            this.checkBox_SPI_DADD_2_Master = new CheckBox() { Text = "DADD_2", AutoSize = true };
            this.checkBox_SPI_DADD_2_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_DADD_2_Master_CheckedChanged);
            this.checkBox_SPI_DADD_1_Master = new CheckBox() { Text = "DADD_1", AutoSize = true };
            this.checkBox_SPI_DADD_1_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_DADD_1_Master_CheckedChanged);
            this.checkBox_SPI_DADD_0_Master = new CheckBox() { Text = "DADD_0", AutoSize = true };
            this.checkBox_SPI_DADD_0_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_DADD_0_Master_CheckedChanged);
            this.label_SpiRegister_Config_2_Master = new Label() { AutoSize = true };
            this.button_SpiRegister_Config_2_Master_Save = new Button() { Text = "Save", AutoSize = true };
            this.button_SpiRegister_Config_2_Master_Save.Click += new EventHandler(this.button_SpiRegister_Config_2_Master_Save_Click);
            AddRow(this.tabPage_AsicRegisters, new Label() { Text = "Master CONFIG 2", AutoSize = true }, this.label_SpiRegister_Config_2_Master, this.checkBox_SPI_SIS_Master, this.checkBox_SPI_SYNC_1_Master, this.checkBox_SPI_SYNC_0_Master, this.checkBox_SPI_ACRS_1_Master, this.checkBox_SPI_ACRS_0_Master, this.checkBox_SPI_AUTO_Master, this.checkBox_SPI_DIV_2_Master, this.checkBox_SPI_DIV_1_Master, this.checkBox_SPI_DIV_0_Master, this.checkBox_SPI_DADD_2_Master, this.checkBox_SPI_DADD_1_Master, this.checkBox_SPI_DADD_0_Master, this.button_SpiRegister_Config_2_Master_Save);
            this.checkBox_SPI_DIVZ_Master = new CheckBox() { Text = "DIVZ", AutoSize = true };
            this.checkBox_SPI_DIVZ_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_DIVZ_Master_CheckedChanged);
            this.checkBox_SPI_PST_Master = new CheckBox() { Text = "PST", AutoSize = true };
            this.checkBox_SPI_PST_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_PST_Master_CheckedChanged);
            this.checkBox_SPI_BST_Master = new CheckBox() { Text = "BST", AutoSize = true };
            this.checkBox_SPI_BST_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_BST_Master_CheckedChanged);
            this.checkBox_SPI_OST_Master = new CheckBox() { Text = "OST", AutoSize = true };
            this.checkBox_SPI_OST_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_OST_Master_CheckedChanged);
            this.checkBox_SPI_AST_Master = new CheckBox() { Text = "AST", AutoSize = true };
            this.checkBox_SPI_AST_Master.CheckedChanged += new EventHandler(this.checkBox_SPI_AST_Master_CheckedChanged);
            this.label_SpiRegister_Config_1_Master = new Label() { AutoSize = true };
            this.button_SpiRegister_Config_1_Master_Save = new Button() { Text = "Save", AutoSize = true };
            this.button_SpiRegister_Config_1_Master_Save.Click += new EventHandler(this.button_SpiRegister_Config_1_Master_Save_Click);
            AddRow(this.tabPage_AsicRegisters, new Label() { Text = "Master CONFIG 1", AutoSize = true }, this.label_SpiRegister_Config_1_Master, this.checkBox_SPI_DIVZ_Master, this.checkBox_SPI_PST_Master, this.checkBox_SPI_BST_Master, this.checkBox_SPI_OST_Master, this.checkBox_SPI_AST_Master, this.button_SpiRegister_Config_1_Master_Save);
            this.checkBox_SPI_INCI_1_Slave = new CheckBox() { Text = "INCI_1", AutoSize = true };
            this.checkBox_SPI_INCI_1_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_INCI_1_Slave_CheckedChanged);
            this.checkBox_SPI_INCI_0_Slave = new CheckBox() { Text = "INCI_0", AutoSize = true };
            this.checkBox_SPI_INCI_0_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_INCI_0_Slave_CheckedChanged);
            this.checkBox_SPI_DIV1_Slave = new CheckBox() { Text = "DIV1", AutoSize = true };
            this.checkBox_SPI_DIV1_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_DIV1_Slave_CheckedChanged);
            this.checkBox_SPI_AMPA_Slave = new CheckBox() { Text = "AMPA", AutoSize = true, Checked = true };
            this.checkBox_SPI_AMPA_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_AMPA_Slave_CheckedChanged);
            this.checkBox_SPI_OSCI_Slave = new CheckBox() { Text = "OSCI", AutoSize = true };
            this.checkBox_SPI_OSCI_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_OSCI_Slave_CheckedChanged);
            this.checkBox_SPI_ROSC_Slave = new CheckBox() { Text = "ROSC", AutoSize = true, Checked = true };
            this.checkBox_SPI_ROSC_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_ROSC_Slave_CheckedChanged);
            this.checkBox_SPI_RCTR_Slave = new CheckBox() { Text = "RCTR", AutoSize = true, Checked = true };
            this.checkBox_SPI_RCTR_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_RCTR_Slave_CheckedChanged);
            this.label_SpiRegister_TEST_Slave = new Label() { AutoSize = true };
            this.button_SpiRegister_TEST_Slave_Save = new Button() { Text = "Save", AutoSize = true };
            this.button_SpiRegister_TEST_Slave_Save.Click += new EventHandler(this.button_SpiRegister_TEST_Slave_Save_Click);
            AddRow(this.tabPage_AsicRegisters, new Label() { Text = "Slave TEST", AutoSize = true }, this.label_SpiRegister_TEST_Slave, this.checkBox_SPI_INCI_1_Slave, this.checkBox_SPI_INCI_0_Slave, this.checkBox_SPI_DIV1_Slave, this.checkBox_SPI_AMPA_Slave, this.checkBox_SPI_OSCI_Slave, this.checkBox_SPI_ROSC_Slave, this.checkBox_SPI_RCTR_Slave, this.button_SpiRegister_TEST_Slave_Save);
            this.checkBox_SPI_SIS_Slave = new CheckBox() { Text = "SIS", AutoSize = true };
            this.checkBox_SPI_SIS_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_SIS_Slave_CheckedChanged);
            this.checkBox_SPI_SYNC_1_Slave = new CheckBox() { Text = "SYNC_1", AutoSize = true };
            this.checkBox_SPI_SYNC_1_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_SYNC_1_Slave_CheckedChanged);
            this.checkBox_SPI_SYNC_0_Slave = new CheckBox() { Text = "SYNC_0", AutoSize = true };
            this.checkBox_SPI_SYNC_0_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_SYNC_0_Slave_CheckedChanged);
            this.checkBox_SPI_ACRS_1_Slave = new CheckBox() { Text = "ACRS_1", AutoSize = true };
            this.checkBox_SPI_ACRS_1_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_ACRS_1_Slave_CheckedChanged);
            this.checkBox_SPI_ACRS_0_Slave = new CheckBox() { Text = "ACRS_0", AutoSize = true };
            this.checkBox_SPI_ACRS_0_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_ACRS_0_Slave_CheckedChanged);
            this.checkBox_SPI_AUTO_Slave = new CheckBox() { Text = "AUTO", AutoSize = true };
            this.checkBox_SPI_AUTO_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_AUTO_Slave_CheckedChanged);
            this.checkBox_SPI_DIV_2_Slave = new CheckBox() { Text = "DIV_2", AutoSize = true };
            this.checkBox_SPI_DIV_2_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_DIV_2_Slave_CheckedChanged);
            this.checkBox_SPI_DIV_1_Slave = new CheckBox() { Text = "DIV_1", AutoSize = true };
            this.checkBox_SPI_DIV_1_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_DIV_1_Slave_CheckedChanged);
            this.checkBox_SPI_DIV_0_Slave = new CheckBox() { Text = "DIV_0", AutoSize = true };
            this.checkBox_SPI_DIV_0_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_DIV_0_Slave_CheckedChanged);
            this.checkBox_SPI_DADD_2_Slave = new CheckBox() { Text = "DADD_2", AutoSize = true };
            this.checkBox_SPI_DADD_2_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_DADD_2_Slave_CheckedChanged);
            this.checkBox_SPI_DADD_1_Slave = new CheckBox() { Text = "DADD_1", AutoSize = true };
            this.checkBox_SPI_DADD_1_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_DADD_1_Slave_CheckedChanged);
            this.checkBox_SPI_DADD_0_Slave = new CheckBox() { Text = "DADD_0", AutoSize = true, Checked = true };
            this.checkBox_SPI_DADD_0_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_DADD_0_Slave_CheckedChanged);
            this.label_SpiRegister_Config_2_Slave = new Label() { AutoSize = true };
            this.button_SpiRegister_Config_2_Slave_Save = new Button() { Text = "Save", AutoSize = true };
            this.button_SpiRegister_Config_2_Slave_Save.Click += new EventHandler(this.button_SpiRegister_Config_2_Slave_Save_Click);
            AddRow(this.tabPage_AsicRegisters, new Label() { Text = "Slave CONFIG 2", AutoSize = true }, this.label_SpiRegister_Config_2_Slave, this.checkBox_SPI_SIS_Slave, this.checkBox_SPI_SYNC_1_Slave, this.checkBox_SPI_SYNC_0_Slave, this.checkBox_SPI_ACRS_1_Slave, this.checkBox_SPI_ACRS_0_Slave, this.checkBox_SPI_AUTO_Slave, this.checkBox_SPI_DIV_2_Slave, this.checkBox_SPI_DIV_1_Slave, this.checkBox_SPI_DIV_0_Slave, this.checkBox_SPI_DADD_2_Slave, this.checkBox_SPI_DADD_1_Slave, this.checkBox_SPI_DADD_0_Slave, this.button_SpiRegister_Config_2_Slave_Save);
            this.checkBox_SPI_DIVZ_Slave = new CheckBox() { Text = "DIVZ", AutoSize = true };
            this.checkBox_SPI_DIVZ_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_DIVZ_Slave_CheckedChanged);
            this.checkBox_SPI_PST_Slave = new CheckBox() { Text = "PST", AutoSize = true, Checked = true };
            this.checkBox_SPI_PST_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_PST_Slave_CheckedChanged);
            this.checkBox_SPI_BST_Slave = new CheckBox() { Text = "BST", AutoSize = true };
            this.checkBox_SPI_BST_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_BST_Slave_CheckedChanged);
            this.checkBox_SPI_OST_Slave = new CheckBox() { Text = "OST", AutoSize = true, Checked = true };
            this.checkBox_SPI_OST_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_OST_Slave_CheckedChanged);
            this.checkBox_SPI_AST_Slave = new CheckBox() { Text = "AST", AutoSize = true };
            this.checkBox_SPI_AST_Slave.CheckedChanged += new EventHandler(this.checkBox_SPI_AST_Slave_CheckedChanged);
            this.label_SpiRegister_Config_1_Slave = new Label() { AutoSize = true };
            this.button_SpiRegister_Config_1_Slave_Save = new Button() { Text = "Save", AutoSize = true };
            this.button_SpiRegister_Config_1_Slave_Save.Click += new EventHandler(this.button_SpiRegister_Config_1_Slave_Save_Click);
            AddRow(this.tabPage_AsicRegisters, new Label() { Text = "Slave CONFIG 1", AutoSize = true }, this.label_SpiRegister_Config_1_Slave, this.checkBox_SPI_DIVZ_Slave, this.checkBox_SPI_PST_Slave, this.checkBox_SPI_BST_Slave, this.checkBox_SPI_OST_Slave, this.checkBox_SPI_AST_Slave, this.button_SpiRegister_Config_1_Slave_Save);

            // Talvato
            this.comboBox_PointClickOptions = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, Enabled = false };
            this.comboBox_PointClickOptions.Items.AddRange(new object[] { "Point and click 1", "Point and click 2", "Point and click 3" });
            this.comboBox_PointClickOptions.SelectedIndexChanged += new EventHandler(this.comboBox_PointClickOptions_SelectedIndexChanged);
            AddRow(this.tabPage_Talvato, new Label() { Text = "Point and click", AutoSize = true }, this.comboBox_PointClickOptions);

            // Bottom panel
            this.button_ShowLargeTestSensorPage = new Button() { Text = "Test sensor (full screen)", AutoSize = true };
            this.button_ShowLargeTestSensorPage.Click += new EventHandler(this.button_ShowLargeTestSensorPage_Click);
            this.button1 = new Button() { Text = "Force equalisation", AutoSize = true };
            this.button1.Click += new EventHandler(this.button1_Click);
            this.panel_BottomPanel.Controls.AddRange(new Control[] { this.button_ShowLargeTestSensorPage, this.button1 });
            this.panel_BottomPanel.Dock = DockStyle.Bottom;
            this.panel_BottomPanel.Height = 40;

            this.tabControlConfigure.TabPages.AddRange(new TabPage[] { this.tabPage_Connection, this.tabPage_Settings, this.tabPage_AsicRegisters, this.tabPage_Talvato });
            this.tabControlConfigure.Dock = DockStyle.Fill;
            this.tabControlConfigure.SelectedIndexChanged += new EventHandler(this.tabControlConfigure_SelectedIndexChanged);

            this.Controls.Add(this.tabControlConfigure);
            this.Controls.Add(this.panel_BottomPanel);
            this.ClientSize = new System.Drawing.Size(900, 520);
            this.Text = "ZXY100 Config Tool";
        }

        /// <summary>
        /// Adds one row of controls to the page's column.
        /// </summary>
        private static void AddRow(TabPage page, params Control[] controls)
        {
            if (page.Controls.Count == 0)
                page.Controls.Add(new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true });
            FlowLayoutPanel row = new FlowLayoutPanel() { AutoSize = true, WrapContents = false };
            row.Controls.AddRange(controls);
            page.Controls[0].Controls.Add(row);
        }

        private TabControl tabControlConfigure;
        private TabPage tabPage_Connection;
        private TabPage tabPage_Settings;
        private TabPage tabPage_AsicRegisters;
        private TabPage tabPage_Talvato;
        private FlowLayoutPanel panel_BottomPanel;
        private RadioButton radioButton_USB;
        private RadioButton radioButton_Serial;
        private ComboBox comboBoxCOMPorts;
        private Button button_Connect;
        private TrackBar trackBarNoScanTimer;
        private Label label_BaseNoScanTimer;
        private Button button_NoScanTimer_NudgeDown;
        private Button button_NoScanTimer_NudgeUp;
        private TrackBar trackBarNoScanMultiplier;
        private Label label_NoScanTimerMultiplier;
        private NumericUpDown numericUpDown_ResampleAveraging;
        private Label label_NoiseFilterMask;
        private CheckBox checkBox_NoiseFilterMask_7;
        private CheckBox checkBox_NoiseFilterMask_6;
        private CheckBox checkBox_NoiseFilterMask_5;
        private CheckBox checkBox_NoiseFilterMask_4;
        private CheckBox checkBox_NoiseFilterMask_3;
        private CheckBox checkBox_NoiseFilterMask_2;
        private CheckBox checkBox_NoiseFilterMask_1;
        private CheckBox checkBox_NoiseFilterMask_0;
        private Button button_XYLogging_StartNewFile;
        private CheckBox checkBox_SPI_INCI_1_Master;
        private CheckBox checkBox_SPI_INCI_0_Master;
        private CheckBox checkBox_SPI_DIV1_Master;
        private CheckBox checkBox_SPI_AMPA_Master;
        private CheckBox checkBox_SPI_OSCI_Master;
        private CheckBox checkBox_SPI_ROSC_Master;
        private CheckBox checkBox_SPI_RCTR_Master;
        private Label label_SpiRegister_TEST_Master;
        private Button button_SpiRegister_TEST_Master_Save;
        private CheckBox checkBox_SPI_SIS_Master;
        private CheckBox checkBox_SPI_SYNC_1_Master;
        private CheckBox checkBox_SPI_SYNC_0_Master;
        private CheckBox checkBox_SPI_ACRS_1_Master;
        private CheckBox checkBox_SPI_ACRS_0_Master;
        private CheckBox checkBox_SPI_AUTO_Master;
        private CheckBox checkBox_SPI_DIV_2_Master;
        private CheckBox checkBox_SPI_DIV_1_Master;
        private CheckBox checkBox_SPI_DIV_0_Master;
        private CheckBox checkBox_SPI_DADD_2_Master;
        private CheckBox checkBox_SPI_DADD_1_Master;
        private CheckBox checkBox_SPI_DADD_0_Master;
        private Label label_SpiRegister_Config_2_Master;
        private Button button_SpiRegister_Config_2_Master_Save;
        private CheckBox checkBox_SPI_DIVZ_Master;
        private CheckBox checkBox_SPI_PST_Master;
        private CheckBox checkBox_SPI_BST_Master;
        private CheckBox checkBox_SPI_OST_Master;
        private CheckBox checkBox_SPI_AST_Master;
        private Label label_SpiRegister_Config_1_Master;
        private Button button_SpiRegister_Config_1_Master_Save;
        private CheckBox checkBox_SPI_INCI_1_Slave;
        private CheckBox checkBox_SPI_INCI_0_Slave;
        private CheckBox checkBox_SPI_DIV1_Slave;
        private CheckBox checkBox_SPI_AMPA_Slave;
        private CheckBox checkBox_SPI_OSCI_Slave;
        private CheckBox checkBox_SPI_ROSC_Slave;
        private CheckBox checkBox_SPI_RCTR_Slave;
        private Label label_SpiRegister_TEST_Slave;
        private Button button_SpiRegister_TEST_Slave_Save;
        private CheckBox checkBox_SPI_SIS_Slave;
        private CheckBox checkBox_SPI_SYNC_1_Slave;
        private CheckBox checkBox_SPI_SYNC_0_Slave;
        private CheckBox checkBox_SPI_ACRS_1_Slave;
        private CheckBox checkBox_SPI_ACRS_0_Slave;
        private CheckBox checkBox_SPI_AUTO_Slave;
        private CheckBox checkBox_SPI_DIV_2_Slave;
        private CheckBox checkBox_SPI_DIV_1_Slave;
        private CheckBox checkBox_SPI_DIV_0_Slave;
        private CheckBox checkBox_SPI_DADD_2_Slave;
        private CheckBox checkBox_SPI_DADD_1_Slave;
        private CheckBox checkBox_SPI_DADD_0_Slave;
        private Label label_SpiRegister_Config_2_Slave;
        private Button button_SpiRegister_Config_2_Slave_Save;
        private CheckBox checkBox_SPI_DIVZ_Slave;
        private CheckBox checkBox_SPI_PST_Slave;
        private CheckBox checkBox_SPI_BST_Slave;
        private CheckBox checkBox_SPI_OST_Slave;
        private CheckBox checkBox_SPI_AST_Slave;
        private Label label_SpiRegister_Config_1_Slave;
        private Button button_SpiRegister_Config_1_Slave_Save;
        private ComboBox comboBox_PointClickOptions;
        private Button button_ShowLargeTestSensorPage;
        private Button button1;
    }
}
