namespace WelleRel
{
    partial class SelectorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectorForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_DeviceSelection = new System.Windows.Forms.TabPage();
            this.button_MT_Test_Tool = new System.Windows.Forms.Button();
            this.button_Configure = new System.Windows.Forms.Button();
            this.label_SelectDevice = new System.Windows.Forms.Label();
            this.listBox_ControllerList = new System.Windows.Forms.ListBox();
            this.relaunch_timer = new System.Windows.Forms.Timer(this.components);
            this.button_VirtualButtonsDesigner = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage_DeviceSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_DeviceSelection);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(744, 521);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage_DeviceSelection
            // 
            this.tabPage_DeviceSelection.Controls.Add(this.button_VirtualButtonsDesigner);
            this.tabPage_DeviceSelection.Controls.Add(this.button_MT_Test_Tool);
            this.tabPage_DeviceSelection.Controls.Add(this.button_Configure);
            this.tabPage_DeviceSelection.Controls.Add(this.label_SelectDevice);
            this.tabPage_DeviceSelection.Controls.Add(this.listBox_ControllerList);
            this.tabPage_DeviceSelection.Location = new System.Drawing.Point(4, 30);
            this.tabPage_DeviceSelection.Name = "tabPage_DeviceSelection";
            this.tabPage_DeviceSelection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_DeviceSelection.Size = new System.Drawing.Size(736, 487);
            this.tabPage_DeviceSelection.TabIndex = 0;
            this.tabPage_DeviceSelection.Text = "Device Selection";
            this.tabPage_DeviceSelection.UseVisualStyleBackColor = true;
            // 
            // button_MT_Test_Tool
            // 
            this.button_MT_Test_Tool.Enabled = false;
            this.button_MT_Test_Tool.Location = new System.Drawing.Point(8, 6);
            this.button_MT_Test_Tool.Name = "button_MT_Test_Tool";
            this.button_MT_Test_Tool.Size = new System.Drawing.Size(154, 39);
            this.button_MT_Test_Tool.TabIndex = 3;
            this.button_MT_Test_Tool.Text = "&MT_Test_Tool";
            this.button_MT_Test_Tool.UseVisualStyleBackColor = true;
            this.button_MT_Test_Tool.Visible = false;
            this.button_MT_Test_Tool.Click += new System.EventHandler(this.button_MT_Test_Tool_Click);
            // 
            // button_Configure
            // 
            this.button_Configure.Location = new System.Drawing.Point(574, 6);
            this.button_Configure.Name = "button_Configure";
            this.button_Configure.Size = new System.Drawing.Size(154, 39);
            this.button_Configure.TabIndex = 2;
            this.button_Configure.Text = "&Configure";
            this.button_Configure.UseVisualStyleBackColor = true;
            this.button_Configure.Click += new System.EventHandler(this.button_Configure_Click);
            // 
            // label_SelectDevice
            // 
            this.label_SelectDevice.AutoSize = true;
            this.label_SelectDevice.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label_SelectDevice.Location = new System.Drawing.Point(3, 159);
            this.label_SelectDevice.Name = "label_SelectDevice";
            this.label_SelectDevice.Size = new System.Drawing.Size(157, 21);
            this.label_SelectDevice.TabIndex = 1;
            this.label_SelectDevice.Text = "Available Controllers:";
            // 
            // listBox_ControllerList
            // 
            this.listBox_ControllerList.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listBox_ControllerList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox_ControllerList.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBox_ControllerList.FormattingEnabled = true;
            this.listBox_ControllerList.ItemHeight = 50;
            this.listBox_ControllerList.Location = new System.Drawing.Point(3, 180);
            this.listBox_ControllerList.Name = "listBox_ControllerList";
            this.listBox_ControllerList.ScrollAlwaysVisible = true;
            this.listBox_ControllerList.Size = new System.Drawing.Size(730, 304);
            this.listBox_ControllerList.TabIndex = 0;
            this.listBox_ControllerList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox1_DrawItem);
            this.listBox_ControllerList.DoubleClick += new System.EventHandler(this.listBox_ControllerList_DoubleClick);
            this.listBox_ControllerList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox_ControllerList_KeyDown);
            // 
            // relaunch_timer
            // 
            this.relaunch_timer.Interval = 1000;
            this.relaunch_timer.Tick += new System.EventHandler(this.relaunch_tick_handler);
            // 
            // button_VirtualButtonsDesigner
            // 
            this.button_VirtualButtonsDesigner.Enabled = false;
            this.button_VirtualButtonsDesigner.Location = new System.Drawing.Point(574, 51);
            this.button_VirtualButtonsDesigner.Name = "button_VirtualButtonsDesigner";
            this.button_VirtualButtonsDesigner.Size = new System.Drawing.Size(154, 39);
            this.button_VirtualButtonsDesigner.TabIndex = 4;
            this.button_VirtualButtonsDesigner.Text = "&Virtual Buttons Designer";
            this.button_VirtualButtonsDesigner.UseVisualStyleBackColor = true;
            this.button_VirtualButtonsDesigner.Visible = false;
            this.button_VirtualButtonsDesigner.Click += new System.EventHandler(this.button_VirtualButtonsDesigner_Click);
            // 
            // SelectorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(744, 521);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(764, 564);
            this.MinimumSize = new System.Drawing.Size(764, 564);
            this.Name = "SelectorForm";
            this.Text = "SelsaRex";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectorForm_FormClosing);
            this.Shown += new System.EventHandler(this.SelectorForm_Shown);
            this.tabControl1.ResumeLayout(false);
            this.tabPage_DeviceSelection.ResumeLayout(false);
            this.tabPage_DeviceSelection.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_DeviceSelection;
        private System.Windows.Forms.Button button_Configure;
        private System.Windows.Forms.Label label_SelectDevice;
        private System.Windows.Forms.ListBox listBox_ControllerList;
        private System.Windows.Forms.Timer relaunch_timer;
        private System.Windows.Forms.Button button_MT_Test_Tool;
        private System.Windows.Forms.Button button_VirtualButtonsDesigner;
    }
}
