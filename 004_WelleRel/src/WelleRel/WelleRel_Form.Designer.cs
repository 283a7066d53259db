namespace WelleRel
{
    public partial class WelleRel_Form : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelleRel_Form));
            this.showCommsResultTimer = new System.Windows.Forms.Timer(this.components);
            this.panel_BottomPanel = new System.Windows.Forms.Panel();
            this.label_LED_Failsafe = new System.Windows.Forms.Label();
            this.label_Ack = new System.Windows.Forms.Label();
            this.label_Status = new System.Windows.Forms.Label();
            this.label_LED_Noise = new System.Windows.Forms.Label();
            this.label_LED_Palm = new System.Windows.Forms.Label();
            this.label_LED_Touch = new System.Windows.Forms.Label();
            this.timer_updateLEDs = new System.Windows.Forms.Timer(this.components);
            this.label_SelectDevice = new System.Windows.Forms.Label();
            this.toolTip_WindowsSetup = new System.Windows.Forms.ToolTip(this.components);
            this.button_TestSensor = new System.Windows.Forms.Button();
            this.tabPage_FirmwareUpdate = new System.Windows.Forms.TabPage();
            this.panel_FirmwareUpdate = new System.Windows.Forms.Panel();
            this.label_FirmwareUpdate_Warning2 = new System.Windows.Forms.Label();
            this.label_FirmwareUpdate_Warning1 = new System.Windows.Forms.Label();
            this.label_FirmwareUpdate_Description2 = new System.Windows.Forms.Label();
            this.label_FirmwareUpdate_Description1 = new System.Windows.Forms.Label();
            this.button_FirmwareUpdate_Browse = new System.Windows.Forms.Button();
            this.label_FirmwareUpdate_Status = new System.Windows.Forms.Label();
            this.progressBar_FirmwareUpdate = new System.Windows.Forms.ProgressBar();
            this.tabPage_ManualSetup = new System.Windows.Forms.TabPage();
            this.tabControl_ManualSetup = new System.Windows.Forms.TabControl();
            this.tabPage_ControllerOptions = new System.Windows.Forms.TabPage();
            this.groupBox_ZYS_Files = new System.Windows.Forms.GroupBox();
            this.button_LoadConfiguration = new System.Windows.Forms.Button();
            this.button_SaveConfiguration = new System.Windows.Forms.Button();
            this.groupBox_ControllerOptions = new System.Windows.Forms.GroupBox();
            this.button_RestoreFactorySettings = new System.Windows.Forms.Button();
            this.button_ForceEqualise = new System.Windows.Forms.Button();
            this.groupBox_CustomCalibration = new System.Windows.Forms.GroupBox();
            this.label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message = new System.Windows.Forms.Label();
            this.button_CustomWindowsCalibration = new System.Windows.Forms.Button();
            this.button_CustomOnBoardCalibration = new System.Windows.Forms.Button();
            this.groupBox_TouchOptions = new System.Windows.Forms.GroupBox();
            this.checkBox_PointClickMode = new System.Windows.Forms.CheckBox();
            this.button_PointClickMode = new System.Windows.Forms.Button();
            this.checkBox_MouseMode = new System.Windows.Forms.CheckBox();
            this.button_MouseMode = new System.Windows.Forms.Button();
            this.label_NumberOfTouches = new System.Windows.Forms.Label();
            this.button_Increase_NumberOfTouches = new System.Windows.Forms.Button();
            this.trackBar_NumberOfTouches = new System.Windows.Forms.TrackBar();
            this.button_Decrease_NumberOfTouches = new System.Windows.Forms.Button();
            this.tabPage_Sensitivity = new System.Windows.Forms.TabPage();
            this.label_LowerTouchThreshold = new System.Windows.Forms.Label();
            this.button_Increase_LowerTouchThreshold = new System.Windows.Forms.Button();
            this.trackBar_LowerTouchThreshold = new System.Windows.Forms.TrackBar();
            this.button_Decrease_LowerTouchThreshold = new System.Windows.Forms.Button();
            this.label_GlassThickness = new System.Windows.Forms.Label();
            this.button_Increase_GlassThickness = new System.Windows.Forms.Button();
            this.trackBar_GlassThickness = new System.Windows.Forms.TrackBar();
            this.button_Decrease_GlassThickness = new System.Windows.Forms.Button();
            this.label_TouchThreshold_Instruction = new System.Windows.Forms.Label();
            this.button_SuggestedSettings_TouchThreshold = new System.Windows.Forms.Button();
            this.label_TouchThreshold = new System.Windows.Forms.Label();
            this.progressBar_SignalLevel_Threshold = new System.Windows.Forms.ProgressBar();
            this.button_Increase_TouchThreshold = new System.Windows.Forms.Button();
            this.trackBar_TouchThreshold = new System.Windows.Forms.TrackBar();
            this.label_SignalLevel_TouchThreshold = new System.Windows.Forms.Label();
            this.button_Decrease_TouchThreshold = new System.Windows.Forms.Button();
            this.tabPage_AxisOptions = new System.Windows.Forms.TabPage();
            this.panel_AxisOptions = new System.Windows.Forms.Panel();
            this.label_AxisOptions_InvertX = new System.Windows.Forms.Label();
            this.checkBox_SwapXY = new System.Windows.Forms.CheckBox();
            this.button_SwapXY = new System.Windows.Forms.Button();
            this.label_AxisOptions_SwapXY = new System.Windows.Forms.Label();
            this.label_AxisOptions_InvertY = new System.Windows.Forms.Label();
            this.checkBox_InvertXAxis = new System.Windows.Forms.CheckBox();
            this.checkBox_InvertYAxis = new System.Windows.Forms.CheckBox();
            this.button_InvertXAxis = new System.Windows.Forms.Button();
            this.button_InvertYAxis = new System.Windows.Forms.Button();
            this.tabPage_PalmRejection = new System.Windows.Forms.TabPage();
            this.button_SuggestedSettings_PalmRejectionThreshold = new System.Windows.Forms.Button();
            this.label_PalmRejectionThreshold_Instruction = new System.Windows.Forms.Label();
            this.label_PalmRejectionThreshold = new System.Windows.Forms.Label();
            this.progressBar_SignalLevel_PalmRejectionThreshold = new System.Windows.Forms.ProgressBar();
            this.button_Increase_PalmRejectionThreshold = new System.Windows.Forms.Button();
            this.button_Decrease_PalmRejectionThreshold = new System.Windows.Forms.Button();
            this.label_SignalLevel_PalmRejection = new System.Windows.Forms.Label();
            this.trackBar_PalmRejectionThreshold = new System.Windows.Forms.TrackBar();
            this.tabPage_PressureSensing = new System.Windows.Forms.TabPage();
            this.checkBox_PressureSensing_OS = new System.Windows.Forms.CheckBox();
            this.button_PressureSensing_OS = new System.Windows.Forms.Button();
            this.checkBox_PressureSensing_APP = new System.Windows.Forms.CheckBox();
            this.button_PressureSensing_APP = new System.Windows.Forms.Button();
            this.label_PressureScaling = new System.Windows.Forms.Label();
            this.button_PressureScaling_Increase = new System.Windows.Forms.Button();
            this.trackBar_PressureScaling = new System.Windows.Forms.TrackBar();
            this.button_PressureScaling_Decrease = new System.Windows.Forms.Button();
            this.label_PressureSmoothing = new System.Windows.Forms.Label();
            this.progressBar_PressureSignal = new System.Windows.Forms.ProgressBar();
            this.button_PressureSmoothing_Increase = new System.Windows.Forms.Button();
            this.trackBar_PressureSmoothing = new System.Windows.Forms.TrackBar();
            this.label_PressureSignal = new System.Windows.Forms.Label();
            this.button_PressureSmoothing_Decrease = new System.Windows.Forms.Button();
            this.tabPage_ActiveArea = new System.Windows.Forms.TabPage();
            this.label_P2_Y = new System.Windows.Forms.Label();
            this.label_P2_X = new System.Windows.Forms.Label();
            this.label_P1_Y = new System.Windows.Forms.Label();
            this.label_P1_X = new System.Windows.Forms.Label();
            this.numericUpDown_ActiveArea_BR_Y = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_ActiveArea_BR_X = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_ActiveArea_TL_Y = new System.Windows.Forms.NumericUpDown();
            this.label_ActiveArea_Instruction = new System.Windows.Forms.Label();
            this.listBox_ActiveArea = new System.Windows.Forms.ListBox();
            this.numericUpDown_ActiveArea_TL_X = new System.Windows.Forms.NumericUpDown();
            this.panel_ActiveArea_Bezel_Outer = new System.Windows.Forms.Panel();
            this.panel_ActiveArea_Bezel_Inner = new System.Windows.Forms.Panel();
            this.tabPage_TestSensor = new System.Windows.Forms.TabPage();
            this.label_TestSensor_Warning2 = new System.Windows.Forms.Label();
            this.label_TestSensor_Warning1 = new System.Windows.Forms.Label();
            this.tabPage_InstallWizard = new System.Windows.Forms.TabPage();
            this.panel_InstallWizard = new System.Windows.Forms.Panel();
            this.label_InstallWizard_Step3_RunAsAdmin_Message = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step4_Instruction = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step4_Text = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step3_Instruction = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step2_Instruction = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step1_Instruction = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step3_Text = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step2_Text = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step1_Text = new System.Windows.Forms.Label();
            this.button_InstallWizard_IntegrationTests = new System.Windows.Forms.Button();
            this.button_InstallWizard_BasicSetup = new System.Windows.Forms.Button();
            this.button_InstallWizard_Calibrate = new System.Windows.Forms.Button();
            this.button_InstallWizard_TouchTest = new System.Windows.Forms.Button();
            this.label_InstallWizard_Welcome = new System.Windows.Forms.Label();
            this.label_InstallWizard_Arrow = new System.Windows.Forms.Label();
            this.panel_IT_Document = new System.Windows.Forms.Panel();
            this.Button_IT_Guide = new System.Windows.Forms.Button();
            this.tabPage_MultiDisplaySettings = new System.Windows.Forms.TabPage();
            this.panel_MultiDisplayWizard = new System.Windows.Forms.Panel();
            this.label_Arrow = new System.Windows.Forms.Label();
            this.label_MultiDisplay_OR_Text = new System.Windows.Forms.Label();
            this.label_MultiDisplay_Step1_Instruction_ManualSetup = new System.Windows.Forms.Label();
            this.label_MultiDisplay_Step2_Instruction = new System.Windows.Forms.Label();
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup = new System.Windows.Forms.Label();
            this.label_MultiDisplay_Step2_Text = new System.Windows.Forms.Label();
            this.label_MultiDisplay_Step1_Text = new System.Windows.Forms.Label();
            this.button_WindowsDisplaySetup = new System.Windows.Forms.Button();
            this.button_MultiDisplay_Verify = new System.Windows.Forms.Button();
            this.button_MultiDisplay_ManualSetup = new System.Windows.Forms.Button();
            this.label_MultiDisplay_Welcome = new System.Windows.Forms.Label();
            this.tabControl_Main = new System.Windows.Forms.TabControl();
            this.tabPage_MultiSensor = new System.Windows.Forms.TabPage();
            this.panel_MultiSensor_Portrait = new System.Windows.Forms.Panel();
            this.button_MultiSensor_Apply = new System.Windows.Forms.Button();
            this.panel_MultiSensor_Landscape = new System.Windows.Forms.Panel();
            this.comboBox_MultiSensor_Options = new System.Windows.Forms.ComboBox();
            this.label_MultiSensor_Instruction = new System.Windows.Forms.Label();
            this.panel_BottomPanel.SuspendLayout();
            this.tabPage_FirmwareUpdate.SuspendLayout();
            this.panel_FirmwareUpdate.SuspendLayout();
            this.tabPage_ManualSetup.SuspendLayout();
            this.tabControl_ManualSetup.SuspendLayout();
            this.tabPage_ControllerOptions.SuspendLayout();
            this.groupBox_ZYS_Files.SuspendLayout();
            this.groupBox_ControllerOptions.SuspendLayout();
            this.groupBox_CustomCalibration.SuspendLayout();
            this.groupBox_TouchOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_NumberOfTouches)).BeginInit();
            this.tabPage_Sensitivity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_LowerTouchThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_GlassThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_TouchThreshold)).BeginInit();
            this.tabPage_AxisOptions.SuspendLayout();
            this.panel_AxisOptions.SuspendLayout();
            this.tabPage_PalmRejection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_PalmRejectionThreshold)).BeginInit();
            this.tabPage_PressureSensing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_PressureScaling)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_PressureSmoothing)).BeginInit();
            this.tabPage_ActiveArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_BR_Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_BR_X)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_TL_Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_TL_X)).BeginInit();
            this.panel_ActiveArea_Bezel_Outer.SuspendLayout();
            this.tabPage_TestSensor.SuspendLayout();
            this.tabPage_InstallWizard.SuspendLayout();
            this.panel_InstallWizard.SuspendLayout();
            this.panel_IT_Document.SuspendLayout();
            this.tabPage_MultiDisplaySettings.SuspendLayout();
            this.panel_MultiDisplayWizard.SuspendLayout();
            this.tabControl_Main.SuspendLayout();
            this.tabPage_MultiSensor.SuspendLayout();
            this.SuspendLayout();
            // 
            // showCommsResultTimer
            // 
            this.showCommsResultTimer.Interval = 1000;
            this.showCommsResultTimer.Tick += new System.EventHandler(this.showCommsResultTimer_Tick);
            // 
            // panel_BottomPanel
            // 
            this.panel_BottomPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel_BottomPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel_BottomPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_BottomPanel.Controls.Add(this.label_LED_Failsafe);
            this.panel_BottomPanel.Controls.Add(this.label_Ack);
            this.panel_BottomPanel.Controls.Add(this.label_Status);
            this.panel_BottomPanel.Controls.Add(this.label_LED_Noise);
            this.panel_BottomPanel.Controls.Add(this.label_LED_Palm);
            this.panel_BottomPanel.Controls.Add(this.label_LED_Touch);
            this.panel_BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_BottomPanel.Location = new System.Drawing.Point(0, 542);
            this.panel_BottomPanel.Name = "panel_BottomPanel";
            this.panel_BottomPanel.Size = new System.Drawing.Size(784, 19);
            this.panel_BottomPanel.TabIndex = 0;
            // 
            // label_LED_Failsafe
            // 
            this.label_LED_Failsafe.BackColor = System.Drawing.Color.Red;
            this.label_LED_Failsafe.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_LED_Failsafe.ForeColor = System.Drawing.Color.White;
            this.label_LED_Failsafe.Location = new System.Drawing.Point(186, 0);
            this.label_LED_Failsafe.Name = "label_LED_Failsafe";
            this.label_LED_Failsafe.Size = new System.Drawing.Size(62, 18);
            this.label_LED_Failsafe.TabIndex = 60;
            this.label_LED_Failsafe.Text = "FailSafe";
            this.label_LED_Failsafe.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_LED_Failsafe.Visible = false;
            // 
            // label_Ack
            // 
            this.label_Ack.BackColor = System.Drawing.Color.Green;
            this.label_Ack.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_Ack.Dock = System.Windows.Forms.DockStyle.Right;
            this.label_Ack.ForeColor = System.Drawing.Color.White;
            this.label_Ack.Location = new System.Drawing.Point(538, 0);
            this.label_Ack.Name = "label_Ack";
            this.label_Ack.Size = new System.Drawing.Size(97, 17);
            this.label_Ack.TabIndex = 55;
            this.label_Ack.Text = "Updated Controller";
            this.label_Ack.Visible = false;
            // 
            // label_Status
            // 
            this.label_Status.AutoSize = true;
            this.label_Status.Dock = System.Windows.Forms.DockStyle.Right;
            this.label_Status.Location = new System.Drawing.Point(635, 0);
            this.label_Status.Name = "label_Status";
            this.label_Status.Size = new System.Drawing.Size(147, 13);
            this.label_Status.TabIndex = 59;
            this.label_Status.Text = "<Show state/user messages>";
            // 
            // label_LED_Noise
            // 
            this.label_LED_Noise.BackColor = System.Drawing.Color.OrangeRed;
            this.label_LED_Noise.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_LED_Noise.ForeColor = System.Drawing.Color.White;
            this.label_LED_Noise.Location = new System.Drawing.Point(62, 0);
            this.label_LED_Noise.Name = "label_LED_Noise";
            this.label_LED_Noise.Size = new System.Drawing.Size(62, 18);
            this.label_LED_Noise.TabIndex = 58;
            this.label_LED_Noise.Text = "First Touch";
            this.label_LED_Noise.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_LED_Noise.Visible = false;
            // 
            // label_LED_Palm
            // 
            this.label_LED_Palm.BackColor = System.Drawing.Color.OrangeRed;
            this.label_LED_Palm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_LED_Palm.ForeColor = System.Drawing.Color.White;
            this.label_LED_Palm.Location = new System.Drawing.Point(124, 0);
            this.label_LED_Palm.Name = "label_LED_Palm";
            this.label_LED_Palm.Size = new System.Drawing.Size(62, 18);
            this.label_LED_Palm.TabIndex = 57;
            this.label_LED_Palm.Text = "Palm";
            this.label_LED_Palm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_LED_Palm.Visible = false;
            // 
            // label_LED_Touch
            // 
            this.label_LED_Touch.BackColor = System.Drawing.Color.Green;
            this.label_LED_Touch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_LED_Touch.ForeColor = System.Drawing.Color.White;
            this.label_LED_Touch.Location = new System.Drawing.Point(0, 0);
            this.label_LED_Touch.Name = "label_LED_Touch";
            this.label_LED_Touch.Size = new System.Drawing.Size(62, 18);
            this.label_LED_Touch.TabIndex = 56;
            this.label_LED_Touch.Text = "Touch";
            this.label_LED_Touch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_LED_Touch.Visible = false;
            // 
            // label_SelectDevice
            // 
            this.label_SelectDevice.BackColor = System.Drawing.Color.White;
            this.label_SelectDevice.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_SelectDevice.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label_SelectDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_SelectDevice.Location = new System.Drawing.Point(0, 524);
            this.label_SelectDevice.Margin = new System.Windows.Forms.Padding(12);
            this.label_SelectDevice.Name = "label_SelectDevice";
            this.label_SelectDevice.Padding = new System.Windows.Forms.Padding(5, 2, 0, 0);
            this.label_SelectDevice.Size = new System.Drawing.Size(784, 18);
            this.label_SelectDevice.TabIndex = 2;
            this.label_SelectDevice.Text = "Bratetor Touchscreen Controller";
            // 
            // button_TestSensor
            // 
            this.button_TestSensor.Enabled = false;
            this.button_TestSensor.Location = new System.Drawing.Point(305, 203);
            this.button_TestSensor.Margin = new System.Windows.Forms.Padding(2);
            this.button_TestSensor.Name = "button_TestSensor";
            this.button_TestSensor.Size = new System.Drawing.Size(113, 53);
            this.button_TestSensor.TabIndex = 0;
            this.button_TestSensor.Text = "Test Sensor";
            this.toolTip_WindowsSetup.SetToolTip(this.button_TestSensor, "Mouse/Keyboard Required");
            this.button_TestSensor.UseVisualStyleBackColor = true;
            this.button_TestSensor.Click += new System.EventHandler(this.button_TestSensor_Click);
            // 
            // tabPage_FirmwareUpdate
            // 
            this.tabPage_FirmwareUpdate.BackColor = System.Drawing.Color.Black;
            this.tabPage_FirmwareUpdate.Controls.Add(this.panel_FirmwareUpdate);
            this.tabPage_FirmwareUpdate.Location = new System.Drawing.Point(4, 30);
            this.tabPage_FirmwareUpdate.Name = "tabPage_FirmwareUpdate";
            this.tabPage_FirmwareUpdate.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_FirmwareUpdate.Size = new System.Drawing.Size(776, 490);
            this.tabPage_FirmwareUpdate.TabIndex = 3;
            this.tabPage_FirmwareUpdate.Text = "Firmware Update";
            // 
            // panel_FirmwareUpdate
            // 
            this.panel_FirmwareUpdate.BackColor = System.Drawing.Color.White;
            this.panel_FirmwareUpdate.Controls.Add(this.label_FirmwareUpdate_Warning2);
            this.panel_FirmwareUpdate.Controls.Add(this.label_FirmwareUpdate_Warning1);
            this.panel_FirmwareUpdate.Controls.Add(this.label_FirmwareUpdate_Description2);
            this.panel_FirmwareUpdate.Controls.Add(this.label_FirmwareUpdate_Description1);
            this.panel_FirmwareUpdate.Controls.Add(this.button_FirmwareUpdate_Browse);
            this.panel_FirmwareUpdate.Controls.Add(this.label_FirmwareUpdate_Status);
            this.panel_FirmwareUpdate.Controls.Add(this.progressBar_FirmwareUpdate);
            this.panel_FirmwareUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_FirmwareUpdate.Location = new System.Drawing.Point(3, 3);
            this.panel_FirmwareUpdate.Name = "panel_FirmwareUpdate";
            this.panel_FirmwareUpdate.Size = new System.Drawing.Size(770, 484);
            this.panel_FirmwareUpdate.TabIndex = 7;
            // 
            // label_FirmwareUpdate_Warning2
            // 
            this.label_FirmwareUpdate_Warning2.AutoSize = true;
            this.label_FirmwareUpdate_Warning2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FirmwareUpdate_Warning2.Location = new System.Drawing.Point(158, 222);
            this.label_FirmwareUpdate_Warning2.Name = "label_FirmwareUpdate_Warning2";
            this.label_FirmwareUpdate_Warning2.Size = new System.Drawing.Size(450, 34);
            this.label_FirmwareUpdate_Warning2.TabIndex = 22;
            this.label_FirmwareUpdate_Warning2.Text = "During the update process DO NOT unplug the controller or navigate away \r\nfrom thi" +
    "s page until the process is complete.";
            // 
            // label_FirmwareUpdate_Warning1
            // 
            this.label_FirmwareUpdate_Warning1.AutoSize = true;
            this.label_FirmwareUpdate_Warning1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FirmwareUpdate_Warning1.ForeColor = System.Drawing.Color.Red;
            this.label_FirmwareUpdate_Warning1.Location = new System.Drawing.Point(80, 222);
            this.label_FirmwareUpdate_Warning1.Name = "label_FirmwareUpdate_Warning1";
            this.label_FirmwareUpdate_Warning1.Size = new System.Drawing.Size(75, 17);
            this.label_FirmwareUpdate_Warning1.TabIndex = 21;
            this.label_FirmwareUpdate_Warning1.Text = "WARNING:";
            // 
            // label_FirmwareUpdate_Description2
            // 
            this.label_FirmwareUpdate_Description2.AutoSize = true;
            this.label_FirmwareUpdate_Description2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FirmwareUpdate_Description2.Location = new System.Drawing.Point(140, 103);
            this.label_FirmwareUpdate_Description2.Name = "label_FirmwareUpdate_Description2";
            this.label_FirmwareUpdate_Description2.Size = new System.Drawing.Size(501, 102);
            this.label_FirmwareUpdate_Description2.TabIndex = 20;
            this.label_FirmwareUpdate_Description2.Text = resources.GetString("label_FirmwareUpdate_Description2.Text");
            // 
            // label_FirmwareUpdate_Description1
            // 
            this.label_FirmwareUpdate_Description1.AutoSize = true;
            this.label_FirmwareUpdate_Description1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FirmwareUpdate_Description1.Location = new System.Drawing.Point(74, 56);
            this.label_FirmwareUpdate_Description1.Name = "label_FirmwareUpdate_Description1";
            this.label_FirmwareUpdate_Description1.Size = new System.Drawing.Size(558, 34);
            this.label_FirmwareUpdate_Description1.TabIndex = 19;
            this.label_FirmwareUpdate_Description1.Text = "Controller firmware updates may be provided to you directly from Bratetor.  Firmwa" +
    "re update \r\nfiles all have the “.zyf” extension.\r\n";
            // 
            // button_FirmwareUpdate_Browse
            // 
            this.button_FirmwareUpdate_Browse.Enabled = false;
            this.button_FirmwareUpdate_Browse.Location = new System.Drawing.Point(523, 272);
            this.button_FirmwareUpdate_Browse.Name = "button_FirmwareUpdate_Browse";
            this.button_FirmwareUpdate_Browse.Size = new System.Drawing.Size(93, 49);
            this.button_FirmwareUpdate_Browse.TabIndex = 0;
            this.button_FirmwareUpdate_Browse.Text = "Browse";
            this.button_FirmwareUpdate_Browse.UseVisualStyleBackColor = true;
            this.button_FirmwareUpdate_Browse.Click += new System.EventHandler(this.button_FirmwareUpdate_Click);
            // 
            // label_FirmwareUpdate_Status
            // 
            this.label_FirmwareUpdate_Status.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FirmwareUpdate_Status.Location = new System.Drawing.Point(142, 298);
            this.label_FirmwareUpdate_Status.Name = "label_FirmwareUpdate_Status";
            this.label_FirmwareUpdate_Status.Size = new System.Drawing.Size(375, 89);
            this.label_FirmwareUpdate_Status.TabIndex = 6;
            this.label_FirmwareUpdate_Status.Text = "<Status>";
            // 
            // progressBar_FirmwareUpdate
            // 
            this.progressBar_FirmwareUpdate.Location = new System.Drawing.Point(145, 272);
            this.progressBar_FirmwareUpdate.Name = "progressBar_FirmwareUpdate";
            this.progressBar_FirmwareUpdate.Size = new System.Drawing.Size(372, 23);
            this.progressBar_FirmwareUpdate.TabIndex = 5;
            // 
            // tabPage_ManualSetup
            // 
            this.tabPage_ManualSetup.AutoScroll = true;
            this.tabPage_ManualSetup.BackColor = System.Drawing.Color.Black;
            this.tabPage_ManualSetup.Controls.Add(this.tabControl_ManualSetup);
            this.tabPage_ManualSetup.Location = new System.Drawing.Point(4, 30);
            this.tabPage_ManualSetup.Name = "tabPage_ManualSetup";
            this.tabPage_ManualSetup.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_ManualSetup.Size = new System.Drawing.Size(776, 490);
            this.tabPage_ManualSetup.TabIndex = 0;
            this.tabPage_ManualSetup.Text = "Manual Setup";
            // 
            // tabControl_ManualSetup
            // 
            this.tabControl_ManualSetup.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_ControllerOptions);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_Sensitivity);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_AxisOptions);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_PalmRejection);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_PressureSensing);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_ActiveArea);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_TestSensor);
            this.tabControl_ManualSetup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_ManualSetup.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl_ManualSetup.ItemSize = new System.Drawing.Size(158, 29);
            this.tabControl_ManualSetup.Location = new System.Drawing.Point(3, 3);
            this.tabControl_ManualSetup.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl_ManualSetup.Name = "tabControl_ManualSetup";
            this.tabControl_ManualSetup.Padding = new System.Drawing.Point(0, 0);
            this.tabControl_ManualSetup.SelectedIndex = 0;
            this.tabControl_ManualSetup.Size = new System.Drawing.Size(770, 484);
            this.tabControl_ManualSetup.TabIndex = 61;
            this.tabControl_ManualSetup.SelectedIndexChanged += new System.EventHandler(this.tabControl_ManualSetup_SelectedIndexChanged);
            // 
            // tabPage_ControllerOptions
            // 
            this.tabPage_ControllerOptions.BackColor = System.Drawing.Color.White;
            this.tabPage_ControllerOptions.Controls.Add(this.groupBox_ZYS_Files);
            this.tabPage_ControllerOptions.Controls.Add(this.groupBox_ControllerOptions);
            this.tabPage_ControllerOptions.Controls.Add(this.groupBox_CustomCalibration);
            this.tabPage_ControllerOptions.Controls.Add(this.groupBox_TouchOptions);
            this.tabPage_ControllerOptions.Location = new System.Drawing.Point(4, 33);
            this.tabPage_ControllerOptions.Name = "tabPage_ControllerOptions";
            this.tabPage_ControllerOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_ControllerOptions.Size = new System.Drawing.Size(762, 447);
            this.tabPage_ControllerOptions.TabIndex = 8;
            this.tabPage_ControllerOptions.Text = "Controller Options";
            // 
            // groupBox_ZYS_Files
            // 
            this.groupBox_ZYS_Files.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox_ZYS_Files.Controls.Add(this.button_LoadConfiguration);
            this.groupBox_ZYS_Files.Controls.Add(this.button_SaveConfiguration);
            this.groupBox_ZYS_Files.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_ZYS_Files.Location = new System.Drawing.Point(3, 308);
            this.groupBox_ZYS_Files.Name = "groupBox_ZYS_Files";
            this.groupBox_ZYS_Files.Size = new System.Drawing.Size(756, 85);
            this.groupBox_ZYS_Files.TabIndex = 66;
            this.groupBox_ZYS_Files.TabStop = false;
            this.groupBox_ZYS_Files.Text = "ZYS Files";
            // 
            // button_LoadConfiguration
            // 
            this.button_LoadConfiguration.Enabled = false;
            this.button_LoadConfiguration.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.button_LoadConfiguration.Location = new System.Drawing.Point(377, 20);
            this.button_LoadConfiguration.Name = "button_LoadConfiguration";
            this.button_LoadConfiguration.Size = new System.Drawing.Size(157, 48);
            this.button_LoadConfiguration.TabIndex = 8;
            this.button_LoadConfiguration.Text = "Load";
            this.button_LoadConfiguration.UseVisualStyleBackColor = true;
            this.button_LoadConfiguration.Click += new System.EventHandler(this.button_LoadConfiguration_Click);
            // 
            // button_SaveConfiguration
            // 
            this.button_SaveConfiguration.Enabled = false;
            this.button_SaveConfiguration.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.button_SaveConfiguration.Location = new System.Drawing.Point(158, 20);
            this.button_SaveConfiguration.Name = "button_SaveConfiguration";
            this.button_SaveConfiguration.Size = new System.Drawing.Size(157, 48);
            this.button_SaveConfiguration.TabIndex = 7;
            this.button_SaveConfiguration.Text = "Save";
            this.button_SaveConfiguration.UseVisualStyleBackColor = true;
            this.button_SaveConfiguration.Click += new System.EventHandler(this.button_SaveConfiguration_Click);
            // 
            // groupBox_ControllerOptions
            // 
            this.groupBox_ControllerOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox_ControllerOptions.Controls.Add(this.button_RestoreFactorySettings);
            this.groupBox_ControllerOptions.Controls.Add(this.button_ForceEqualise);
            this.groupBox_ControllerOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_ControllerOptions.Location = new System.Drawing.Point(3, 223);
            this.groupBox_ControllerOptions.Name = "groupBox_ControllerOptions";
            this.groupBox_ControllerOptions.Size = new System.Drawing.Size(756, 85);
            this.groupBox_ControllerOptions.TabIndex = 65;
            this.groupBox_ControllerOptions.TabStop = false;
            this.groupBox_ControllerOptions.Text = "Controller Options";
            // 
            // button_RestoreFactorySettings
            // 
            this.button_RestoreFactorySettings.Enabled = false;
            this.button_RestoreFactorySettings.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_RestoreFactorySettings.Location = new System.Drawing.Point(158, 20);
            this.button_RestoreFactorySettings.Name = "button_RestoreFactorySettings";
            this.button_RestoreFactorySettings.Size = new System.Drawing.Size(157, 48);
            this.button_RestoreFactorySettings.TabIndex = 5;
            this.button_RestoreFactorySettings.Text = "Restore Factory Settings";
            this.button_RestoreFactorySettings.UseVisualStyleBackColor = true;
            this.button_RestoreFactorySettings.Click += new System.EventHandler(this.button_RestoreFactorySettings_Click);
            // 
            // button_ForceEqualise
            // 
            this.button_ForceEqualise.Enabled = false;
            this.button_ForceEqualise.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.button_ForceEqualise.Location = new System.Drawing.Point(377, 20);
            this.button_ForceEqualise.Name = "button_ForceEqualise";
            this.button_ForceEqualise.Size = new System.Drawing.Size(157, 48);
            this.button_ForceEqualise.TabIndex = 6;
            this.button_ForceEqualise.Text = "Force Equalise";
            this.button_ForceEqualise.UseVisualStyleBackColor = true;
            this.button_ForceEqualise.Click += new System.EventHandler(this.button_ForceEqualise_Click);
            // 
            // groupBox_CustomCalibration
            // 
            this.groupBox_CustomCalibration.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox_CustomCalibration.Controls.Add(this.label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message);
            this.groupBox_CustomCalibration.Controls.Add(this.button_CustomWindowsCalibration);
            this.groupBox_CustomCalibration.Controls.Add(this.button_CustomOnBoardCalibration);
            this.groupBox_CustomCalibration.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_CustomCalibration.Location = new System.Drawing.Point(3, 123);
            this.groupBox_CustomCalibration.Name = "groupBox_CustomCalibration";
            this.groupBox_CustomCalibration.Size = new System.Drawing.Size(756, ZXY110_PALM_REJECT_LIMIT_HIGH);
            this.groupBox_CustomCalibration.TabIndex = 64;
            this.groupBox_CustomCalibration.TabStop = false;
            this.groupBox_CustomCalibration.Text = "Custom Calibration";
            // 
            // label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message
            // 
            this.label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message.ForeColor = System.Drawing.Color.Red;
            this.label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message.Location = new System.Drawing.Point(536, 20);
            this.label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message.Name = "label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message";
            this.label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message.Size = new System.Drawing.Size(230, 60);
            this.label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message.TabIndex = 80;
            this.label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message.Text = "Administrator access is required to use\r\nthis feature. Close the application the" +
    "n right-click on SelsaRex.exe and select\r\n\"Run as administrator\".\r\n";
            this.label_ManualSetup_ControllerOptions_CustomCalibration_RunAsAdmin_Message.Visible = false;
            // 
            // button_CustomWindowsCalibration
            // 
            this.button_CustomWindowsCalibration.Enabled = false;
            this.button_CustomWindowsCalibration.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_CustomWindowsCalibration.Location = new System.Drawing.Point(377, 20);
            this.button_CustomWindowsCalibration.Name = "button_CustomWindowsCalibration";
            this.button_CustomWindowsCalibration.Size = new System.Drawing.Size(157, ZXY200_PALM_REJECT_LIMIT_LOW);
            this.button_CustomWindowsCalibration.TabIndex = 4;
            this.button_CustomWindowsCalibration.Text = "Custom Windows Calibration";
            this.button_CustomWindowsCalibration.UseVisualStyleBackColor = true;
            this.button_CustomWindowsCalibration.Click += new System.EventHandler(this.button_CustomWindowsCalibration_Click);
            // 
            // button_CustomOnBoardCalibration
            // 
            this.button_CustomOnBoardCalibration.Enabled = false;
            this.button_CustomOnBoardCalibration.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_CustomOnBoardCalibration.Location = new System.Drawing.Point(158, 20);
            this.button_CustomOnBoardCalibration.Name = "button_CustomOnBoardCalibration";
            this.button_CustomOnBoardCalibration.Size = new System.Drawing.Size(157, ZXY200_PALM_REJECT_LIMIT_LOW);
            this.button_CustomOnBoardCalibration.TabIndex = 3;
            this.button_CustomOnBoardCalibration.Text = "Custom OnBoard Calibration";
            this.button_CustomOnBoardCalibration.UseVisualStyleBackColor = true;
            this.button_CustomOnBoardCalibration.Click += new System.EventHandler(this.button_CustomOnBoardCalibration_Click);
            // 
            // groupBox_TouchOptions
            // 
            this.groupBox_TouchOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox_TouchOptions.Controls.Add(this.checkBox_PointClickMode);
            this.groupBox_TouchOptions.Controls.Add(this.button_PointClickMode);
            this.groupBox_TouchOptions.Controls.Add(this.checkBox_MouseMode);
            this.groupBox_TouchOptions.Controls.Add(this.button_MouseMode);
            this.groupBox_TouchOptions.Controls.Add(this.label_NumberOfTouches);
            this.groupBox_TouchOptions.Controls.Add(this.button_Increase_NumberOfTouches);
            this.groupBox_TouchOptions.Controls.Add(this.trackBar_NumberOfTouches);
            this.groupBox_TouchOptions.Controls.Add(this.button_Decrease_NumberOfTouches);
            this.groupBox_TouchOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_TouchOptions.Location = new System.Drawing.Point(3, 3);
            this.groupBox_TouchOptions.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox_TouchOptions.Name = "groupBox_TouchOptions";
            this.groupBox_TouchOptions.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox_TouchOptions.Size = new System.Drawing.Size(756, 120);
            this.groupBox_TouchOptions.TabIndex = 28;
            this.groupBox_TouchOptions.TabStop = false;
            this.groupBox_TouchOptions.Text = "Touch Options";
            // 
            // checkBox_PointClickMode
            // 
            this.checkBox_PointClickMode.AutoSize = true;
            this.checkBox_PointClickMode.Enabled = false;
            this.checkBox_PointClickMode.Location = new System.Drawing.Point(723, 70);
            this.checkBox_PointClickMode.Name = "checkBox_PointClickMode";
            this.checkBox_PointClickMode.Size = new System.Drawing.Size(15, 14);
            this.checkBox_PointClickMode.TabIndex = ZXY200_PALM_REJECT_LIMIT_LOW;
            this.checkBox_PointClickMode.UseVisualStyleBackColor = true;
            this.checkBox_PointClickMode.Visible = false;
            this.checkBox_PointClickMode.CheckedChanged += new System.EventHandler(this.checkBox_PointClickMode_CheckedChanged);
            // 
            // button_PointClickMode
            // 
            this.button_PointClickMode.Enabled = false;
            this.button_PointClickMode.Location = new System.Drawing.Point(586, 60);
            this.button_PointClickMode.Name = "button_PointClickMode";
            this.button_PointClickMode.Size = new System.Drawing.Size(161, 40);
            this.button_PointClickMode.TabIndex = 49;
            this.button_PointClickMode.Text = "Point Click  Mode";
            this.button_PointClickMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_PointClickMode.UseVisualStyleBackColor = true;
            this.button_PointClickMode.Visible = false;
            this.button_PointClickMode.Click += new System.EventHandler(this.button_PointClickMode_Click);
            // 
            // checkBox_MouseMode
            // 
            this.checkBox_MouseMode.AutoSize = true;
            this.checkBox_MouseMode.Enabled = false;
            this.checkBox_MouseMode.Location = new System.Drawing.Point(723, 30);
            this.checkBox_MouseMode.Name = "checkBox_MouseMode";
            this.checkBox_MouseMode.Size = new System.Drawing.Size(15, 14);
            this.checkBox_MouseMode.TabIndex = 48;
            this.checkBox_MouseMode.UseVisualStyleBackColor = true;
            this.checkBox_MouseMode.Visible = false;
            this.checkBox_MouseMode.CheckedChanged += new System.EventHandler(this.checkBox_MouseMode_CheckedChanged);
            // 
            // button_MouseMode
            // 
            this.button_MouseMode.Enabled = false;
            this.button_MouseMode.Location = new System.Drawing.Point(586, 15);
            this.button_MouseMode.Name = "button_MouseMode";
            this.button_MouseMode.Size = new System.Drawing.Size(161, 40);
            this.button_MouseMode.TabIndex = 47;
            this.button_MouseMode.Text = "Mouse Mode";
            this.button_MouseMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_MouseMode.UseVisualStyleBackColor = true;
            this.button_MouseMode.Visible = false;
            this.button_MouseMode.Click += new System.EventHandler(this.button_MouseMode_Click);
            // 
            // label_NumberOfTouches
            // 
            this.label_NumberOfTouches.AutoSize = true;
            this.label_NumberOfTouches.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_NumberOfTouches.ForeColor = System.Drawing.Color.Gray;
            this.label_NumberOfTouches.Location = new System.Drawing.Point(267, 34);
            this.label_NumberOfTouches.Name = "label_NumberOfTouches";
            this.label_NumberOfTouches.Size = new System.Drawing.Size(150, 13);
            this.label_NumberOfTouches.TabIndex = 46;
            this.label_NumberOfTouches.Text = "Number of Touches: XXX";
            // 
            // button_Increase_NumberOfTouches
            // 
            this.button_Increase_NumberOfTouches.Enabled = false;
            this.button_Increase_NumberOfTouches.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Increase_NumberOfTouches.Location = new System.Drawing.Point(504, 26);
            this.button_Increase_NumberOfTouches.Name = "button_Increase_NumberOfTouches";
            this.button_Increase_NumberOfTouches.Size = new System.Drawing.Size(63, 63);
            this.button_Increase_NumberOfTouches.TabIndex = 2;
            this.button_Increase_NumberOfTouches.Text = "+";
            this.button_Increase_NumberOfTouches.UseVisualStyleBackColor = true;
            this.button_Increase_NumberOfTouches.Click += new System.EventHandler(this.button_Increase_NumberOfTouches_Click);
            // 
            // trackBar_NumberOfTouches
            // 
            this.trackBar_NumberOfTouches.BackColor = System.Drawing.Color.White;
            this.trackBar_NumberOfTouches.Enabled = false;
            this.trackBar_NumberOfTouches.Location = new System.Drawing.Point(194, ZXY200_PALM_REJECT_LIMIT_LOW);
            this.trackBar_NumberOfTouches.Maximum = 40;
            this.trackBar_NumberOfTouches.Minimum = 1;
            this.trackBar_NumberOfTouches.Name = "trackBar_NumberOfTouches";
            this.trackBar_NumberOfTouches.Size = new System.Drawing.Size(304, 45);
            this.trackBar_NumberOfTouches.TabIndex = 1;
            this.trackBar_NumberOfTouches.Value = 10;
            this.trackBar_NumberOfTouches.Scroll += new System.EventHandler(this.trackBar_NumberOfTouches_Scroll);
            this.trackBar_NumberOfTouches.KeyUp += new System.Windows.Forms.KeyEventHandler(this.trackBar_NumberOfTouches_KeyUp);
            this.trackBar_NumberOfTouches.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_NumberOfTouches_MouseUp);
            // 
            // button_Decrease_NumberOfTouches
            // 
            this.button_Decrease_NumberOfTouches.Enabled = false;
            this.button_Decrease_NumberOfTouches.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Decrease_NumberOfTouches.Location = new System.Drawing.Point(125, 26);
            this.button_Decrease_NumberOfTouches.Name = "button_Decrease_NumberOfTouches";
            this.button_Decrease_NumberOfTouches.Size = new System.Drawing.Size(63, 63);
            this.button_Decrease_NumberOfTouches.TabIndex = 0;
            this.button_Decrease_NumberOfTouches.Text = "-";
            this.button_Decrease_NumberOfTouches.UseVisualStyleBackColor = true;
            this.button_Decrease_NumberOfTouches.Click += new System.EventHandler(this.button_Decrease_NumberOfTouches_Click);
            // 
            // tabPage_Sensitivity
            // 
            this.tabPage_Sensitivity.AutoScroll = true;
            this.tabPage_Sensitivity.BackColor = System.Drawing.Color.White;
            this.tabPage_Sensitivity.Controls.Add(this.label_LowerTouchThreshold);
            this.tabPage_Sensitivity.Controls.Add(this.button_Increase_LowerTouchThreshold);
            this.tabPage_Sensitivity.Controls.Add(this.trackBar_LowerTouchThreshold);
            this.tabPage_Sensitivity.Controls.Add(this.button_Decrease_LowerTouchThreshold);
            this.tabPage_Sensitivity.Controls.Add(this.label_GlassThickness);
            this.tabPage_Sensitivity.Controls.Add(this.button_Increase_GlassThickness);
            this.tabPage_Sensitivity.Controls.Add(this.trackBar_GlassThickness);
            this.tabPage_Sensitivity.Controls.Add(this.button_Decrease_GlassThickness);
            this.tabPage_Sensitivity.Controls.Add(this.label_TouchThreshold_Instruction);
            this.tabPage_Sensitivity.Controls.Add(this.button_SuggestedSettings_TouchThreshold);
            this.tabPage_Sensitivity.Controls.Add(this.label_TouchThreshold);
            this.tabPage_Sensitivity.Controls.Add(this.progressBar_SignalLevel_Threshold);
            this.tabPage_Sensitivity.Controls.Add(this.button_Increase_TouchThreshold);
            this.tabPage_Sensitivity.Controls.Add(this.trackBar_TouchThreshold);
            this.tabPage_Sensitivity.Controls.Add(this.label_SignalLevel_TouchThreshold);
            this.tabPage_Sensitivity.Controls.Add(this.button_Decrease_TouchThreshold);
            this.tabPage_Sensitivity.Location = new System.Drawing.Point(4, 33);
            this.tabPage_Sensitivity.Name = "tabPage_Sensitivity";
            this.tabPage_Sensitivity.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Sensitivity.Size = new System.Drawing.Size(762, 447);
            this.tabPage_Sensitivity.TabIndex = 4;
            this.tabPage_Sensitivity.Text = "Sensitivity";
            // 
            // label_LowerTouchThreshold
            // 
            this.label_LowerTouchThreshold.AutoSize = true;
            this.label_LowerTouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_LowerTouchThreshold.ForeColor = System.Drawing.Color.Green;
            this.label_LowerTouchThreshold.Location = new System.Drawing.Point(307, 305);
            this.label_LowerTouchThreshold.Name = "label_LowerTouchThreshold";
            this.label_LowerTouchThreshold.Size = new System.Drawing.Size(159, 13);
            this.label_LowerTouchThreshold.TabIndex = 49;
            this.label_LowerTouchThreshold.Text = "Deactivation Threshold: xx";
            this.label_LowerTouchThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button_Increase_LowerTouchThreshold
            // 
            this.button_Increase_LowerTouchThreshold.Enabled = false;
            this.button_Increase_LowerTouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Increase_LowerTouchThreshold.Location = new System.Drawing.Point(578, 305);
            this.button_Increase_LowerTouchThreshold.Name = "button_Increase_LowerTouchThreshold";
            this.button_Increase_LowerTouchThreshold.Size = new System.Drawing.Size(63, 63);
            this.button_Increase_LowerTouchThreshold.TabIndex = 8;
            this.button_Increase_LowerTouchThreshold.Text = "+";
            this.button_Increase_LowerTouchThreshold.UseVisualStyleBackColor = true;
            this.button_Increase_LowerTouchThreshold.Visible = false;
            this.button_Increase_LowerTouchThreshold.Click += new System.EventHandler(this.button_Increase_LowerTouchThreshold_Click);
            this.button_Increase_LowerTouchThreshold.Enter += new System.EventHandler(this.trackBar_LowerTouchThreshold_Enter);
            // 
            // trackBar_LowerTouchThreshold
            // 
            this.trackBar_LowerTouchThreshold.BackColor = System.Drawing.Color.White;
            this.trackBar_LowerTouchThreshold.Enabled = false;
            this.trackBar_LowerTouchThreshold.Location = new System.Drawing.Point(200, 323);
            this.trackBar_LowerTouchThreshold.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
            this.trackBar_LowerTouchThreshold.Name = "trackBar_LowerTouchThreshold";
            this.trackBar_LowerTouchThreshold.Size = new System.Drawing.Size(372, 45);
            this.trackBar_LowerTouchThreshold.TabIndex = 7;
            this.trackBar_LowerTouchThreshold.Value = 19;
            this.trackBar_LowerTouchThreshold.Visible = false;
            this.trackBar_LowerTouchThreshold.Scroll += new System.EventHandler(this.trackBar_LowerTouchThreshold_Scroll);
            this.trackBar_LowerTouchThreshold.Enter += new System.EventHandler(this.trackBar_LowerTouchThreshold_Enter);
            this.trackBar_LowerTouchThreshold.KeyUp += new System.Windows.Forms.KeyEventHandler(this.trackBar_LowerTouchThreshold_KeyUp);
            this.trackBar_LowerTouchThreshold.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_LowerTouchThreshold_MouseUp);
            // 
            // button_Decrease_LowerTouchThreshold
            // 
            this.button_Decrease_LowerTouchThreshold.Enabled = false;
            this.button_Decrease_LowerTouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Decrease_LowerTouchThreshold.Location = new System.Drawing.Point(131, 305);
            this.button_Decrease_LowerTouchThreshold.Name = "button_Decrease_LowerTouchThreshold";
            this.button_Decrease_LowerTouchThreshold.Size = new System.Drawing.Size(63, 63);
            this.button_Decrease_LowerTouchThreshold.TabIndex = 6;
            this.button_Decrease_LowerTouchThreshold.Text = "-";
            this.button_Decrease_LowerTouchThreshold.UseVisualStyleBackColor = true;
            this.button_Decrease_LowerTouchThreshold.Visible = false;
            this.button_Decrease_LowerTouchThreshold.Click += new System.EventHandler(this.button_Decrease_LowerTouchThreshold_Click);
            this.button_Decrease_LowerTouchThreshold.Enter += new System.EventHandler(this.trackBar_LowerTouchThreshold_Enter);
            // 
            // label_GlassThickness
            // 
            this.label_GlassThickness.AutoSize = true;
            this.label_GlassThickness.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_GlassThickness.ForeColor = System.Drawing.Color.Green;
            this.label_GlassThickness.Location = new System.Drawing.Point(316, 74);
            this.label_GlassThickness.Name = "label_GlassThickness";
            this.label_GlassThickness.Size = new System.Drawing.Size(140, 13);
            this.label_GlassThickness.TabIndex = 45;
            this.label_GlassThickness.Text = "Coarse Sensitivity: XXX";
            this.label_GlassThickness.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_GlassThickness.Visible = false;
            // 
            // button_Increase_GlassThickness
            // 
            this.button_Increase_GlassThickness.Enabled = false;
            this.button_Increase_GlassThickness.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Increase_GlassThickness.Location = new System.Drawing.Point(578, 85);
            this.button_Increase_GlassThickness.Name = "button_Increase_GlassThickness";
            this.button_Increase_GlassThickness.Size = new System.Drawing.Size(63, 63);
            this.button_Increase_GlassThickness.TabIndex = 2;
            this.button_Increase_GlassThickness.Text = "+";
            this.button_Increase_GlassThickness.UseVisualStyleBackColor = true;
            this.button_Increase_GlassThickness.Visible = false;
            this.button_Increase_GlassThickness.Click += new System.EventHandler(this.button_Increase_GlassThickness_Click);
            this.button_Increase_GlassThickness.Enter += new System.EventHandler(this.trackBar_GlassThickness_Enter);
            // 
            // trackBar_GlassThickness
            // 
            this.trackBar_GlassThickness.BackColor = System.Drawing.Color.White;
            this.trackBar_GlassThickness.Enabled = false;
            this.trackBar_GlassThickness.Location = new System.Drawing.Point(200, 92);
            this.trackBar_GlassThickness.Maximum = 1;
            this.trackBar_GlassThickness.Minimum = 1;
            this.trackBar_GlassThickness.Name = "trackBar_GlassThickness";
            this.trackBar_GlassThickness.Size = new System.Drawing.Size(372, 45);
            this.trackBar_GlassThickness.TabIndex = 1;
            this.trackBar_GlassThickness.Value = 1;
            this.trackBar_GlassThickness.Visible = false;
            this.trackBar_GlassThickness.Scroll += new System.EventHandler(this.trackBar_GlassThickness_Scroll);
            this.trackBar_GlassThickness.Enter += new System.EventHandler(this.trackBar_GlassThickness_Enter);
            this.trackBar_GlassThickness.KeyUp += new System.Windows.Forms.KeyEventHandler(this.trackBar_GlassThickness_KeyUp);
            this.trackBar_GlassThickness.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_GlassThickness_MouseUp);
            // 
            // button_Decrease_GlassThickness
            // 
            this.button_Decrease_GlassThickness.Enabled = false;
            this.button_Decrease_GlassThickness.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Decrease_GlassThickness.Location = new System.Drawing.Point(131, 85);
            this.button_Decrease_GlassThickness.Name = "button_Decrease_GlassThickness";
            this.button_Decrease_GlassThickness.Size = new System.Drawing.Size(63, 63);
            this.button_Decrease_GlassThickness.TabIndex = 0;
            this.button_Decrease_GlassThickness.Text = "-";
            this.button_Decrease_GlassThickness.UseVisualStyleBackColor = true;
            this.button_Decrease_GlassThickness.Visible = false;
            this.button_Decrease_GlassThickness.Click += new System.EventHandler(this.button_Decrease_GlassThickness_Click);
            this.button_Decrease_GlassThickness.Enter += new System.EventHandler(this.trackBar_GlassThickness_Enter);
            // 
            // label_TouchThreshold_Instruction
            // 
            this.label_TouchThreshold_Instruction.AutoSize = true;
            this.label_TouchThreshold_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_TouchThreshold_Instruction.Location = new System.Drawing.Point(162, 15);
            this.label_TouchThreshold_Instruction.Name = "label_TouchThreshold_Instruction";
            this.label_TouchThreshold_Instruction.Size = new System.Drawing.Size(448, 34);
            this.label_TouchThreshold_Instruction.TabIndex = 41;
            this.label_TouchThreshold_Instruction.Text = "This page provides a manual override for the Touch Sensitivity, to cater for \r\nsyst" +
    "ems where the Basic Setup has not achieved the required operation.";
            // 
            // button_SuggestedSettings_TouchThreshold
            // 
            this.button_SuggestedSettings_TouchThreshold.Enabled = false;
            this.button_SuggestedSettings_TouchThreshold.Font = new System.Drawing.Font("Segoe UI", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_SuggestedSettings_TouchThreshold.Location = new System.Drawing.Point(666, 318);
            this.button_SuggestedSettings_TouchThreshold.Name = "button_SuggestedSettings_TouchThreshold";
            this.button_SuggestedSettings_TouchThreshold.Size = new System.Drawing.Size(90, ZXY200_PALM_REJECT_LIMIT_LOW);
            this.button_SuggestedSettings_TouchThreshold.TabIndex = 9;
            this.button_SuggestedSettings_TouchThreshold.Text = "Suggested Settings";
            this.button_SuggestedSettings_TouchThreshold.UseVisualStyleBackColor = true;
            this.button_SuggestedSettings_TouchThreshold.Visible = false;
            this.button_SuggestedSettings_TouchThreshold.Click += new System.EventHandler(this.button_SuggestedSettings_Threshold_Click);
            // 
            // label_TouchThreshold
            // 
            this.label_TouchThreshold.AutoSize = true;
            this.label_TouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_TouchThreshold.ForeColor = System.Drawing.Color.Green;
            this.label_TouchThreshold.Location = new System.Drawing.Point(314, 190);
            this.label_TouchThreshold.Name = "label_TouchThreshold";
            this.label_TouchThreshold.Size = new System.Drawing.Size(144, 13);
            this.label_TouchThreshold.TabIndex = 7;
            this.label_TouchThreshold.Text = "Activation Threshold: xx";
            this.label_TouchThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar_SignalLevel_Threshold
            // 
            this.progressBar_SignalLevel_Threshold.Enabled = false;
            this.progressBar_SignalLevel_Threshold.Location = new System.Drawing.Point(211, 239);
            this.progressBar_SignalLevel_Threshold.MarqueeAnimationSpeed = 1;
            this.progressBar_SignalLevel_Threshold.Maximum = ZXY200_PALM_REJECT_LIMIT_HIGH;
            this.progressBar_SignalLevel_Threshold.Name = "progressBar_SignalLevel_Threshold";
            this.progressBar_SignalLevel_Threshold.Size = new System.Drawing.Size(351, 20);
            this.progressBar_SignalLevel_Threshold.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar_SignalLevel_Threshold.TabIndex = 35;
            this.progressBar_SignalLevel_Threshold.Visible = false;
            // 
            // button_Increase_TouchThreshold
            // 
            this.button_Increase_TouchThreshold.Enabled = false;
            this.button_Increase_TouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Increase_TouchThreshold.Location = new System.Drawing.Point(578, 201);
            this.button_Increase_TouchThreshold.Name = "button_Increase_TouchThreshold";
            this.button_Increase_TouchThreshold.Size = new System.Drawing.Size(63, 63);
            this.button_Increase_TouchThreshold.TabIndex = 5;
            this.button_Increase_TouchThreshold.Text = "+";
            this.button_Increase_TouchThreshold.UseVisualStyleBackColor = true;
            this.button_Increase_TouchThreshold.Click += new System.EventHandler(this.button_IncreaseTouchThreshold_Click);
            this.button_Increase_TouchThreshold.Enter += new System.EventHandler(this.trackBar_TouchThreshold_Enter);
            // 
            // trackBar_TouchThreshold
            // 
            this.trackBar_TouchThreshold.BackColor = System.Drawing.Color.White;
            this.trackBar_TouchThreshold.Enabled = false;
            this.trackBar_TouchThreshold.Location = new System.Drawing.Point(200, 207);
            this.trackBar_TouchThreshold.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
            this.trackBar_TouchThreshold.Name = "trackBar_TouchThreshold";
            this.trackBar_TouchThreshold.Size = new System.Drawing.Size(372, 45);
            this.trackBar_TouchThreshold.TabIndex = 4;
            this.trackBar_TouchThreshold.Value = 21;
            this.trackBar_TouchThreshold.Scroll += new System.EventHandler(this.trackBar_TouchThreshold_Scroll);
            this.trackBar_TouchThreshold.Enter += new System.EventHandler(this.trackBar_TouchThreshold_Enter);
            this.trackBar_TouchThreshold.KeyUp += new System.Windows.Forms.KeyEventHandler(this.trackBar_TouchThreshold_KeyUp);
            this.trackBar_TouchThreshold.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_TouchThreshold_MouseUp);
            // 
            // label_SignalLevel_TouchThreshold
            // 
            this.label_SignalLevel_TouchThreshold.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.label_SignalLevel_TouchThreshold.AutoSize = true;
            this.label_SignalLevel_TouchThreshold.Enabled = false;
            this.label_SignalLevel_TouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_SignalLevel_TouchThreshold.ForeColor = System.Drawing.Color.Green;
            this.label_SignalLevel_TouchThreshold.Location = new System.Drawing.Point(333, 262);
            this.label_SignalLevel_TouchThreshold.Name = "label_SignalLevel_TouchThreshold";
            this.label_SignalLevel_TouchThreshold.Size = new System.Drawing.Size(106, 13);
            this.label_SignalLevel_TouchThreshold.TabIndex = 40;
            this.label_SignalLevel_TouchThreshold.Text = "Signal Level: 000";
            this.label_SignalLevel_TouchThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_SignalLevel_TouchThreshold.Visible = false;
            // 
            // button_Decrease_TouchThreshold
            // 
            this.button_Decrease_TouchThreshold.Enabled = false;
            this.button_Decrease_TouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Decrease_TouchThreshold.Location = new System.Drawing.Point(131, 201);
            this.button_Decrease_TouchThreshold.Name = "button_Decrease_TouchThreshold";
            this.button_Decrease_TouchThreshold.Size = new System.Drawing.Size(63, 63);
            this.button_Decrease_TouchThreshold.TabIndex = 3;
            this.button_Decrease_TouchThreshold.Text = "-";
            this.button_Decrease_TouchThreshold.UseVisualStyleBackColor = true;
            this.button_Decrease_TouchThreshold.Click += new System.EventHandler(this.button_DecreaseTouchThreshold_Click);
            this.button_Decrease_TouchThreshold.Enter += new System.EventHandler(this.trackBar_TouchThreshold_Enter);
            // 
            // tabPage_AxisOptions
            // 
            this.tabPage_AxisOptions.AutoScroll = true;
            this.tabPage_AxisOptions.BackColor = System.Drawing.Color.White;
            this.tabPage_AxisOptions.Controls.Add(this.panel_AxisOptions);
            this.tabPage_AxisOptions.Location = new System.Drawing.Point(4, 33);
            this.tabPage_AxisOptions.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage_AxisOptions.Name = "tabPage_AxisOptions";
            this.tabPage_AxisOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_AxisOptions.Size = new System.Drawing.Size(762, 447);
            this.tabPage_AxisOptions.TabIndex = 6;
            this.tabPage_AxisOptions.Text = "Axis Options";
            // 
            // panel_AxisOptions
            // 
            this.panel_AxisOptions.AutoScroll = true;
            this.panel_AxisOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel_AxisOptions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_AxisOptions.Controls.Add(this.label_AxisOptions_InvertX);
            this.panel_AxisOptions.Controls.Add(this.checkBox_SwapXY);
            this.panel_AxisOptions.Controls.Add(this.button_SwapXY);
            this.panel_AxisOptions.Controls.Add(this.label_AxisOptions_SwapXY);
            this.panel_AxisOptions.Controls.Add(this.label_AxisOptions_InvertY);
            this.panel_AxisOptions.Controls.Add(this.checkBox_InvertXAxis);
            this.panel_AxisOptions.Controls.Add(this.checkBox_InvertYAxis);
            this.panel_AxisOptions.Controls.Add(this.button_InvertXAxis);
            this.panel_AxisOptions.Controls.Add(this.button_InvertYAxis);
            this.panel_AxisOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_AxisOptions.Location = new System.Drawing.Point(3, 3);
            this.panel_AxisOptions.Margin = new System.Windows.Forms.Padding(2);
            this.panel_AxisOptions.Name = "panel_AxisOptions";
            this.panel_AxisOptions.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.panel_AxisOptions.Size = new System.Drawing.Size(756, 441);
            this.panel_AxisOptions.TabIndex = 14;
            // 
            // label_AxisOptions_InvertX
            // 
            this.label_AxisOptions_InvertX.BackColor = System.Drawing.Color.White;
            this.label_AxisOptions_InvertX.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_AxisOptions_InvertX.Location = new System.Drawing.Point(516, 93);
            this.label_AxisOptions_InvertX.Name = "label_AxisOptions_InvertX";
            this.label_AxisOptions_InvertX.Size = new System.Drawing.Size(145, 40);
            this.label_AxisOptions_InvertX.TabIndex = 7;
            this.label_AxisOptions_InvertX.Text = "Enabling this reverses horizontal movement.";
            this.label_AxisOptions_InvertX.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // checkBox_SwapXY
            // 
            this.checkBox_SwapXY.AutoSize = true;
            this.checkBox_SwapXY.Enabled = false;
            this.checkBox_SwapXY.Location = new System.Drawing.Point(403, 232);
            this.checkBox_SwapXY.Name = "checkBox_SwapXY";
            this.checkBox_SwapXY.Size = new System.Drawing.Size(15, 14);
            this.checkBox_SwapXY.TabIndex = 3;
            this.checkBox_SwapXY.TabStop = false;
            this.checkBox_SwapXY.UseVisualStyleBackColor = true;
            this.checkBox_SwapXY.CheckedChanged += new System.EventHandler(this.checkBox_SwapXY_CheckedChanged);
            // 
            // button_SwapXY
            // 
            this.button_SwapXY.Enabled = false;
            this.button_SwapXY.Location = new System.Drawing.Point(305, 154);
            this.button_SwapXY.Name = "button_SwapXY";
            this.button_SwapXY.Size = new System.Drawing.Size(210, 130);
            this.button_SwapXY.TabIndex = 1;
            this.button_SwapXY.Text = "Swap X-Y Axes";
            this.button_SwapXY.UseVisualStyleBackColor = true;
            this.button_SwapXY.Click += new System.EventHandler(this.button_SwapXY_Click);
            // 
            // label_AxisOptions_SwapXY
            // 
            this.label_AxisOptions_SwapXY.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_AxisOptions_SwapXY.Location = new System.Drawing.Point(362, 287);
            this.label_AxisOptions_SwapXY.Name = "label_AxisOptions_SwapXY";
            this.label_AxisOptions_SwapXY.Size = new System.Drawing.Size(153, 67);
            this.label_AxisOptions_SwapXY.TabIndex = 6;
            this.label_AxisOptions_SwapXY.Text = "Enabling this swaps horizontal movement for vertical and vice-versa.";
            this.label_AxisOptions_SwapXY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_AxisOptions_InvertY
            // 
            this.label_AxisOptions_InvertY.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_AxisOptions_InvertY.Location = new System.Drawing.Point(133, 310);
            this.label_AxisOptions_InvertY.Name = "label_AxisOptions_InvertY";
            this.label_AxisOptions_InvertY.Size = new System.Drawing.Size(141, 40);
            this.label_AxisOptions_InvertY.TabIndex = 8;
            this.label_AxisOptions_InvertY.Text = "Enabling this reverses vertical movement.";
            // 
            // checkBox_InvertXAxis
            // 
            this.checkBox_InvertXAxis.AutoSize = true;
            this.checkBox_InvertXAxis.Enabled = false;
            this.checkBox_InvertXAxis.Location = new System.Drawing.Point(450, 48);
            this.checkBox_InvertXAxis.Name = "checkBox_InvertXAxis";
            this.checkBox_InvertXAxis.Size = new System.Drawing.Size(15, 14);
            this.checkBox_InvertXAxis.TabIndex = 4;
            this.checkBox_InvertXAxis.TabStop = false;
            this.checkBox_InvertXAxis.UseVisualStyleBackColor = true;
            this.checkBox_InvertXAxis.CheckedChanged += new System.EventHandler(this.checkBox_InvertXAxis_CheckedChanged);
            // 
            // checkBox_InvertYAxis
            // 
            this.checkBox_InvertYAxis.AutoSize = true;
            this.checkBox_InvertYAxis.Enabled = false;
            this.checkBox_InvertYAxis.Location = new System.Drawing.Point(67, 247);
            this.checkBox_InvertYAxis.Name = "checkBox_InvertYAxis";
            this.checkBox_InvertYAxis.Size = new System.Drawing.Size(15, 14);
            this.checkBox_InvertYAxis.TabIndex = 5;
            this.checkBox_InvertYAxis.TabStop = false;
            this.checkBox_InvertYAxis.UseVisualStyleBackColor = true;
            this.checkBox_InvertYAxis.CheckedChanged += new System.EventHandler(this.checkBox_InvertYAxis_CheckedChanged);
            // 
            // button_InvertXAxis
            // 
            this.button_InvertXAxis.Enabled = false;
            this.button_InvertXAxis.Location = new System.Drawing.Point(136, 20);
            this.button_InvertXAxis.Name = "button_InvertXAxis";
            this.button_InvertXAxis.Size = new System.Drawing.Size(525, 70);
            this.button_InvertXAxis.TabIndex = 0;
            this.button_InvertXAxis.Text = "Invert X Axis";
            this.button_InvertXAxis.UseVisualStyleBackColor = true;
            this.button_InvertXAxis.Click += new System.EventHandler(this.button_InvertXAxis_Click);
            // 
            // button_InvertYAxis
            // 
            this.button_InvertYAxis.Enabled = false;
            this.button_InvertYAxis.Location = new System.Drawing.Point(35, 20);
            this.button_InvertYAxis.Name = "button_InvertYAxis";
            this.button_InvertYAxis.Size = new System.Drawing.Size(80, 340);
            this.button_InvertYAxis.TabIndex = 2;
            this.button_InvertYAxis.Text = "Invert Y Axis";
            this.button_InvertYAxis.UseVisualStyleBackColor = true;
            this.button_InvertYAxis.Click += new System.EventHandler(this.button_InvertYAxis_Click);
            // 
            // tabPage_PalmRejection
            // 
            this.tabPage_PalmRejection.AutoScroll = true;
            this.tabPage_PalmRejection.BackColor = System.Drawing.Color.White;
            this.tabPage_PalmRejection.Controls.Add(this.button_SuggestedSettings_PalmRejectionThreshold);
            this.tabPage_PalmRejection.Controls.Add(this.label_PalmRejectionThreshold_Instruction);
            this.tabPage_PalmRejection.Controls.Add(this.label_PalmRejectionThreshold);
            this.tabPage_PalmRejection.Controls.Add(this.progressBar_SignalLevel_PalmRejectionThreshold);
            this.tabPage_PalmRejection.Controls.Add(this.button_Increase_PalmRejectionThreshold);
            this.tabPage_PalmRejection.Controls.Add(this.button_Decrease_PalmRejectionThreshold);
            this.tabPage_PalmRejection.Controls.Add(this.label_SignalLevel_PalmRejection);
            this.tabPage_PalmRejection.Controls.Add(this.trackBar_PalmRejectionThreshold);
            this.tabPage_PalmRejection.Location = new System.Drawing.Point(4, 33);
            this.tabPage_PalmRejection.Name = "tabPage_PalmRejection";
            this.tabPage_PalmRejection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_PalmRejection.Size = new System.Drawing.Size(762, 447);
            this.tabPage_PalmRejection.TabIndex = 5;
            this.tabPage_PalmRejection.Text = "Palm Rejection";
            // 
            // button_SuggestedSettings_PalmRejectionThreshold
            // 
            this.button_SuggestedSettings_PalmRejectionThreshold.Enabled = false;
            this.button_SuggestedSettings_PalmRejectionThreshold.Font = new System.Drawing.Font("Segoe UI", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_SuggestedSettings_PalmRejectionThreshold.Location = new System.Drawing.Point(660, 340);
            this.button_SuggestedSettings_PalmRejectionThreshold.Name = "button_SuggestedSettings_PalmRejectionThreshold";
            this.button_SuggestedSettings_PalmRejectionThreshold.Size = new System.Drawing.Size(90, ZXY200_PALM_REJECT_LIMIT_LOW);
            this.button_SuggestedSettings_PalmRejectionThreshold.TabIndex = 3;
            this.button_SuggestedSettings_PalmRejectionThreshold.Text = "Suggested Settings";
            this.button_SuggestedSettings_PalmRejectionThreshold.UseVisualStyleBackColor = true;
            this.button_SuggestedSettings_PalmRejectionThreshold.Visible = false;
            this.button_SuggestedSettings_PalmRejectionThreshold.Click += new System.EventHandler(this.button_SuggestedSettings_Palm_Click);
            // 
            // label_PalmRejectionThreshold_Instruction
            // 
            this.label_PalmRejectionThreshold_Instruction.AutoSize = true;
            this.label_PalmRejectionThreshold_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PalmRejectionThreshold_Instruction.Location = new System.Drawing.Point(162, 15);
            this.label_PalmRejectionThreshold_Instruction.Name = "label_PalmRejectionThreshold_Instruction";
            this.label_PalmRejectionThreshold_Instruction.Size = new System.Drawing.Size(439, 102);
            this.label_PalmRejectionThreshold_Instruction.TabIndex = 42;
            this.label_PalmRejectionThreshold_Instruction.Text = resources.GetString("label_PalmRejectionThreshold_Instruction.Text");
            // 
            // label_PalmRejectionThreshold
            // 
            this.label_PalmRejectionThreshold.AutoSize = true;
            this.label_PalmRejectionThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PalmRejectionThreshold.ForeColor = System.Drawing.Color.Green;
            this.label_PalmRejectionThreshold.Location = new System.Drawing.Point(291, 168);
            this.label_PalmRejectionThreshold.Name = "label_PalmRejectionThreshold";
            this.label_PalmRejectionThreshold.Size = new System.Drawing.Size(184, 13);
            this.label_PalmRejectionThreshold.TabIndex = 7;
            this.label_PalmRejectionThreshold.Text = "Palm Rejection Threshold: XXX";
            this.label_PalmRejectionThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar_SignalLevel_PalmRejectionThreshold
            // 
            this.progressBar_SignalLevel_PalmRejectionThreshold.Location = new System.Drawing.Point(208, 216);
            this.progressBar_SignalLevel_PalmRejectionThreshold.MarqueeAnimationSpeed = 1;
            this.progressBar_SignalLevel_PalmRejectionThreshold.Maximum = ZXY200_PALM_REJECT_LIMIT_HIGH;
            this.progressBar_SignalLevel_PalmRejectionThreshold.Name = "progressBar_SignalLevel_PalmRejectionThreshold";
            this.progressBar_SignalLevel_PalmRejectionThreshold.Size = new System.Drawing.Size(351, 20);
            this.progressBar_SignalLevel_PalmRejectionThreshold.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar_SignalLevel_PalmRejectionThreshold.TabIndex = 37;
            // 
            // button_Increase_PalmRejectionThreshold
            // 
            this.button_Increase_PalmRejectionThreshold.Enabled = false;
            this.button_Increase_PalmRejectionThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Increase_PalmRejectionThreshold.Location = new System.Drawing.Point(580, 187);
            this.button_Increase_PalmRejectionThreshold.Name = "button_Increase_PalmRejectionThreshold";
            this.button_Increase_PalmRejectionThreshold.Size = new System.Drawing.Size(63, 63);
            this.button_Increase_PalmRejectionThreshold.TabIndex = 2;
            this.button_Increase_PalmRejectionThreshold.Text = "+";
            this.button_Increase_PalmRejectionThreshold.UseVisualStyleBackColor = true;
            this.button_Increase_PalmRejectionThreshold.Click += new System.EventHandler(this.button_Increase_PalmRejectionThreshold_Click);
            // 
            // button_Decrease_PalmRejectionThreshold
            // 
            this.button_Decrease_PalmRejectionThreshold.Enabled = false;
            this.button_Decrease_PalmRejectionThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Decrease_PalmRejectionThreshold.Location = new System.Drawing.Point(130, 187);
            this.button_Decrease_PalmRejectionThreshold.Name = "button_Decrease_PalmRejectionThreshold";
            this.button_Decrease_PalmRejectionThreshold.Size = new System.Drawing.Size(63, 63);
            this.button_Decrease_PalmRejectionThreshold.TabIndex = 0;
            this.button_Decrease_PalmRejectionThreshold.Text = "-";
            this.button_Decrease_PalmRejectionThreshold.UseVisualStyleBackColor = true;
            this.button_Decrease_PalmRejectionThreshold.Click += new System.EventHandler(this.button_Decrease_PalmRejectionThreshold_Click);
            // 
            // label_SignalLevel_PalmRejection
            // 
            this.label_SignalLevel_PalmRejection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.label_SignalLevel_PalmRejection.AutoSize = true;
            this.label_SignalLevel_PalmRejection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_SignalLevel_PalmRejection.ForeColor = System.Drawing.Color.Green;
            this.label_SignalLevel_PalmRejection.Location = new System.Drawing.Point(330, 237);
            this.label_SignalLevel_PalmRejection.Name = "label_SignalLevel_PalmRejection";
            this.label_SignalLevel_PalmRejection.Size = new System.Drawing.Size(106, 13);
            this.label_SignalLevel_PalmRejection.TabIndex = 39;
            this.label_SignalLevel_PalmRejection.Text = "Signal Level: 000";
            this.label_SignalLevel_PalmRejection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // trackBar_PalmRejectionThreshold
            // 
            this.trackBar_PalmRejectionThreshold.BackColor = System.Drawing.Color.White;
            this.trackBar_PalmRejectionThreshold.Enabled = false;
            this.trackBar_PalmRejectionThreshold.Location = new System.Drawing.Point(197, 184);
            this.trackBar_PalmRejectionThreshold.Maximum = ZXY200_PALM_REJECT_LIMIT_HIGH;
            this.trackBar_PalmRejectionThreshold.Name = "trackBar_PalmRejectionThreshold";
            this.trackBar_PalmRejectionThreshold.Size = new System.Drawing.Size(372, 45);
            this.trackBar_PalmRejectionThreshold.SmallChange = 10;
            this.trackBar_PalmRejectionThreshold.TabIndex = 1;
            this.trackBar_PalmRejectionThreshold.TickFrequency = 10;
            this.trackBar_PalmRejectionThreshold.Value = 12;
            this.trackBar_PalmRejectionThreshold.Scroll += new System.EventHandler(this.trackBar_PalmRejectWeightLimit_Scroll);
            this.trackBar_PalmRejectionThreshold.KeyUp += new System.Windows.Forms.KeyEventHandler(this.trackBar_PalmRejectionThreshold_KeyUp);
            this.trackBar_PalmRejectionThreshold.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_PalmRejectWeightLimit_MouseUp);
            // 
            // tabPage_PressureSensing
            // 
            this.tabPage_PressureSensing.BackColor = System.Drawing.Color.White;
            this.tabPage_PressureSensing.Controls.Add(this.checkBox_PressureSensing_OS);
            this.tabPage_PressureSensing.Controls.Add(this.button_PressureSensing_OS);
            this.tabPage_PressureSensing.Controls.Add(this.checkBox_PressureSensing_APP);
            this.tabPage_PressureSensing.Controls.Add(this.button_PressureSensing_APP);
            this.tabPage_PressureSensing.Controls.Add(this.label_PressureScaling);
            this.tabPage_PressureSensing.Controls.Add(this.button_PressureScaling_Increase);
            this.tabPage_PressureSensing.Controls.Add(this.trackBar_PressureScaling);
            this.tabPage_PressureSensing.Controls.Add(this.button_PressureScaling_Decrease);
            this.tabPage_PressureSensing.Controls.Add(this.label_PressureSmoothing);
            this.tabPage_PressureSensing.Controls.Add(this.progressBar_PressureSignal);
            this.tabPage_PressureSensing.Controls.Add(this.button_PressureSmoothing_Increase);
            this.tabPage_PressureSensing.Controls.Add(this.trackBar_PressureSmoothing);
            this.tabPage_PressureSensing.Controls.Add(this.label_PressureSignal);
            this.tabPage_PressureSensing.Controls.Add(this.button_PressureSmoothing_Decrease);
            this.tabPage_PressureSensing.Location = new System.Drawing.Point(4, 33);
            this.tabPage_PressureSensing.Name = "tabPage_PressureSensing";
            this.tabPage_PressureSensing.Size = new System.Drawing.Size(762, 447);
            this.tabPage_PressureSensing.TabIndex = 11;
            this.tabPage_PressureSensing.Text = "Pressure Sensing";
            // 
            // checkBox_PressureSensing_OS
            // 
            this.checkBox_PressureSensing_OS.AutoSize = true;
            this.checkBox_PressureSensing_OS.Location = new System.Drawing.Point(585, ZXY200_PALM_REJECT_LIMIT_LOW);
            this.checkBox_PressureSensing_OS.Name = "checkBox_PressureSensing_OS";
            this.checkBox_PressureSensing_OS.Size = new System.Drawing.Size(15, 14);
            this.checkBox_PressureSensing_OS.TabIndex = 63;
            this.checkBox_PressureSensing_OS.UseVisualStyleBackColor = true;
            this.checkBox_PressureSensing_OS.CheckedChanged += new System.EventHandler(this.checkBox_PressureSensing_OS_CheckedChanged);
            // 
            // button_PressureSensing_OS
            // 
            this.button_PressureSensing_OS.Location = new System.Drawing.Point(389, ZXY200_SENSITIVITY_LIMIT_LOW);
            this.button_PressureSensing_OS.Name = "button_PressureSensing_OS";
            this.button_PressureSensing_OS.Size = new System.Drawing.Size(249, 63);
            this.button_PressureSensing_OS.TabIndex = 62;
            this.button_PressureSensing_OS.Text = "Pressure Sensing (OS)";
            this.button_PressureSensing_OS.UseVisualStyleBackColor = true;
            this.button_PressureSensing_OS.Click += new System.EventHandler(this.button_PressureSensing_OS_Click);
            // 
            // checkBox_PressureSensing_APP
            // 
            this.checkBox_PressureSensing_APP.AutoSize = true;
            this.checkBox_PressureSensing_APP.Location = new System.Drawing.Point(170, ZXY200_PALM_REJECT_LIMIT_LOW);
            this.checkBox_PressureSensing_APP.Name = "checkBox_PressureSensing_APP";
            this.checkBox_PressureSensing_APP.Size = new System.Drawing.Size(15, 14);
            this.checkBox_PressureSensing_APP.TabIndex = 61;
            this.checkBox_PressureSensing_APP.UseVisualStyleBackColor = true;
            this.checkBox_PressureSensing_APP.CheckedChanged += new System.EventHandler(this.checkBox_PressureSensing_APP_CheckedChanged);
            // 
            // button_PressureSensing_APP
            // 
            this.button_PressureSensing_APP.Location = new System.Drawing.Point(134, ZXY200_SENSITIVITY_LIMIT_LOW);
            this.button_PressureSensing_APP.Name = "button_PressureSensing_APP";
            this.button_PressureSensing_APP.Size = new System.Drawing.Size(249, 63);
            this.button_PressureSensing_APP.TabIndex = 60;
            this.button_PressureSensing_APP.Text = "Pressure Sensing (APP)";
            this.button_PressureSensing_APP.UseVisualStyleBackColor = true;
            this.button_PressureSensing_APP.Click += new System.EventHandler(this.button_PressureSensing_APP_Click);
            // 
            // label_PressureScaling
            // 
            this.label_PressureScaling.AutoSize = true;
            this.label_PressureScaling.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PressureScaling.ForeColor = System.Drawing.Color.Green;
            this.label_PressureScaling.Location = new System.Drawing.Point(319, 274);
            this.label_PressureScaling.Name = "label_PressureScaling";
            this.label_PressureScaling.Size = new System.Drawing.Size(122, 13);
            this.label_PressureScaling.TabIndex = 59;
            this.label_PressureScaling.Text = "Pressure Scaling: xx";
            this.label_PressureScaling.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button_PressureScaling_Increase
            // 
            this.button_PressureScaling_Increase.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_PressureScaling_Increase.Location = new System.Drawing.Point(572, 224);
            this.button_PressureScaling_Increase.Name = "button_PressureScaling_Increase";
            this.button_PressureScaling_Increase.Size = new System.Drawing.Size(63, 63);
            this.button_PressureScaling_Increase.TabIndex = 56;
            this.button_PressureScaling_Increase.Text = "+";
            this.button_PressureScaling_Increase.UseVisualStyleBackColor = true;
            this.button_PressureScaling_Increase.Click += new System.EventHandler(this.button_PressureScaling_Increase_Click);
            // 
            // trackBar_PressureScaling
            // 
            this.trackBar_PressureScaling.BackColor = System.Drawing.Color.White;
            this.trackBar_PressureScaling.Location = new System.Drawing.Point(194, 242);
            this.trackBar_PressureScaling.Maximum = 10000;
            this.trackBar_PressureScaling.Minimum = 1;
            this.trackBar_PressureScaling.Name = "trackBar_PressureScaling";
            this.trackBar_PressureScaling.Size = new System.Drawing.Size(372, 45);
            this.trackBar_PressureScaling.TabIndex = 54;
            this.trackBar_PressureScaling.Value = 19;
            this.trackBar_PressureScaling.Scroll += new System.EventHandler(this.trackBar_PressureScaling_Scroll);
            this.trackBar_PressureScaling.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_PressureScaling_MouseUp);
            // 
            // button_PressureScaling_Decrease
            // 
            this.button_PressureScaling_Decrease.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_PressureScaling_Decrease.Location = new System.Drawing.Point(125, 224);
            this.button_PressureScaling_Decrease.Name = "button_PressureScaling_Decrease";
            this.button_PressureScaling_Decrease.Size = new System.Drawing.Size(63, 63);
            this.button_PressureScaling_Decrease.TabIndex = 53;
            this.button_PressureScaling_Decrease.Text = "-";
            this.button_PressureScaling_Decrease.UseVisualStyleBackColor = true;
            this.button_PressureScaling_Decrease.Click += new System.EventHandler(this.button_PressureScaling_Decrease_Click);
            // 
            // label_PressureSmoothing
            // 
            this.label_PressureSmoothing.AutoSize = true;
            this.label_PressureSmoothing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PressureSmoothing.ForeColor = System.Drawing.Color.Green;
            this.label_PressureSmoothing.Location = new System.Drawing.Point(308, 110);
            this.label_PressureSmoothing.Name = "label_PressureSmoothing";
            this.label_PressureSmoothing.Size = new System.Drawing.Size(145, 13);
            this.label_PressureSmoothing.TabIndex = 55;
            this.label_PressureSmoothing.Text = "Pressure Smoothing: xxx";
            this.label_PressureSmoothing.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar_PressureSignal
            // 
            this.progressBar_PressureSignal.Location = new System.Drawing.Point(125, 191);
            this.progressBar_PressureSignal.MarqueeAnimationSpeed = 1;
            this.progressBar_PressureSignal.Maximum = 1024;
            this.progressBar_PressureSignal.Name = "progressBar_PressureSignal";
            this.progressBar_PressureSignal.Size = new System.Drawing.Size(510, 20);
            this.progressBar_PressureSignal.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar_PressureSignal.TabIndex = 57;
            // 
            // button_PressureSmoothing_Increase
            // 
            this.button_PressureSmoothing_Increase.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_PressureSmoothing_Increase.Location = new System.Drawing.Point(572, 120);
            this.button_PressureSmoothing_Increase.Name = "button_PressureSmoothing_Increase";
            this.button_PressureSmoothing_Increase.Size = new System.Drawing.Size(63, 63);
            this.button_PressureSmoothing_Increase.TabIndex = 52;
            this.button_PressureSmoothing_Increase.Text = "+";
            this.button_PressureSmoothing_Increase.UseVisualStyleBackColor = true;
            this.button_PressureSmoothing_Increase.Click += new System.EventHandler(this.button_PressureSmoothing_Increase_Click);
            // 
            // trackBar_PressureSmoothing
            // 
            this.trackBar_PressureSmoothing.BackColor = System.Drawing.Color.White;
            this.trackBar_PressureSmoothing.Location = new System.Drawing.Point(194, 126);
            this.trackBar_PressureSmoothing.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
            this.trackBar_PressureSmoothing.Name = "trackBar_PressureSmoothing";
            this.trackBar_PressureSmoothing.Size = new System.Drawing.Size(372, 45);
            this.trackBar_PressureSmoothing.TabIndex = 51;
            this.trackBar_PressureSmoothing.Value = 21;
            this.trackBar_PressureSmoothing.Scroll += new System.EventHandler(this.trackBar_PressureSmoothing_Scroll);
            this.trackBar_PressureSmoothing.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_PressureSmoothing_MouseUp);
            // 
            // label_PressureSignal
            // 
            this.label_PressureSignal.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.label_PressureSignal.AutoSize = true;
            this.label_PressureSignal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PressureSignal.ForeColor = System.Drawing.Color.Green;
            this.label_PressureSignal.Location = new System.Drawing.Point(324, 176);
            this.label_PressureSignal.Name = "label_PressureSignal";
            this.label_PressureSignal.Size = new System.Drawing.Size(113, 13);
            this.label_PressureSignal.TabIndex = 58;
            this.label_PressureSignal.Text = "Signal Level: 0000";
            this.label_PressureSignal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button_PressureSmoothing_Decrease
            // 
            this.button_PressureSmoothing_Decrease.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_PressureSmoothing_Decrease.Location = new System.Drawing.Point(125, 120);
            this.button_PressureSmoothing_Decrease.Name = "button_PressureSmoothing_Decrease";
            this.button_PressureSmoothing_Decrease.Size = new System.Drawing.Size(63, 63);
            this.button_PressureSmoothing_Decrease.TabIndex = ZXY200_PALM_REJECT_LIMIT_LOW;
            this.button_PressureSmoothing_Decrease.Text = "-";
            this.button_PressureSmoothing_Decrease.UseVisualStyleBackColor = true;
            this.button_PressureSmoothing_Decrease.Click += new System.EventHandler(this.button_PressureSmoothing_Decrease_Click);
            // 
            // tabPage_ActiveArea
            // 
            this.tabPage_ActiveArea.AutoScroll = true;
            this.tabPage_ActiveArea.BackColor = System.Drawing.Color.White;
            this.tabPage_ActiveArea.Controls.Add(this.label_P2_Y);
            this.tabPage_ActiveArea.Controls.Add(this.label_P2_X);
            this.tabPage_ActiveArea.Controls.Add(this.label_P1_Y);
            this.tabPage_ActiveArea.Controls.Add(this.label_P1_X);
            this.tabPage_ActiveArea.Controls.Add(this.numericUpDown_ActiveArea_BR_Y);
            this.tabPage_ActiveArea.Controls.Add(this.numericUpDown_ActiveArea_BR_X);
            this.tabPage_ActiveArea.Controls.Add(this.numericUpDown_ActiveArea_TL_Y);
            this.tabPage_ActiveArea.Controls.Add(this.label_ActiveArea_Instruction);
            this.tabPage_ActiveArea.Controls.Add(this.listBox_ActiveArea);
            this.tabPage_ActiveArea.Controls.Add(this.numericUpDown_ActiveArea_TL_X);
            this.tabPage_ActiveArea.Controls.Add(this.panel_ActiveArea_Bezel_Outer);
            this.tabPage_ActiveArea.Location = new System.Drawing.Point(4, 33);
            this.tabPage_ActiveArea.Name = "tabPage_ActiveArea";
            this.tabPage_ActiveArea.Size = new System.Drawing.Size(762, 447);
            this.tabPage_ActiveArea.TabIndex = 10;
            this.tabPage_ActiveArea.Text = "Active Area";
            // 
            // label_P2_Y
            // 
            this.label_P2_Y.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_P2_Y.Location = new System.Drawing.Point(655, 330);
            this.label_P2_Y.Name = "label_P2_Y";
            this.label_P2_Y.Size = new System.Drawing.Size(70, 29);
            this.label_P2_Y.TabIndex = 14;
            this.label_P2_Y.Text = "P2.Y";
            this.label_P2_Y.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_P2_X
            // 
            this.label_P2_X.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_P2_X.Location = new System.Drawing.Point(545, 330);
            this.label_P2_X.Name = "label_P2_X";
            this.label_P2_X.Size = new System.Drawing.Size(70, 29);
            this.label_P2_X.TabIndex = 13;
            this.label_P2_X.Text = "P2.X";
            this.label_P2_X.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_P1_Y
            // 
            this.label_P1_Y.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_P1_Y.Location = new System.Drawing.Point(315, 330);
            this.label_P1_Y.Name = "label_P1_Y";
            this.label_P1_Y.Size = new System.Drawing.Size(70, 29);
            this.label_P1_Y.TabIndex = 12;
            this.label_P1_Y.Text = "P1.Y";
            this.label_P1_Y.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_P1_X
            // 
            this.label_P1_X.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_P1_X.Location = new System.Drawing.Point(205, 330);
            this.label_P1_X.Name = "label_P1_X";
            this.label_P1_X.Size = new System.Drawing.Size(70, 29);
            this.label_P1_X.TabIndex = 11;
            this.label_P1_X.Text = "P1.X";
            this.label_P1_X.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numericUpDown_ActiveArea_BR_Y
            // 
            this.numericUpDown_ActiveArea_BR_Y.Location = new System.Drawing.Point(655, 358);
            this.numericUpDown_ActiveArea_BR_Y.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_BR_Y.Name = "numericUpDown_ActiveArea_BR_Y";
            this.numericUpDown_ActiveArea_BR_Y.Size = new System.Drawing.Size(70, ZXY200_SENSITIVITY_LIMIT_LOW);
            this.numericUpDown_ActiveArea_BR_Y.TabIndex = 4;
            this.numericUpDown_ActiveArea_BR_Y.Value = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_BR_Y.ValueChanged += new System.EventHandler(this.numericUpDown_ActiveArea_BR_Y_ValueChanged);
            // 
            // numericUpDown_ActiveArea_BR_X
            // 
            this.numericUpDown_ActiveArea_BR_X.Location = new System.Drawing.Point(545, 358);
            this.numericUpDown_ActiveArea_BR_X.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_BR_X.Name = "numericUpDown_ActiveArea_BR_X";
            this.numericUpDown_ActiveArea_BR_X.Size = new System.Drawing.Size(70, ZXY200_SENSITIVITY_LIMIT_LOW);
            this.numericUpDown_ActiveArea_BR_X.TabIndex = 3;
            this.numericUpDown_ActiveArea_BR_X.Value = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_BR_X.ValueChanged += new System.EventHandler(this.numericUpDown_ActiveArea_BR_X_ValueChanged);
            // 
            // numericUpDown_ActiveArea_TL_Y
            // 
            this.numericUpDown_ActiveArea_TL_Y.Location = new System.Drawing.Point(315, 358);
            this.numericUpDown_ActiveArea_TL_Y.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_TL_Y.Name = "numericUpDown_ActiveArea_TL_Y";
            this.numericUpDown_ActiveArea_TL_Y.Size = new System.Drawing.Size(70, ZXY200_SENSITIVITY_LIMIT_LOW);
            this.numericUpDown_ActiveArea_TL_Y.TabIndex = 2;
            this.numericUpDown_ActiveArea_TL_Y.ValueChanged += new System.EventHandler(this.numericUpDown_ActiveArea_TL_Y_ValueChanged);
            // 
            // label_ActiveArea_Instruction
            // 
            this.label_ActiveArea_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_ActiveArea_Instruction.Location = new System.Drawing.Point(9, 295);
            this.label_ActiveArea_Instruction.Name = "label_ActiveArea_Instruction";
            this.label_ActiveArea_Instruction.Size = new System.Drawing.Size(177, 92);
            this.label_ActiveArea_Instruction.TabIndex = 10;
            this.label_ActiveArea_Instruction.Text = "Select points P1 and P2 (using a Virtual Desktop of 4095 x 4095) to define the Ac" +
    "tive Area of the touch sensor ";
            // 
            // listBox_ActiveArea
            // 
            this.listBox_ActiveArea.FormattingEnabled = true;
            this.listBox_ActiveArea.ItemHeight = 17;
            this.listBox_ActiveArea.Items.AddRange(new object[] {
            "Full Sensor",
            "Left Half",
            "Top Half",
            "Right Half",
            "Bottom Half"});
            this.listBox_ActiveArea.Location = new System.Drawing.Point(85, 5);
            this.listBox_ActiveArea.Name = "listBox_ActiveArea";
            this.listBox_ActiveArea.Size = new System.Drawing.Size(101, 106);
            this.listBox_ActiveArea.TabIndex = 0;
            this.listBox_ActiveArea.SelectedIndexChanged += new System.EventHandler(this.listBox_ActiveArea_SelectedIndexChanged);
            // 
            // numericUpDown_ActiveArea_TL_X
            // 
            this.numericUpDown_ActiveArea_TL_X.Location = new System.Drawing.Point(205, 358);
            this.numericUpDown_ActiveArea_TL_X.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_TL_X.Name = "numericUpDown_ActiveArea_TL_X";
            this.numericUpDown_ActiveArea_TL_X.Size = new System.Drawing.Size(70, ZXY200_SENSITIVITY_LIMIT_LOW);
            this.numericUpDown_ActiveArea_TL_X.TabIndex = 1;
            this.numericUpDown_ActiveArea_TL_X.ValueChanged += new System.EventHandler(this.numericUpDown_ActiveArea_TL_X_ValueChanged);
            // 
            // panel_ActiveArea_Bezel_Outer
            // 
            this.panel_ActiveArea_Bezel_Outer.BackColor = System.Drawing.Color.Black;
            this.panel_ActiveArea_Bezel_Outer.Controls.Add(this.panel_ActiveArea_Bezel_Inner);
            this.panel_ActiveArea_Bezel_Outer.Location = new System.Drawing.Point(190, 5);
            this.panel_ActiveArea_Bezel_Outer.Name = "panel_ActiveArea_Bezel_Outer";
            this.panel_ActiveArea_Bezel_Outer.Size = new System.Drawing.Size(542, 318);
            this.panel_ActiveArea_Bezel_Outer.TabIndex = 0;
            // 
            // panel_ActiveArea_Bezel_Inner
            // 
            this.panel_ActiveArea_Bezel_Inner.BackColor = System.Drawing.Color.Black;
            this.panel_ActiveArea_Bezel_Inner.Location = new System.Drawing.Point(15, 15);
            this.panel_ActiveArea_Bezel_Inner.Name = "panel_ActiveArea_Bezel_Inner";
            this.panel_ActiveArea_Bezel_Inner.Size = new System.Drawing.Size(512, 288);
            this.panel_ActiveArea_Bezel_Inner.TabIndex = 0;
            this.panel_ActiveArea_Bezel_Inner.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_ActiveArea_Bezel_Inner_Paint);
            // 
            // tabPage_TestSensor
            // 
            this.tabPage_TestSensor.AutoScroll = true;
            this.tabPage_TestSensor.BackColor = System.Drawing.Color.White;
            this.tabPage_TestSensor.Controls.Add(this.label_TestSensor_Warning2);
            this.tabPage_TestSensor.Controls.Add(this.button_TestSensor);
            this.tabPage_TestSensor.Controls.Add(this.label_TestSensor_Warning1);
            this.tabPage_TestSensor.Location = new System.Drawing.Point(4, 33);
            this.tabPage_TestSensor.Name = "tabPage_TestSensor";
            this.tabPage_TestSensor.Size = new System.Drawing.Size(762, 447);
            this.tabPage_TestSensor.TabIndex = 9;
            this.tabPage_TestSensor.Text = "Test Sensor";
            // 
            // label_TestSensor_Warning2
            // 
            this.label_TestSensor_Warning2.AutoSize = true;
            this.label_TestSensor_Warning2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_TestSensor_Warning2.ForeColor = System.Drawing.Color.Red;
            this.label_TestSensor_Warning2.Location = new System.Drawing.Point(180, 105);
            this.label_TestSensor_Warning2.Name = "label_TestSensor_Warning2";
            this.label_TestSensor_Warning2.Size = new System.Drawing.Size(75, 17);
            this.label_TestSensor_Warning2.TabIndex = 23;
            this.label_TestSensor_Warning2.Text = "WARNING:";
            // 
            // label_TestSensor_Warning1
            // 
            this.label_TestSensor_Warning1.AutoSize = true;
            this.label_TestSensor_Warning1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_TestSensor_Warning1.Location = new System.Drawing.Point(181, 48);
            this.label_TestSensor_Warning1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label_TestSensor_Warning1.Name = "label_TestSensor_Warning1";
            this.label_TestSensor_Warning1.Size = new System.Drawing.Size(430, 119);
            this.label_TestSensor_Warning1.TabIndex = 0;
            this.label_TestSensor_Warning1.Text = resources.GetString("label_TestSensor_Warning1.Text");
            this.label_TestSensor_Warning1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPage_InstallWizard
            // 
            this.tabPage_InstallWizard.AutoScroll = true;
            this.tabPage_InstallWizard.BackColor = System.Drawing.Color.Black;
            this.tabPage_InstallWizard.Controls.Add(this.panel_InstallWizard);
            this.tabPage_InstallWizard.Controls.Add(this.panel_IT_Document);
            this.tabPage_InstallWizard.Location = new System.Drawing.Point(4, 30);
            this.tabPage_InstallWizard.Name = "tabPage_InstallWizard";
            this.tabPage_InstallWizard.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_InstallWizard.Size = new System.Drawing.Size(776, 490);
            this.tabPage_InstallWizard.TabIndex = 8;
            this.tabPage_InstallWizard.Text = "Install Wizard";
            // 
            // panel_InstallWizard
            // 
            this.panel_InstallWizard.BackColor = System.Drawing.Color.White;
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step3_RunAsAdmin_Message);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step4_Instruction);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step4_Text);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step3_Instruction);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step2_Instruction);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step1_Instruction);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step3_Text);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step2_Text);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step1_Text);
            this.panel_InstallWizard.Controls.Add(this.button_InstallWizard_IntegrationTests);
            this.panel_InstallWizard.Controls.Add(this.button_InstallWizard_BasicSetup);
            this.panel_InstallWizard.Controls.Add(this.button_InstallWizard_Calibrate);
            this.panel_InstallWizard.Controls.Add(this.button_InstallWizard_TouchTest);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Welcome);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Arrow);
            this.panel_InstallWizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_InstallWizard.Location = new System.Drawing.Point(3, 69);
            this.panel_InstallWizard.Name = "panel_InstallWizard";
            this.panel_InstallWizard.Size = new System.Drawing.Size(770, 418);
            this.panel_InstallWizard.TabIndex = 1;
            // 
            // label_InstallWizard_Step3_RunAsAdmin_Message
            // 
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step3_RunAsAdmin_Message.ForeColor = System.Drawing.Color.Red;
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Location = new System.Drawing.Point(169, 213);
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Name = "label_InstallWizard_Step3_RunAsAdmin_Message";
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Size = new System.Drawing.Size(263, 69);
            this.label_InstallWizard_Step3_RunAsAdmin_Message.TabIndex = 79;
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Text = "Administrator access is required to use this feature. Close the application the" +
    "n right-click on SelsaRex.exe and select \"Run as administrator\".\r\n";
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Visible = false;
            // 
            // label_InstallWizard_Step4_Instruction
            // 
            this.label_InstallWizard_Step4_Instruction.AutoSize = true;
            this.label_InstallWizard_Step4_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step4_Instruction.Location = new System.Drawing.Point(169, 282);
            this.label_InstallWizard_Step4_Instruction.Name = "label_InstallWizard_Step4_Instruction";
            this.label_InstallWizard_Step4_Instruction.Size = new System.Drawing.Size(241, 34);
            this.label_InstallWizard_Step4_Instruction.TabIndex = 78;
            this.label_InstallWizard_Step4_Instruction.Text = "Run Touch Test to verify the sensor and \r\ncontroller performance.";
            // 
            // label_InstallWizard_Step4_Text
            // 
            this.label_InstallWizard_Step4_Text.AutoSize = true;
            this.label_InstallWizard_Step4_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step4_Text.Location = new System.Drawing.Point(102, 282);
            this.label_InstallWizard_Step4_Text.Name = "label_InstallWizard_Step4_Text";
            this.label_InstallWizard_Step4_Text.Size = new System.Drawing.Size(57, 21);
            this.label_InstallWizard_Step4_Text.TabIndex = 4;
            this.label_InstallWizard_Step4_Text.Text = "Step 4";
            // 
            // label_InstallWizard_Step3_Instruction
            // 
            this.label_InstallWizard_Step3_Instruction.AutoSize = true;
            this.label_InstallWizard_Step3_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step3_Instruction.Location = new System.Drawing.Point(169, 213);
            this.label_InstallWizard_Step3_Instruction.Name = "label_InstallWizard_Step3_Instruction";
            this.label_InstallWizard_Step3_Instruction.Size = new System.Drawing.Size(234, 51);
            this.label_InstallWizard_Step3_Instruction.TabIndex = 76;
            this.label_InstallWizard_Step3_Instruction.Text = "Run Calibrate and follow the onscreen \r\ninstructions to calibrate the sensor to \r\n" +
    "the display.";
            // 
            // label_InstallWizard_Step2_Instruction
            // 
            this.label_InstallWizard_Step2_Instruction.AutoSize = true;
            this.label_InstallWizard_Step2_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step2_Instruction.Location = new System.Drawing.Point(169, 144);
            this.label_InstallWizard_Step2_Instruction.Name = "label_InstallWizard_Step2_Instruction";
            this.label_InstallWizard_Step2_Instruction.Size = new System.Drawing.Size(248, 51);
            this.label_InstallWizard_Step2_Instruction.TabIndex = 75;
            this.label_InstallWizard_Step2_Instruction.Text = "Run Basic Setup and follow the onscreen \r\ninstructions to configure sensitivity \r\n" +
    "and sensor orientation.\r\n";
            // 
            // label_InstallWizard_Step1_Instruction
            // 
            this.label_InstallWizard_Step1_Instruction.AutoSize = true;
            this.label_InstallWizard_Step1_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step1_Instruction.Location = new System.Drawing.Point(169, 75);
            this.label_InstallWizard_Step1_Instruction.Name = "label_InstallWizard_Step1_Instruction";
            this.label_InstallWizard_Step1_Instruction.Size = new System.Drawing.Size(207, 34);
            this.label_InstallWizard_Step1_Instruction.TabIndex = 74;
            this.label_InstallWizard_Step1_Instruction.Text = "Run Integration Tests to verify the \r\nsensor and controller integration.";
            // 
            // label_InstallWizard_Step3_Text
            // 
            this.label_InstallWizard_Step3_Text.AutoSize = true;
            this.label_InstallWizard_Step3_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step3_Text.Location = new System.Drawing.Point(102, 213);
            this.label_InstallWizard_Step3_Text.Name = "label_InstallWizard_Step3_Text";
            this.label_InstallWizard_Step3_Text.Size = new System.Drawing.Size(57, 21);
            this.label_InstallWizard_Step3_Text.TabIndex = 3;
            this.label_InstallWizard_Step3_Text.Text = "Step 3";
            // 
            // label_InstallWizard_Step2_Text
            // 
            this.label_InstallWizard_Step2_Text.AutoSize = true;
            this.label_InstallWizard_Step2_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step2_Text.Location = new System.Drawing.Point(102, 144);
            this.label_InstallWizard_Step2_Text.Name = "label_InstallWizard_Step2_Text";
            this.label_InstallWizard_Step2_Text.Size = new System.Drawing.Size(57, 21);
            this.label_InstallWizard_Step2_Text.TabIndex = 1;
            this.label_InstallWizard_Step2_Text.Text = "Step 2";
            // 
            // label_InstallWizard_Step1_Text
            // 
            this.label_InstallWizard_Step1_Text.AutoSize = true;
            this.label_InstallWizard_Step1_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step1_Text.Location = new System.Drawing.Point(102, 75);
            this.label_InstallWizard_Step1_Text.Name = "label_InstallWizard_Step1_Text";
            this.label_InstallWizard_Step1_Text.Size = new System.Drawing.Size(57, 21);
            this.label_InstallWizard_Step1_Text.TabIndex = 0;
            this.label_InstallWizard_Step1_Text.Text = "Step 1";
            // 
            // button_InstallWizard_IntegrationTests
            // 
            this.button_InstallWizard_IntegrationTests.Enabled = false;
            this.button_InstallWizard_IntegrationTests.Location = new System.Drawing.Point(438, 75);
            this.button_InstallWizard_IntegrationTests.Name = "button_InstallWizard_IntegrationTests";
            this.button_InstallWizard_IntegrationTests.Size = new System.Drawing.Size(157, 46);
            this.button_InstallWizard_IntegrationTests.TabIndex = 0;
            this.button_InstallWizard_IntegrationTests.Text = "1. Integration Tests";
            this.button_InstallWizard_IntegrationTests.UseVisualStyleBackColor = true;
            this.button_InstallWizard_IntegrationTests.Click += new System.EventHandler(this.button_InstallWizard_IntegrationTests_Click);
            // 
            // button_InstallWizard_BasicSetup
            // 
            this.button_InstallWizard_BasicSetup.Enabled = false;
            this.button_InstallWizard_BasicSetup.Location = new System.Drawing.Point(438, 144);
            this.button_InstallWizard_BasicSetup.Name = "button_InstallWizard_BasicSetup";
            this.button_InstallWizard_BasicSetup.Size = new System.Drawing.Size(157, 46);
            this.button_InstallWizard_BasicSetup.TabIndex = 1;
            this.button_InstallWizard_BasicSetup.Text = "2. Basic Setup";
            this.button_InstallWizard_BasicSetup.UseVisualStyleBackColor = true;
            this.button_InstallWizard_BasicSetup.Click += new System.EventHandler(this.button_InstallWizard_BasicSetup_Click);
            // 
            // button_InstallWizard_Calibrate
            // 
            this.button_InstallWizard_Calibrate.Enabled = false;
            this.button_InstallWizard_Calibrate.Location = new System.Drawing.Point(438, 213);
            this.button_InstallWizard_Calibrate.Name = "button_InstallWizard_Calibrate";
            this.button_InstallWizard_Calibrate.Size = new System.Drawing.Size(157, 46);
            this.button_InstallWizard_Calibrate.TabIndex = 2;
            this.button_InstallWizard_Calibrate.Text = "3. Calibrate";
            this.button_InstallWizard_Calibrate.UseVisualStyleBackColor = true;
            this.button_InstallWizard_Calibrate.Click += new System.EventHandler(this.button_InstallWizard_Calibrate_Click);
            // 
            // button_InstallWizard_TouchTest
            // 
            this.button_InstallWizard_TouchTest.Enabled = false;
            this.button_InstallWizard_TouchTest.Location = new System.Drawing.Point(438, 282);
            this.button_InstallWizard_TouchTest.Name = "button_InstallWizard_TouchTest";
            this.button_InstallWizard_TouchTest.Size = new System.Drawing.Size(157, 46);
            this.button_InstallWizard_TouchTest.TabIndex = 3;
            this.button_InstallWizard_TouchTest.Text = "4. Touch Test";
            this.button_InstallWizard_TouchTest.UseVisualStyleBackColor = true;
            this.button_InstallWizard_TouchTest.Click += new System.EventHandler(this.button_InstallWizard_TouchTest_Click);
            // 
            // label_InstallWizard_Welcome
            // 
            this.label_InstallWizard_Welcome.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Welcome.ForeColor = System.Drawing.Color.Black;
            this.label_InstallWizard_Welcome.Location = new System.Drawing.Point(87, 33);
            this.label_InstallWizard_Welcome.Name = "label_InstallWizard_Welcome";
            this.label_InstallWizard_Welcome.Size = new System.Drawing.Size(588, 39);
            this.label_InstallWizard_Welcome.TabIndex = 0;
            this.label_InstallWizard_Welcome.Text = "Follow the steps below to configure the sensor and controller";
            this.label_InstallWizard_Welcome.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_InstallWizard_Arrow
            // 
            this.label_InstallWizard_Arrow.Image = global::WelleRel.Properties.Resources.prog_arrow;
            this.label_InstallWizard_Arrow.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.label_InstallWizard_Arrow.Location = new System.Drawing.Point(615, 15);
            this.label_InstallWizard_Arrow.Name = "label_InstallWizard_Arrow";
            this.label_InstallWizard_Arrow.Size = new System.Drawing.Size(60, 297);
            this.label_InstallWizard_Arrow.TabIndex = 70;
            // 
            // panel_IT_Document
            // 
            this.panel_IT_Document.BackColor = System.Drawing.Color.White;
            this.panel_IT_Document.Controls.Add(this.Button_IT_Guide);
            this.panel_IT_Document.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_IT_Document.Location = new System.Drawing.Point(3, 3);
            this.panel_IT_Document.Name = "panel_IT_Document";
            this.panel_IT_Document.Size = new System.Drawing.Size(770, 66);
            this.panel_IT_Document.TabIndex = 82;
            // 
            // Button_IT_Guide
            // 
            this.Button_IT_Guide.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_IT_Guide.Location = new System.Drawing.Point(438, 15);
            this.Button_IT_Guide.Name = "Button_IT_Guide";
            this.Button_IT_Guide.Size = new System.Drawing.Size(157, 46);
            this.Button_IT_Guide.TabIndex = 80;
            this.Button_IT_Guide.Text = "Integration Guide";
            this.Button_IT_Guide.UseVisualStyleBackColor = true;
            this.Button_IT_Guide.Click += new System.EventHandler(this.button_itguide_Click);
            // 
            // tabPage_MultiDisplaySettings
            // 
            this.tabPage_MultiDisplaySettings.Controls.Add(this.panel_MultiDisplayWizard);
            this.tabPage_MultiDisplaySettings.Location = new System.Drawing.Point(4, 30);
            this.tabPage_MultiDisplaySettings.Name = "tabPage_MultiDisplaySettings";
            this.tabPage_MultiDisplaySettings.Size = new System.Drawing.Size(776, 490);
            this.tabPage_MultiDisplaySettings.TabIndex = 9;
            this.tabPage_MultiDisplaySettings.Text = "Multi-Display";
            this.tabPage_MultiDisplaySettings.UseVisualStyleBackColor = true;
            // 
            // panel_MultiDisplayWizard
            // 
            this.panel_MultiDisplayWizard.Controls.Add(this.label_Arrow);
            this.panel_MultiDisplayWizard.Controls.Add(this.label_MultiDisplay_OR_Text);
            this.panel_MultiDisplayWizard.Controls.Add(this.label_MultiDisplay_Step1_Instruction_ManualSetup);
            this.panel_MultiDisplayWizard.Controls.Add(this.label_MultiDisplay_Step2_Instruction);
            this.panel_MultiDisplayWizard.Controls.Add(this.label_MultiDisplay_Step1_Instruction_WindowsSetup);
            this.panel_MultiDisplayWizard.Controls.Add(this.label_MultiDisplay_Step2_Text);
            this.panel_MultiDisplayWizard.Controls.Add(this.label_MultiDisplay_Step1_Text);
            this.panel_MultiDisplayWizard.Controls.Add(this.button_WindowsDisplaySetup);
            this.panel_MultiDisplayWizard.Controls.Add(this.button_MultiDisplay_Verify);
            this.panel_MultiDisplayWizard.Controls.Add(this.button_MultiDisplay_ManualSetup);
            this.panel_MultiDisplayWizard.Controls.Add(this.label_MultiDisplay_Welcome);
            this.panel_MultiDisplayWizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_MultiDisplayWizard.Location = new System.Drawing.Point(0, 0);
            this.panel_MultiDisplayWizard.Name = "panel_MultiDisplayWizard";
            this.panel_MultiDisplayWizard.Size = new System.Drawing.Size(776, 490);
            this.panel_MultiDisplayWizard.TabIndex = 0;
            // 
            // label_Arrow
            // 
            this.label_Arrow.Image = global::WelleRel.Properties.Resources.prog_arrow;
            this.label_Arrow.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.label_Arrow.Location = new System.Drawing.Point(594, ZXY200_PALM_REJECT_LIMIT_LOW);
            this.label_Arrow.Name = "label_Arrow";
            this.label_Arrow.Size = new System.Drawing.Size(60, 297);
            this.label_Arrow.TabIndex = 95;
            // 
            // label_MultiDisplay_OR_Text
            // 
            this.label_MultiDisplay_OR_Text.AutoSize = true;
            this.label_MultiDisplay_OR_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_OR_Text.Location = new System.Drawing.Point(118, 227);
            this.label_MultiDisplay_OR_Text.Name = "label_MultiDisplay_OR_Text";
            this.label_MultiDisplay_OR_Text.Size = new System.Drawing.Size(32, 21);
            this.label_MultiDisplay_OR_Text.TabIndex = 94;
            this.label_MultiDisplay_OR_Text.Text = "OR";
            // 
            // label_MultiDisplay_Step1_Instruction_ManualSetup
            // 
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.Location = new System.Drawing.Point(148, 248);
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.Name = "label_MultiDisplay_Step1_Instruction_ManualSetup";
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.Size = new System.Drawing.Size(263, 51);
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.TabIndex = 93;
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.Text = "Advanced Users can press the \"Manual Setup\" button.";
            // 
            // label_MultiDisplay_Step2_Instruction
            // 
            this.label_MultiDisplay_Step2_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Step2_Instruction.Location = new System.Drawing.Point(148, 317);
            this.label_MultiDisplay_Step2_Instruction.Name = "label_MultiDisplay_Step2_Instruction";
            this.label_MultiDisplay_Step2_Instruction.Size = new System.Drawing.Size(263, 51);
            this.label_MultiDisplay_Step2_Instruction.TabIndex = 92;
            this.label_MultiDisplay_Step2_Instruction.Text = "Press the \"Verify\" button to review the current assignment.";
            // 
            // label_MultiDisplay_Step1_Instruction_WindowsSetup
            // 
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.Location = new System.Drawing.Point(148, 110);
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.Name = "label_MultiDisplay_Step1_Instruction_WindowsSetup";
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.Size = new System.Drawing.Size(263, 189);
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.TabIndex = 91;
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.Text = resources.GetString("label_MultiDisplay_Step1_Instruction_WindowsSetup.Text");
            // 
            // label_MultiDisplay_Step2_Text
            // 
            this.label_MultiDisplay_Step2_Text.AutoSize = true;
            this.label_MultiDisplay_Step2_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Step2_Text.Location = new System.Drawing.Point(81, 317);
            this.label_MultiDisplay_Step2_Text.Name = "label_MultiDisplay_Step2_Text";
            this.label_MultiDisplay_Step2_Text.Size = new System.Drawing.Size(57, 21);
            this.label_MultiDisplay_Step2_Text.TabIndex = 90;
            this.label_MultiDisplay_Step2_Text.Text = "Step 2";
            // 
            // label_MultiDisplay_Step1_Text
            // 
            this.label_MultiDisplay_Step1_Text.AutoSize = true;
            this.label_MultiDisplay_Step1_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Step1_Text.Location = new System.Drawing.Point(81, 110);
            this.label_MultiDisplay_Step1_Text.Name = "label_MultiDisplay_Step1_Text";
            this.label_MultiDisplay_Step1_Text.Size = new System.Drawing.Size(57, 21);
            this.label_MultiDisplay_Step1_Text.TabIndex = 89;
            this.label_MultiDisplay_Step1_Text.Text = "Step 1";
            // 
            // button_WindowsDisplaySetup
            // 
            this.button_WindowsDisplaySetup.Enabled = false;
            this.button_WindowsDisplaySetup.Location = new System.Drawing.Point(417, 110);
            this.button_WindowsDisplaySetup.Name = "button_WindowsDisplaySetup";
            this.button_WindowsDisplaySetup.Size = new System.Drawing.Size(157, 51);
            this.button_WindowsDisplaySetup.TabIndex = 77;
            this.button_WindowsDisplaySetup.Text = "Windows Setup";
            this.button_WindowsDisplaySetup.UseVisualStyleBackColor = true;
            this.button_WindowsDisplaySetup.Click += new System.EventHandler(this.button_WindowsDisplaySetup_Click);
            // 
            // button_MultiDisplay_Verify
            // 
            this.button_MultiDisplay_Verify.Enabled = false;
            this.button_MultiDisplay_Verify.Location = new System.Drawing.Point(417, 317);
            this.button_MultiDisplay_Verify.Name = "button_MultiDisplay_Verify";
            this.button_MultiDisplay_Verify.Size = new System.Drawing.Size(157, 51);
            this.button_MultiDisplay_Verify.TabIndex = 88;
            this.button_MultiDisplay_Verify.Text = "Verify";
            this.button_MultiDisplay_Verify.UseVisualStyleBackColor = true;
            this.button_MultiDisplay_Verify.Click += new System.EventHandler(this.button_MultiDisplay_IdentifyDisplay_Click);
            // 
            // button_MultiDisplay_ManualSetup
            // 
            this.button_MultiDisplay_ManualSetup.Enabled = false;
            this.button_MultiDisplay_ManualSetup.Location = new System.Drawing.Point(417, 248);
            this.button_MultiDisplay_ManualSetup.Name = "button_MultiDisplay_ManualSetup";
            this.button_MultiDisplay_ManualSetup.Size = new System.Drawing.Size(157, 51);
            this.button_MultiDisplay_ManualSetup.TabIndex = 82;
            this.button_MultiDisplay_ManualSetup.Text = "Manual Setup";
            this.button_MultiDisplay_ManualSetup.UseVisualStyleBackColor = true;
            this.button_MultiDisplay_ManualSetup.Click += new System.EventHandler(this.button_MultiDisplay_ManualSetup_Click);
            // 
            // label_MultiDisplay_Welcome
            // 
            this.label_MultiDisplay_Welcome.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Welcome.ForeColor = System.Drawing.Color.Black;
            this.label_MultiDisplay_Welcome.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_MultiDisplay_Welcome.Location = new System.Drawing.Point(67, 43);
            this.label_MultiDisplay_Welcome.Name = "label_MultiDisplay_Welcome";
            this.label_MultiDisplay_Welcome.Size = new System.Drawing.Size(588, 64);
            this.label_MultiDisplay_Welcome.TabIndex = 78;
            this.label_MultiDisplay_Welcome.Text = "To assign each display to a touch controller...\r\n\r\n\r\n";
            this.label_MultiDisplay_Welcome.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tabControl_Main
            // 
            this.tabControl_Main.Controls.Add(this.tabPage_MultiDisplaySettings);
            this.tabControl_Main.Controls.Add(this.tabPage_MultiSensor);
            this.tabControl_Main.Controls.Add(this.tabPage_InstallWizard);
            this.tabControl_Main.Controls.Add(this.tabPage_ManualSetup);
            this.tabControl_Main.Controls.Add(this.tabPage_FirmwareUpdate);
            this.tabControl_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_Main.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl_Main.Location = new System.Drawing.Point(0, 0);
            this.tabControl_Main.Multiline = true;
            this.tabControl_Main.Name = "tabControl_Main";
            this.tabControl_Main.SelectedIndex = 0;
            this.tabControl_Main.Size = new System.Drawing.Size(784, 524);
            this.tabControl_Main.TabIndex = 0;
            this.tabControl_Main.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            this.tabControl_Main.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabMain_Selecting);
            this.tabControl_Main.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControlMain_KeyDown);
            this.tabControl_Main.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tabMain_KeyUp);
            // 
            // tabPage_MultiSensor
            // 
            this.tabPage_MultiSensor.Controls.Add(this.panel_MultiSensor_Portrait);
            this.tabPage_MultiSensor.Controls.Add(this.button_MultiSensor_Apply);
            this.tabPage_MultiSensor.Controls.Add(this.panel_MultiSensor_Landscape);
            this.tabPage_MultiSensor.Controls.Add(this.comboBox_MultiSensor_Options);
            this.tabPage_MultiSensor.Controls.Add(this.label_MultiSensor_Instruction);
            this.tabPage_MultiSensor.Location = new System.Drawing.Point(4, 30);
            this.tabPage_MultiSensor.Name = "tabPage_MultiSensor";
            this.tabPage_MultiSensor.Size = new System.Drawing.Size(776, 490);
            this.tabPage_MultiSensor.TabIndex = 10;
            this.tabPage_MultiSensor.Text = "Multi-Sensor";
            this.tabPage_MultiSensor.UseVisualStyleBackColor = true;
            // 
            // panel_MultiSensor_Portrait
            // 
            this.panel_MultiSensor_Portrait.BackColor = System.Drawing.Color.LightGray;
            this.panel_MultiSensor_Portrait.Location = new System.Drawing.Point(400, ZXY110_PALM_REJECT_LIMIT_HIGH);
            this.panel_MultiSensor_Portrait.Name = "panel_MultiSensor_Portrait";
            this.panel_MultiSensor_Portrait.Size = new System.Drawing.Size(360, 360);
            this.panel_MultiSensor_Portrait.TabIndex = 4;
            this.panel_MultiSensor_Portrait.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_MultiSensor_Portrait_Paint);
            // 
            // button_MultiSensor_Apply
            // 
            this.button_MultiSensor_Apply.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_MultiSensor_Apply.Enabled = false;
            this.button_MultiSensor_Apply.Location = new System.Drawing.Point(544, 45);
            this.button_MultiSensor_Apply.Name = "button_MultiSensor_Apply";
            this.button_MultiSensor_Apply.Size = new System.Drawing.Size(ZXY110_PALM_REJECT_LIMIT_HIGH, 31);
            this.button_MultiSensor_Apply.TabIndex = 2;
            this.button_MultiSensor_Apply.Text = "Apply";
            this.button_MultiSensor_Apply.UseVisualStyleBackColor = true;
            this.button_MultiSensor_Apply.Click += new System.EventHandler(this.button_MultiSensor_Apply_Click);
            // 
            // panel_MultiSensor_Landscape
            // 
            this.panel_MultiSensor_Landscape.BackColor = System.Drawing.Color.LightGray;
            this.panel_MultiSensor_Landscape.Location = new System.Drawing.Point(16, ZXY110_PALM_REJECT_LIMIT_HIGH);
            this.panel_MultiSensor_Landscape.Name = "panel_MultiSensor_Landscape";
            this.panel_MultiSensor_Landscape.Size = new System.Drawing.Size(360, 360);
            this.panel_MultiSensor_Landscape.TabIndex = 3;
            this.panel_MultiSensor_Landscape.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_MultiSensor_Landscape_Paint);
            // 
            // comboBox_MultiSensor_Options
            // 
            this.comboBox_MultiSensor_Options.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_MultiSensor_Options.Font = new System.Drawing.Font("Courier New", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBox_MultiSensor_Options.FormattingEnabled = true;
            this.comboBox_MultiSensor_Options.Location = new System.Drawing.Point(276, 47);
            this.comboBox_MultiSensor_Options.Name = "comboBox_MultiSensor_Options";
            this.comboBox_MultiSensor_Options.Size = new System.Drawing.Size(230, 31);
            this.comboBox_MultiSensor_Options.TabIndex = 1;
            this.comboBox_MultiSensor_Options.SelectedValueChanged += new System.EventHandler(this.comboBox_MultiSensor_Options_SelectedValueChanged);
            // 
            // label_MultiSensor_Instruction
            // 
            this.label_MultiSensor_Instruction.AutoSize = true;
            this.label_MultiSensor_Instruction.Location = new System.Drawing.Point(133, 20);
            this.label_MultiSensor_Instruction.Name = "label_MultiSensor_Instruction";
            this.label_MultiSensor_Instruction.Size = new System.Drawing.Size(511, 21);
            this.label_MultiSensor_Instruction.TabIndex = 0;
            this.label_MultiSensor_Instruction.Text = "Select your multi-sensor layout from the drop-down list and press Apply";
            this.label_MultiSensor_Instruction.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // WelleRel_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.tabControl_Main);
            this.Controls.Add(this.label_SelectDevice);
            this.Controls.Add(this.panel_BottomPanel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 600);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "WelleRel_Form";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelsaRex";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WelleRel_Form_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WelleRel_Form_FormClosed);
            this.Load += new System.EventHandler(this.WelleRel_Form_Load);
            this.Shown += new System.EventHandler(this.WelleRel_Form_Shown);
            this.ResizeEnd += new System.EventHandler(this.WelleRel_Form_ResizeEnd);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WelleRel_Form_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.WelleRel_Form_KeyUp);
            this.panel_BottomPanel.ResumeLayout(false);
            this.panel_BottomPanel.PerformLayout();
            this.tabPage_FirmwareUpdate.ResumeLayout(false);
            this.panel_FirmwareUpdate.ResumeLayout(false);
            this.panel_FirmwareUpdate.PerformLayout();
            this.tabPage_ManualSetup.ResumeLayout(false);
            this.tabControl_ManualSetup.ResumeLayout(false);
            this.tabPage_ControllerOptions.ResumeLayout(false);
            this.groupBox_ZYS_Files.ResumeLayout(false);
            this.groupBox_ControllerOptions.ResumeLayout(false);
            this.groupBox_CustomCalibration.ResumeLayout(false);
            this.groupBox_TouchOptions.ResumeLayout(false);
            this.groupBox_TouchOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_NumberOfTouches)).EndInit();
            this.tabPage_Sensitivity.ResumeLayout(false);
            this.tabPage_Sensitivity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_LowerTouchThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_GlassThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_TouchThreshold)).EndInit();
            this.tabPage_AxisOptions.ResumeLayout(false);
            this.panel_AxisOptions.ResumeLayout(false);
            this.panel_AxisOptions.PerformLayout();
            this.tabPage_PalmRejection.ResumeLayout(false);
            this.tabPage_PalmRejection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_PalmRejectionThreshold)).EndInit();
            this.tabPage_PressureSensing.ResumeLayout(false);
            this.tabPage_PressureSensing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_PressureScaling)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_PressureSmoothing)).EndInit();
            this.tabPage_ActiveArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_BR_Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_BR_X)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_TL_Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_TL_X)).EndInit();
            this.panel_ActiveArea_Bezel_Outer.ResumeLayout(false);
            this.tabPage_TestSensor.ResumeLayout(false);
            this.tabPage_TestSensor.PerformLayout();
            this.tabPage_InstallWizard.ResumeLayout(false);
            this.panel_InstallWizard.ResumeLayout(false);
            this.panel_InstallWizard.PerformLayout();
            this.panel_IT_Document.ResumeLayout(false);
            this.tabPage_MultiDisplaySettings.ResumeLayout(false);
            this.panel_MultiDisplayWizard.ResumeLayout(false);
            this.panel_MultiDisplayWizard.PerformLayout();
            this.tabControl_Main.ResumeLayout(false);
            this.tabPage_MultiSensor.ResumeLayout(false);
            this.tabPage_MultiSensor.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
