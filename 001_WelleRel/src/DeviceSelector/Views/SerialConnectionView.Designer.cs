namespace DeviceSelector.Views
{
    partial class SerialConnectionView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SerialConnectionView));
            this.comboBox_ControllerType = new System.Windows.Forms.ComboBox();
            this.groupBox_ControllerType = new System.Windows.Forms.GroupBox();
            this.label_ControllerType = new System.Windows.Forms.Label();
            this.label_Information = new System.Windows.Forms.Label();
            this.groupBox_COMPort = new System.Windows.Forms.GroupBox();
            this.comboBox_COMPort = new System.Windows.Forms.ComboBox();
            this.label_COMPort = new System.Windows.Forms.Label();
            this.button_Connect = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.panel_Buttons = new System.Windows.Forms.Panel();
            this.groupBox_AdvancedSettings = new System.Windows.Forms.GroupBox();
            this.comboBox_BaudRate = new System.Windows.Forms.ComboBox();
            this.label_BaudRate = new System.Windows.Forms.Label();
            this.panel_toggle = new System.Windows.Forms.Panel();
            this.checkBox_ShowAdvanced = new System.Windows.Forms.CheckBox();
            this.groupBox_ControllerType.SuspendLayout();
            this.groupBox_COMPort.SuspendLayout();
            this.panel_Buttons.SuspendLayout();
            this.groupBox_AdvancedSettings.SuspendLayout();
            this.panel_toggle.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBox_ControllerType
            // 
            this.comboBox_ControllerType.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBox_ControllerType.FormattingEnabled = true;
            this.comboBox_ControllerType.Items.AddRange(new object[] {
            "ZXY100",
            "ZXY500"});
            this.comboBox_ControllerType.Location = new System.Drawing.Point(38, 50);
            this.comboBox_ControllerType.Name = "comboBox_ControllerType";
            this.comboBox_ControllerType.Size = new System.Drawing.Size(185, 25);
            this.comboBox_ControllerType.TabIndex = 0;
            this.comboBox_ControllerType.SelectedIndexChanged += new System.EventHandler(this.comboBox_ControllerType_SelectedIndexChanged);
            // 
            // groupBox_ControllerType
            // 
            this.groupBox_ControllerType.BackColor = System.Drawing.SystemColors.Window;
            this.groupBox_ControllerType.Controls.Add(this.label_ControllerType);
            this.groupBox_ControllerType.Controls.Add(this.comboBox_ControllerType);
            this.groupBox_ControllerType.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_ControllerType.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_ControllerType.Location = new System.Drawing.Point(0, 37);
            this.groupBox_ControllerType.Name = "groupBox_ControllerType";
            this.groupBox_ControllerType.Size = new System.Drawing.Size(259, 91);
            this.groupBox_ControllerType.TabIndex = 1;
            this.groupBox_ControllerType.TabStop = false;
            this.groupBox_ControllerType.Text = "Controller Type";
            // 
            // label_ControllerType
            // 
            this.label_ControllerType.AutoSize = true;
            this.label_ControllerType.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_ControllerType.Location = new System.Drawing.Point(53, 25);
            this.label_ControllerType.Name = "label_ControllerType";
            this.label_ControllerType.Size = new System.Drawing.Size(157, 17);
            this.label_ControllerType.TabIndex = 1;
            this.label_ControllerType.Text = "Select the Controller Type";
            // 
            // label_Information
            // 
            this.label_Information.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_Information.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Information.Location = new System.Drawing.Point(0, 0);
            this.label_Information.Name = "label_Information";
            this.label_Information.Size = new System.Drawing.Size(259, 37);
            this.label_Information.TabIndex = 2;
            this.label_Information.Text = "Connect to a Serial Controller";
            this.label_Information.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox_COMPort
            // 
            this.groupBox_COMPort.Controls.Add(this.comboBox_COMPort);
            this.groupBox_COMPort.Controls.Add(this.label_COMPort);
            this.groupBox_COMPort.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_COMPort.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_COMPort.Location = new System.Drawing.Point(0, 128);
            this.groupBox_COMPort.Name = "groupBox_COMPort";
            this.groupBox_COMPort.Size = new System.Drawing.Size(259, 96);
            this.groupBox_COMPort.TabIndex = 3;
            this.groupBox_COMPort.TabStop = false;
            this.groupBox_COMPort.Text = "COM Port";
            // 
            // comboBox_COMPort
            // 
            this.comboBox_COMPort.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBox_COMPort.FormattingEnabled = true;
            this.comboBox_COMPort.Location = new System.Drawing.Point(37, 50);
            this.comboBox_COMPort.Name = "comboBox_COMPort";
            this.comboBox_COMPort.Size = new System.Drawing.Size(185, 25);
            this.comboBox_COMPort.TabIndex = 3;
            this.comboBox_COMPort.DropDown += new System.EventHandler(this.comboBox_COMPort_DropDown);
            this.comboBox_COMPort.SelectedIndexChanged += new System.EventHandler(this.comboBox_COMPort_SelectedIndexChanged);
            // 
            // label_COMPort
            // 
            this.label_COMPort.AutoSize = true;
            this.label_COMPort.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_COMPort.Location = new System.Drawing.Point(67, 25);
            this.label_COMPort.Name = "label_COMPort";
            this.label_COMPort.Size = new System.Drawing.Size(126, 17);
            this.label_COMPort.TabIndex = 2;
            this.label_COMPort.Text = "Select the COM Port";
            // 
            // button_Connect
            // 
            this.button_Connect.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_Connect.Location = new System.Drawing.Point(59, 0);
            this.button_Connect.Name = "button_Connect";
            this.button_Connect.Size = new System.Drawing.Size(100, 30);
            this.button_Connect.TabIndex = 4;
            this.button_Connect.Text = "Connect";
            this.button_Connect.UseVisualStyleBackColor = true;
            this.button_Connect.Click += new System.EventHandler(this.button_Connect_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_Cancel.Location = new System.Drawing.Point(159, 0);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(100, 30);
            this.button_Cancel.TabIndex = 5;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // panel_Buttons
            // 
            this.panel_Buttons.Controls.Add(this.button_Connect);
            this.panel_Buttons.Controls.Add(this.button_Cancel);
            this.panel_Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_Buttons.Location = new System.Drawing.Point(0, 342);
            this.panel_Buttons.Name = "panel_Buttons";
            this.panel_Buttons.Size = new System.Drawing.Size(259, 30);
            this.panel_Buttons.TabIndex = 6;
            // 
            // groupBox_AdvancedSettings
            // 
            this.groupBox_AdvancedSettings.Controls.Add(this.comboBox_BaudRate);
            this.groupBox_AdvancedSettings.Controls.Add(this.label_BaudRate);
            this.groupBox_AdvancedSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_AdvancedSettings.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_AdvancedSettings.Location = new System.Drawing.Point(0, 224);
            this.groupBox_AdvancedSettings.Name = "groupBox_AdvancedSettings";
            this.groupBox_AdvancedSettings.Size = new System.Drawing.Size(259, 96);
            this.groupBox_AdvancedSettings.TabIndex = 7;
            this.groupBox_AdvancedSettings.TabStop = false;
            this.groupBox_AdvancedSettings.Text = "Advanced Settings";
            // 
            // comboBox_BaudRate
            // 
            this.comboBox_BaudRate.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBox_BaudRate.FormattingEnabled = true;
            this.comboBox_BaudRate.Items.AddRange(new object[] {
            "9600",
            "115200"});
            this.comboBox_BaudRate.Location = new System.Drawing.Point(37, 50);
            this.comboBox_BaudRate.Name = "comboBox_BaudRate";
            this.comboBox_BaudRate.Size = new System.Drawing.Size(185, 25);
            this.comboBox_BaudRate.TabIndex = 3;
            this.comboBox_BaudRate.SelectedIndexChanged += new System.EventHandler(this.comboBox_BaudRate_SelectedIndexChanged);
            // 
            // label_BaudRate
            // 
            this.label_BaudRate.AutoSize = true;
            this.label_BaudRate.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_BaudRate.Location = new System.Drawing.Point(67, 25);
            this.label_BaudRate.Name = "label_BaudRate";
            this.label_BaudRate.Size = new System.Drawing.Size(116, 17);
            this.label_BaudRate.TabIndex = 2;
            this.label_BaudRate.Text = "Select a Baud Rate";
            // 
            // panel_toggle
            // 
            this.panel_toggle.Controls.Add(this.checkBox_ShowAdvanced);
            this.panel_toggle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_toggle.Location = new System.Drawing.Point(0, 320);
            this.panel_toggle.Name = "panel_toggle";
            this.panel_toggle.Size = new System.Drawing.Size(259, 23);
            this.panel_toggle.TabIndex = 8;
            // 
            // checkBox_ShowAdvanced
            // 
            this.checkBox_ShowAdvanced.AutoSize = true;
            this.checkBox_ShowAdvanced.Dock = System.Windows.Forms.DockStyle.Right;
            this.checkBox_ShowAdvanced.Location = new System.Drawing.Point(113, 0);
            this.checkBox_ShowAdvanced.Name = "checkBox_ShowAdvanced";
            this.checkBox_ShowAdvanced.Size = new System.Drawing.Size(146, 23);
            this.checkBox_ShowAdvanced.TabIndex = 1;
            this.checkBox_ShowAdvanced.Text = "Show Advanced Settings";
            this.checkBox_ShowAdvanced.UseVisualStyleBackColor = true;
            this.checkBox_ShowAdvanced.CheckedChanged += new System.EventHandler(this.checkBox_ShowAdvanced_CheckedChanged);
            // 
            // SerialConnectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(259, 372);
            this.ControlBox = false;
            this.Controls.Add(this.panel_toggle);
            this.Controls.Add(this.groupBox_AdvancedSettings);
            this.Controls.Add(this.groupBox_COMPort);
            this.Controls.Add(this.groupBox_ControllerType);
            this.Controls.Add(this.label_Information);
            this.Controls.Add(this.panel_Buttons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(275, 0);
            this.Name = "SerialConnectionView";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Serial Connection";
            this.groupBox_ControllerType.ResumeLayout(false);
            this.groupBox_ControllerType.PerformLayout();
            this.groupBox_COMPort.ResumeLayout(false);
            this.groupBox_COMPort.PerformLayout();
            this.panel_Buttons.ResumeLayout(false);
            this.groupBox_AdvancedSettings.ResumeLayout(false);
            this.groupBox_AdvancedSettings.PerformLayout();
            this.panel_toggle.ResumeLayout(false);
            this.panel_toggle.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox comboBox_ControllerType;
        private System.Windows.Forms.GroupBox groupBox_ControllerType;
        private System.Windows.Forms.Label label_ControllerType;
        private System.Windows.Forms.Label label_Information;
        private System.Windows.Forms.GroupBox groupBox_COMPort;
        private System.Windows.Forms.Label label_COMPort;
        private System.Windows.Forms.ComboBox comboBox_COMPort;
        private System.Windows.Forms.Button button_Connect;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Panel panel_Buttons;
        private System.Windows.Forms.GroupBox groupBox_AdvancedSettings;
        private System.Windows.Forms.ComboBox comboBox_BaudRate;
        private System.Windows.Forms.Label label_BaudRate;
        private System.Windows.Forms.Panel panel_toggle;
        private System.Windows.Forms.CheckBox checkBox_ShowAdvanced;
    }
}
