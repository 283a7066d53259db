using System;
using System.Windows.Forms;

namespace WelleRel.Views
{
    partial class MainFormView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        internal System.Windows.Forms.ToolTip toolTip_WindowsSetup;
        private System.Windows.Forms.Panel panel_bottomPanel;
        private BufferedTabControl tabControl_Main;
        private System.Windows.Forms.TabPage tabPage_MultiDisplaySettings;
        private System.Windows.Forms.TabPage tabPage_MultiSensor;
        private System.Windows.Forms.TabPage tabPage_InstallWizard;
        private System.Windows.Forms.TabPage tabPage_ManualSetup;
        private System.Windows.Forms.TabControl tabControl_ManualSetup;
        private System.Windows.Forms.TabPage tabPage_ControllerOptions;
        private System.Windows.Forms.TabPage tabPage_Sensitivity;
        private System.Windows.Forms.TabPage tabPage_AxisOptions;
        private System.Windows.Forms.TabPage tabPage_PressureSensing;
        private System.Windows.Forms.TabPage tabPage_TestSensor;
        private System.Windows.Forms.TabPage tabPage_PalmRejection;
        private System.Windows.Forms.TabPage tabPage_ActiveAreas;
        private System.Windows.Forms.TabPage tabPage_FirmwareUpdate;
        private System.Windows.Forms.TabPage tabPage_About;
        private System.Windows.Forms.TabPage tabPage_ButtonLighting;
        private System.Windows.Forms.PictureBox pictureBox_BratetorLoadingOverlay;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFormView));
            this.toolTip_WindowsSetup = new System.Windows.Forms.ToolTip(this.components);
            this.panel_bottomPanel = new System.Windows.Forms.Panel();
            this.pictureBox_BratetorLoadingOverlay = new System.Windows.Forms.PictureBox();
            this.tabControl_Main = new WelleRel.Views.BufferedTabControl();
            this.tabPage_MultiDisplaySettings = new System.Windows.Forms.TabPage();
            this.tabPage_MultiSensor = new System.Windows.Forms.TabPage();
            this.tabPage_InstallWizard = new System.Windows.Forms.TabPage();
            this.tabPage_ManualSetup = new System.Windows.Forms.TabPage();
            this.tabControl_ManualSetup = new System.Windows.Forms.TabControl();
            this.tabPage_ControllerOptions = new System.Windows.Forms.TabPage();
            this.tabPage_Sensitivity = new System.Windows.Forms.TabPage();
            this.tabPage_AxisOptions = new System.Windows.Forms.TabPage();
            this.tabPage_PressureSensing = new System.Windows.Forms.TabPage();
            this.tabPage_TestSensor = new System.Windows.Forms.TabPage();
            this.tabPage_PalmRejection = new System.Windows.Forms.TabPage();
            this.tabPage_ActiveAreas = new System.Windows.Forms.TabPage();
            this.tabPage_ButtonLighting = new System.Windows.Forms.TabPage();
            this.tabPage_FirmwareUpdate = new System.Windows.Forms.TabPage();
            this.tabPage_About = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_BratetorLoadingOverlay)).BeginInit();
            this.tabControl_Main.SuspendLayout();
            this.tabPage_ManualSetup.SuspendLayout();
            this.tabControl_ManualSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_bottomPanel
            // 
            this.panel_bottomPanel.AutoSize = true;
            this.panel_bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_bottomPanel.Location = new System.Drawing.Point(0, 523);
            this.panel_bottomPanel.MaximumSize = new System.Drawing.Size(800, 38);
            this.panel_bottomPanel.MinimumSize = new System.Drawing.Size(784, 38);
            this.panel_bottomPanel.Name = "panel_bottomPanel";
            this.panel_bottomPanel.Size = new System.Drawing.Size(784, 38);
            this.panel_bottomPanel.TabIndex = 0;
            // 
            // pictureBox_BratetorLoadingOverlay
            // 
            this.pictureBox_BratetorLoadingOverlay.BackColor = System.Drawing.Color.White;
            this.pictureBox_BratetorLoadingOverlay.BackgroundImage = global::WelleRel.Properties.Resources.Bratetor_With_Black;
            this.pictureBox_BratetorLoadingOverlay.ErrorImage = global::WelleRel.Properties.Resources.Bratetor_With_Black;
            this.pictureBox_BratetorLoadingOverlay.Image = global::WelleRel.Properties.Resources.Bratetor_With_Black;
            this.pictureBox_BratetorLoadingOverlay.InitialImage = global::WelleRel.Properties.Resources.Bratetor_With_Black;
            this.pictureBox_BratetorLoadingOverlay.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_BratetorLoadingOverlay.MaximumSize = new System.Drawing.Size(800, 600);
            this.pictureBox_BratetorLoadingOverlay.MinimumSize = new System.Drawing.Size(400, 300);
            this.pictureBox_BratetorLoadingOverlay.Name = "pictureBox_BratetorLoadingOverlay";
            this.pictureBox_BratetorLoadingOverlay.Size = new System.Drawing.Size(784, 561);
            this.pictureBox_BratetorLoadingOverlay.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_BratetorLoadingOverlay.TabIndex = 2;
            this.pictureBox_BratetorLoadingOverlay.TabStop = false;
            this.pictureBox_BratetorLoadingOverlay.UseWaitCursor = true;
            this.pictureBox_BratetorLoadingOverlay.Visible = false;
            this.pictureBox_BratetorLoadingOverlay.WaitOnLoad = true;
            // 
            // tabControl_Main
            // 
            this.tabControl_Main.Controls.Add(this.tabPage_MultiDisplaySettings);
            this.tabControl_Main.Controls.Add(this.tabPage_MultiSensor);
            this.tabControl_Main.Controls.Add(this.tabPage_InstallWizard);
            this.tabControl_Main.Controls.Add(this.tabPage_ManualSetup);
            this.tabControl_Main.Controls.Add(this.tabPage_FirmwareUpdate);
            this.tabControl_Main.Controls.Add(this.tabPage_About);
            this.tabControl_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_Main.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl_Main.Location = new System.Drawing.Point(0, 0);
            this.tabControl_Main.Name = "tabControl_Main";
            this.tabControl_Main.SelectedIndex = 0;
            this.tabControl_Main.Size = new System.Drawing.Size(784, 523);
            this.tabControl_Main.TabIndex = 1;
            this.tabControl_Main.Visible = false;
            this.tabControl_Main.SelectedIndexChanged += new System.EventHandler(this.tabControl_Main_SelectedIndexChanged);
            this.tabControl_Main.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Main_Selecting);
            this.tabControl_Main.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl_Main_KeyDown);
            this.tabControl_Main.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tabControl_Main_KeyUp);
            // 
            // tabPage_MultiDisplaySettings
            // 
            this.tabPage_MultiDisplaySettings.Location = new System.Drawing.Point(4, 30);
            this.tabPage_MultiDisplaySettings.Name = "tabPage_MultiDisplaySettings";
            this.tabPage_MultiDisplaySettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_MultiDisplaySettings.Size = new System.Drawing.Size(776, 489);
            this.tabPage_MultiDisplaySettings.TabIndex = 0;
            this.tabPage_MultiDisplaySettings.Text = "Multi-Display";
            this.tabPage_MultiDisplaySettings.UseVisualStyleBackColor = true;
            // 
            // tabPage_MultiSensor
            // 
            this.tabPage_MultiSensor.Location = new System.Drawing.Point(4, 30);
            this.tabPage_MultiSensor.Name = "tabPage_MultiSensor";
            this.tabPage_MultiSensor.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_MultiSensor.Size = new System.Drawing.Size(776, 489);
            this.tabPage_MultiSensor.TabIndex = 1;
            this.tabPage_MultiSensor.Text = "Multi-Sensor";
            this.tabPage_MultiSensor.UseVisualStyleBackColor = true;
            // 
            // tabPage_InstallWizard
            // 
            this.tabPage_InstallWizard.Location = new System.Drawing.Point(4, 30);
            this.tabPage_InstallWizard.Name = "tabPage_InstallWizard";
            this.tabPage_InstallWizard.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_InstallWizard.Size = new System.Drawing.Size(776, 489);
            this.tabPage_InstallWizard.TabIndex = 2;
            this.tabPage_InstallWizard.Text = "Install Wizard";
            this.tabPage_InstallWizard.UseVisualStyleBackColor = true;
            // 
            // tabPage_ManualSetup
            // 
            this.tabPage_ManualSetup.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_ManualSetup.Controls.Add(this.tabControl_ManualSetup);
            this.tabPage_ManualSetup.Location = new System.Drawing.Point(4, 30);
            this.tabPage_ManualSetup.Name = "tabPage_ManualSetup";
            this.tabPage_ManualSetup.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_ManualSetup.Size = new System.Drawing.Size(776, 489);
            this.tabPage_ManualSetup.TabIndex = 3;
            this.tabPage_ManualSetup.Text = "Manual Setup";
            // 
            // tabControl_ManualSetup
            // 
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_ControllerOptions);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_Sensitivity);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_AxisOptions);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_PressureSensing);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_TestSensor);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_PalmRejection);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_ActiveAreas);
            this.tabControl_ManualSetup.Controls.Add(this.tabPage_ButtonLighting);
            this.tabControl_ManualSetup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_ManualSetup.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl_ManualSetup.ItemSize = new System.Drawing.Size(158, 29);
            this.tabControl_ManualSetup.Location = new System.Drawing.Point(3, 3);
            this.tabControl_ManualSetup.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl_ManualSetup.Name = "tabControl_ManualSetup";
            this.tabControl_ManualSetup.Padding = new System.Drawing.Point(0, 0);
            this.tabControl_ManualSetup.SelectedIndex = 0;
            this.tabControl_ManualSetup.Size = new System.Drawing.Size(770, 483);
            this.tabControl_ManualSetup.TabIndex = 63;
            this.tabControl_ManualSetup.SelectedIndexChanged += new System.EventHandler(this.tabControl_ManualSetup_SelectedIndexChanged);
            // 
            // tabPage_ControllerOptions
            // 
            this.tabPage_ControllerOptions.BackColor = System.Drawing.Color.White;
            this.tabPage_ControllerOptions.Location = new System.Drawing.Point(4, 33);
            this.tabPage_ControllerOptions.Name = "tabPage_ControllerOptions";
            this.tabPage_ControllerOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_ControllerOptions.Size = new System.Drawing.Size(762, 446);
            this.tabPage_ControllerOptions.TabIndex = 8;
            this.tabPage_ControllerOptions.Text = "Controller Options";
            // 
            // tabPage_Sensitivity
            // 
            this.tabPage_Sensitivity.AutoScroll = true;
            this.tabPage_Sensitivity.BackColor = System.Drawing.Color.White;
            this.tabPage_Sensitivity.Location = new System.Drawing.Point(4, 33);
            this.tabPage_Sensitivity.Name = "tabPage_Sensitivity";
            this.tabPage_Sensitivity.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Sensitivity.Size = new System.Drawing.Size(762, 446);
            this.tabPage_Sensitivity.TabIndex = 4;
            this.tabPage_Sensitivity.Text = "Sensitivity";
            // 
            // tabPage_AxisOptions
            // 
            this.tabPage_AxisOptions.AutoScroll = true;
            this.tabPage_AxisOptions.BackColor = System.Drawing.Color.White;
            this.tabPage_AxisOptions.Location = new System.Drawing.Point(4, 33);
            this.tabPage_AxisOptions.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage_AxisOptions.Name = "tabPage_AxisOptions";
            this.tabPage_AxisOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_AxisOptions.Size = new System.Drawing.Size(762, 446);
            this.tabPage_AxisOptions.TabIndex = 6;
            this.tabPage_AxisOptions.Text = "Axis Options";
            // 
            // tabPage_PressureSensing
            // 
            this.tabPage_PressureSensing.BackColor = System.Drawing.Color.White;
            this.tabPage_PressureSensing.Location = new System.Drawing.Point(4, 33);
            this.tabPage_PressureSensing.Name = "tabPage_PressureSensing";
            this.tabPage_PressureSensing.Size = new System.Drawing.Size(762, 446);
            this.tabPage_PressureSensing.TabIndex = 11;
            this.tabPage_PressureSensing.Text = "Pressure Sensing";
            // 
            // tabPage_TestSensor
            // 
            this.tabPage_TestSensor.AutoScroll = true;
            this.tabPage_TestSensor.BackColor = System.Drawing.Color.White;
            this.tabPage_TestSensor.Location = new System.Drawing.Point(4, 33);
            this.tabPage_TestSensor.Name = "tabPage_TestSensor";
            this.tabPage_TestSensor.Size = new System.Drawing.Size(762, 446);
            this.tabPage_TestSensor.TabIndex = 9;
            this.tabPage_TestSensor.Text = "Test Sensor";
            // 
            // tabPage_PalmRejection
            // 
            this.tabPage_PalmRejection.Location = new System.Drawing.Point(4, 33);
            this.tabPage_PalmRejection.Name = "tabPage_PalmRejection";
            this.tabPage_PalmRejection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_PalmRejection.Size = new System.Drawing.Size(762, 446);
            this.tabPage_PalmRejection.TabIndex = 12;
            this.tabPage_PalmRejection.Text = "Palm Rejection";
            this.tabPage_PalmRejection.UseVisualStyleBackColor = true;
            // 
            // tabPage_ActiveAreas
            // 
            this.tabPage_ActiveAreas.Location = new System.Drawing.Point(4, 33);
            this.tabPage_ActiveAreas.Name = "tabPage_ActiveAreas";
            this.tabPage_ActiveAreas.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_ActiveAreas.Size = new System.Drawing.Size(762, 446);
            this.tabPage_ActiveAreas.TabIndex = 13;
            this.tabPage_ActiveAreas.Text = "Active Area";
            this.tabPage_ActiveAreas.UseVisualStyleBackColor = true;
            // 
            // tabPage_ButtonLighting
            // 
            this.tabPage_ButtonLighting.Location = new System.Drawing.Point(4, 33);
            this.tabPage_ButtonLighting.Name = "tabPage_ButtonLighting";
            this.tabPage_ButtonLighting.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_ButtonLighting.Size = new System.Drawing.Size(762, 446);
            this.tabPage_ButtonLighting.TabIndex = 14;
            this.tabPage_ButtonLighting.Text = "Lighting";
            this.tabPage_ButtonLighting.UseVisualStyleBackColor = true;
            // 
            // tabPage_FirmwareUpdate
            // 
            this.tabPage_FirmwareUpdate.Location = new System.Drawing.Point(4, 30);
            this.tabPage_FirmwareUpdate.Name = "tabPage_FirmwareUpdate";
            this.tabPage_FirmwareUpdate.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_FirmwareUpdate.Size = new System.Drawing.Size(776, 489);
            this.tabPage_FirmwareUpdate.TabIndex = 4;
            this.tabPage_FirmwareUpdate.Text = "Firmware Update";
            this.tabPage_FirmwareUpdate.UseVisualStyleBackColor = true;
            // 
            // tabPage_About
            // 
            this.tabPage_About.Location = new System.Drawing.Point(4, 30);
            this.tabPage_About.Name = "tabPage_About";
            this.tabPage_About.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_About.Size = new System.Drawing.Size(776, 489);
            this.tabPage_About.TabIndex = 5;
            this.tabPage_About.Text = "About";
            this.tabPage_About.UseVisualStyleBackColor = true;
            // 
            // MainFormView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.tabControl_Main);
            this.Controls.Add(this.panel_bottomPanel);
            this.Controls.Add(this.pictureBox_BratetorLoadingOverlay);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 600);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "MainFormView";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelsaRex";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WelleRel_Form_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WelleRel_Form_FormClosed);
            this.Load += new System.EventHandler(this.WelleRel_Form_Load);
            this.Shown += new System.EventHandler(this.WelleRel_Form_Shown);
            this.ResizeBegin += new System.EventHandler(this.MainFormView_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.WelleRel_Form_ResizeEnd);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WelleRel_Form_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.WelleRel_Form_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_BratetorLoadingOverlay)).EndInit();
            this.tabControl_Main.ResumeLayout(false);
            this.tabPage_ManualSetup.ResumeLayout(false);
            this.tabControl_ManualSetup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Tab Groups

        public TabControl MainTabGroup
        {
            get { return tabControl_Main; }
        }

        public TabControl ManualSetupTabGroup
        {
            get { return tabControl_ManualSetup; }
        }

        #endregion Tab Groups

        #region Tab Pages

        public TabPage MultiDisplayPage
        {
            get { return tabPage_MultiDisplaySettings; }
        }

        public TabPage MultiSensorPage
        {
            get { return tabPage_MultiSensor; }
        }

        public TabPage InstallWizardPage
        {
            get { return tabPage_InstallWizard; }
        }

        public TabPage ManualSetupPage
        {
            get { return tabPage_ManualSetup; }
        }

        public TabPage FirmwareUpdatePage
        {
            get { return tabPage_FirmwareUpdate; }
        }

        #endregion Tab Pages

        #region Click Events

        public System.EventHandler button_WindowsDisplaySetup_MouseHover { get; set; }

        #endregion Click Events
    }
}
