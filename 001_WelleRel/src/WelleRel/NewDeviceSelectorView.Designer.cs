using System.Windows.Forms;

namespace WelleRel
{
    partial class NewDeviceSelectorView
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

        /// <summary>
        /// Prevent Form from flashing when it loads.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewDeviceSelectorView));
            this.relaunch_timer = new System.Windows.Forms.Timer(this.components);
            this.tabPage_About = new System.Windows.Forms.TabPage();
            this.tabPage_DeviceSelection = new System.Windows.Forms.TabPage();
            this.panel_AvailableControllers = new System.Windows.Forms.Panel();
            this.label_ConnectAController = new System.Windows.Forms.Label();
            this.pictureBox_USB = new System.Windows.Forms.PictureBox();
            this.label_SelectDevice = new System.Windows.Forms.Label();
            this.pictureBox_USBConnected = new System.Windows.Forms.PictureBox();
            this.panel_SerialConnection = new System.Windows.Forms.Panel();
            this.button_MT_Test_Tool = new System.Windows.Forms.Button();
            this.button_VirtualButtonsDesigner = new System.Windows.Forms.Button();
            this.button_Configure = new System.Windows.Forms.Button();
            this.panel_Buttons = new System.Windows.Forms.Panel();
            this.button_SerialConnection = new System.Windows.Forms.Button();
            this.tabControl_Main = new System.Windows.Forms.TabControl();
            this.listBox_ControllerList = new DeviceSelector.Scripts.CustomControls.ListBoxEx();
            this.panel_ControllerContainer = new System.Windows.Forms.Panel();
            this.tabPage_DeviceSelection.SuspendLayout();
            this.panel_AvailableControllers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_USB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_USBConnected)).BeginInit();
            this.panel_SerialConnection.SuspendLayout();
            this.panel_Buttons.SuspendLayout();
            this.tabControl_Main.SuspendLayout();
            this.panel_ControllerContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // relaunch_timer
            // 
            this.relaunch_timer.Interval = 1000;
            this.relaunch_timer.Tick += new System.EventHandler(this.relaunch_timer_Tick);
            // 
            // tabPage_About
            // 
            this.tabPage_About.Location = new System.Drawing.Point(4, 30);
            this.tabPage_About.Name = "tabPage_About";
            this.tabPage_About.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_About.Size = new System.Drawing.Size(736, 487);
            this.tabPage_About.TabIndex = 1;
            this.tabPage_About.Text = "About";
            this.tabPage_About.UseVisualStyleBackColor = true;
            // 
            // tabPage_DeviceSelection
            // 
            this.tabPage_DeviceSelection.Controls.Add(this.panel_AvailableControllers);
            this.tabPage_DeviceSelection.Controls.Add(this.panel_Buttons);
            this.tabPage_DeviceSelection.Location = new System.Drawing.Point(4, 30);
            this.tabPage_DeviceSelection.Name = "tabPage_DeviceSelection";
            this.tabPage_DeviceSelection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_DeviceSelection.Size = new System.Drawing.Size(740, 491);
            this.tabPage_DeviceSelection.TabIndex = 0;
            this.tabPage_DeviceSelection.Text = "Device Selection";
            this.tabPage_DeviceSelection.UseVisualStyleBackColor = true;
            // 
            // panel_AvailableControllers
            // 
            this.panel_AvailableControllers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel_AvailableControllers.Controls.Add(this.label_ConnectAController);
            this.panel_AvailableControllers.Controls.Add(this.pictureBox_USB);
            this.panel_AvailableControllers.Controls.Add(this.pictureBox_USBConnected);
            this.panel_AvailableControllers.Controls.Add(this.panel_ControllerContainer);
            this.panel_AvailableControllers.Controls.Add(this.panel_SerialConnection);
            this.panel_AvailableControllers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_AvailableControllers.Location = new System.Drawing.Point(3, 41);
            this.panel_AvailableControllers.Name = "panel_AvailableControllers";
            this.panel_AvailableControllers.Size = new System.Drawing.Size(734, 447);
            this.panel_AvailableControllers.TabIndex = 5;
            // 
            // label_ConnectAController
            // 
            this.label_ConnectAController.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_ConnectAController.AutoSize = true;
            this.label_ConnectAController.Location = new System.Drawing.Point(297, 270);
            this.label_ConnectAController.Name = "label_ConnectAController";
            this.label_ConnectAController.Size = new System.Drawing.Size(145, 21);
            this.label_ConnectAController.TabIndex = 4;
            this.label_ConnectAController.Text = "No Devices Found...";
            this.label_ConnectAController.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox_USB
            // 
            this.pictureBox_USB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_USB.Image = global::DeviceSelector.Properties.Resources.USB_Icon_Disconnected;
            this.pictureBox_USB.Location = new System.Drawing.Point(305, 112);
            this.pictureBox_USB.Name = "pictureBox_USB";
            this.pictureBox_USB.Size = new System.Drawing.Size(126, 144);
            this.pictureBox_USB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_USB.TabIndex = 3;
            this.pictureBox_USB.TabStop = false;
            // 
            // label_SelectDevice
            // 
            this.label_SelectDevice.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_SelectDevice.Location = new System.Drawing.Point(0, 0);
            this.label_SelectDevice.Name = "label_SelectDevice";
            this.label_SelectDevice.Size = new System.Drawing.Size(734, 21);
            this.label_SelectDevice.TabIndex = 1;
            this.label_SelectDevice.Text = "Available Controllers:";
            this.label_SelectDevice.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label_SelectDevice.Visible = false;
            // 
            // pictureBox_USBConnected
            // 
            this.pictureBox_USBConnected.Image = global::DeviceSelector.Properties.Resources.USB_Icon;
            this.pictureBox_USBConnected.Location = new System.Drawing.Point(305, -14);
            this.pictureBox_USBConnected.Name = "pictureBox_USBConnected";
            this.pictureBox_USBConnected.Size = new System.Drawing.Size(126, 144);
            this.pictureBox_USBConnected.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_USBConnected.TabIndex = 5;
            this.pictureBox_USBConnected.TabStop = false;
            this.pictureBox_USBConnected.Visible = false;
            // 
            // panel_SerialConnection
            // 
            this.panel_SerialConnection.Controls.Add(this.button_MT_Test_Tool);
            this.panel_SerialConnection.Controls.Add(this.button_VirtualButtonsDesigner);
            this.panel_SerialConnection.Controls.Add(this.button_Configure);
            this.panel_SerialConnection.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_SerialConnection.Location = new System.Drawing.Point(0, 409);
            this.panel_SerialConnection.Name = "panel_SerialConnection";
            this.panel_SerialConnection.Size = new System.Drawing.Size(734, 38);
            this.panel_SerialConnection.TabIndex = 6;
            // 
            // button_MT_Test_Tool
            // 
            this.button_MT_Test_Tool.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_MT_Test_Tool.Enabled = false;
            this.button_MT_Test_Tool.Location = new System.Drawing.Point(284, 0);
            this.button_MT_Test_Tool.Name = "button_MT_Test_Tool";
            this.button_MT_Test_Tool.Size = new System.Drawing.Size(150, 38);
            this.button_MT_Test_Tool.TabIndex = 9;
            this.button_MT_Test_Tool.Text = "&MT_Test_Tool";
            this.button_MT_Test_Tool.UseVisualStyleBackColor = true;
            this.button_MT_Test_Tool.Visible = false;
            this.button_MT_Test_Tool.Click += new System.EventHandler(this.button_MT_Test_Tool_Click);
            // 
            // button_VirtualButtonsDesigner
            // 
            this.button_VirtualButtonsDesigner.BackColor = System.Drawing.Color.Transparent;
            this.button_VirtualButtonsDesigner.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_VirtualButtonsDesigner.Enabled = false;
            this.button_VirtualButtonsDesigner.FlatAppearance.BorderColor = System.Drawing.SystemColors.ButtonShadow;
            this.button_VirtualButtonsDesigner.FlatAppearance.MouseOverBackColor = System.Drawing.Color.HotPink;
            this.button_VirtualButtonsDesigner.Location = new System.Drawing.Point(434, 0);
            this.button_VirtualButtonsDesigner.Name = "button_VirtualButtonsDesigner";
            this.button_VirtualButtonsDesigner.Size = new System.Drawing.Size(150, 38);
            this.button_VirtualButtonsDesigner.TabIndex = 8;
            this.button_VirtualButtonsDesigner.Text = "&Virtual Buttons";
            this.button_VirtualButtonsDesigner.UseVisualStyleBackColor = false;
            this.button_VirtualButtonsDesigner.Visible = false;
            this.button_VirtualButtonsDesigner.Click += new System.EventHandler(this.button_VirtualButtonsDesigner_Click);
            // 
            // button_Configure
            // 
            this.button_Configure.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_Configure.Location = new System.Drawing.Point(584, 0);
            this.button_Configure.Name = "button_Configure";
            this.button_Configure.Size = new System.Drawing.Size(150, 38);
            this.button_Configure.TabIndex = 7;
            this.button_Configure.Text = "&Configure";
            this.button_Configure.UseVisualStyleBackColor = true;
            this.button_Configure.Click += new System.EventHandler(this.button_Configure_Click);
            // 
            // panel_Buttons
            // 
            this.panel_Buttons.Controls.Add(this.button_SerialConnection);
            this.panel_Buttons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_Buttons.Location = new System.Drawing.Point(3, 3);
            this.panel_Buttons.Name = "panel_Buttons";
            this.panel_Buttons.Size = new System.Drawing.Size(734, 38);
            this.panel_Buttons.TabIndex = 6;
            // 
            // button_SerialConnection
            // 
            this.button_SerialConnection.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_SerialConnection.Location = new System.Drawing.Point(584, 0);
            this.button_SerialConnection.Name = "button_SerialConnection";
            this.button_SerialConnection.Size = new System.Drawing.Size(150, 38);
            this.button_SerialConnection.TabIndex = 7;
            this.button_SerialConnection.Text = "&Serial Connection";
            this.button_SerialConnection.UseVisualStyleBackColor = true;
            this.button_SerialConnection.Click += new System.EventHandler(this.button_SerialConnection_Click);
            // 
            // tabControl_Main
            // 
            this.tabControl_Main.Controls.Add(this.tabPage_DeviceSelection);
            this.tabControl_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_Main.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.tabControl_Main.Location = new System.Drawing.Point(0, 0);
            this.tabControl_Main.Name = "tabControl_Main";
            this.tabControl_Main.SelectedIndex = 0;
            this.tabControl_Main.Size = new System.Drawing.Size(748, 525);
            this.tabControl_Main.TabIndex = 0;
            this.tabControl_Main.SelectedIndexChanged += new System.EventHandler(this.tabControl_Main_SelectedIndexChanged);
            // 
            // listBox_ControllerList
            // 
            this.listBox_ControllerList.BackColor = System.Drawing.SystemColors.Control;
            this.listBox_ControllerList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBox_ControllerList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox_ControllerList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox_ControllerList.FormattingEnabled = true;
            this.listBox_ControllerList.ItemHeight = 50;
            this.listBox_ControllerList.Location = new System.Drawing.Point(0, 21);
            this.listBox_ControllerList.Name = "listBox_ControllerList";
            this.listBox_ControllerList.Size = new System.Drawing.Size(734, 265);
            this.listBox_ControllerList.TabIndex = 0;
            this.listBox_ControllerList.SelectedIndexChanged += new System.EventHandler(this.listBox_ControllerList_SelectedIndexChanged);
            this.listBox_ControllerList.DoubleClick += new System.EventHandler(this.listBox_ControllerList_DoubleClick);
            this.listBox_ControllerList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox_ControllerList_KeyDown);
            // 
            // panel_ControllerContainer
            // 
            this.panel_ControllerContainer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel_ControllerContainer.Controls.Add(this.listBox_ControllerList);
            this.panel_ControllerContainer.Controls.Add(this.label_SelectDevice);
            this.panel_ControllerContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_ControllerContainer.Location = new System.Drawing.Point(0, 123);
            this.panel_ControllerContainer.Name = "panel_ControllerContainer";
            this.panel_ControllerContainer.Size = new System.Drawing.Size(734, 286);
            this.panel_ControllerContainer.TabIndex = 7;
            // 
            // NewDeviceSelectorView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(748, 525);
            this.Controls.Add(this.tabControl_Main);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(764, 564);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(764, 564);
            this.Name = "NewDeviceSelectorView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelsaRex";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DeviceSelectorView_FormClosing);
            this.Load += new System.EventHandler(this.NewDeviceSelectorView_Load);
            this.Shown += new System.EventHandler(this.DeviceSelectorView_Shown);
            this.SizeChanged += new System.EventHandler(this.NewDeviceSelectorView_SizeChanged);
            this.tabPage_DeviceSelection.ResumeLayout(false);
            this.panel_AvailableControllers.ResumeLayout(false);
            this.panel_AvailableControllers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_USB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_USBConnected)).EndInit();
            this.panel_SerialConnection.ResumeLayout(false);
            this.panel_Buttons.ResumeLayout(false);
            this.tabControl_Main.ResumeLayout(false);
            this.panel_ControllerContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Timer relaunch_timer;
        private System.Windows.Forms.TabPage tabPage_About;
        private System.Windows.Forms.TabPage tabPage_DeviceSelection;
        private System.Windows.Forms.Label label_SelectDevice;
        private System.Windows.Forms.TabControl tabControl_Main;
        private System.Windows.Forms.Panel panel_AvailableControllers;
        private System.Windows.Forms.Panel panel_Buttons;
        private System.Windows.Forms.PictureBox pictureBox_USB;
        private System.Windows.Forms.Label label_ConnectAController;
        private DeviceSelector.Scripts.CustomControls.ListBoxEx listBox_ControllerList;
        private System.Windows.Forms.PictureBox pictureBox_USBConnected;
        private System.Windows.Forms.Panel panel_SerialConnection;
        private System.Windows.Forms.Button button_Configure;
        private System.Windows.Forms.Button button_VirtualButtonsDesigner;
        private System.Windows.Forms.Button button_MT_Test_Tool;
        private System.Windows.Forms.Button button_SerialConnection;
        private System.Windows.Forms.Panel panel_ControllerContainer;
    }
}
