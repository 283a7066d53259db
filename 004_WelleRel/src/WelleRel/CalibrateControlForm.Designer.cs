namespace WelleRel
{
    partial class CalibrateControlForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrateControlForm));
            this.label_CalibrationControl_Instruction = new System.Windows.Forms.Label();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.panel_CustomCalibrationMargins = new System.Windows.Forms.Panel();
            this.label_Top = new System.Windows.Forms.Label();
            this.label_Left = new System.Windows.Forms.Label();
            this.label_Right = new System.Windows.Forms.Label();
            this.label_Bottom = new System.Windows.Forms.Label();
            this.numUpDown_Top = new System.Windows.Forms.NumericUpDown();
            this.label_CustomCalibrationMargins = new System.Windows.Forms.Label();
            this.numUpDown_Right = new System.Windows.Forms.NumericUpDown();
            this.numUpDown_Bottom = new System.Windows.Forms.NumericUpDown();
            this.numUpDown_Left = new System.Windows.Forms.NumericUpDown();
            this.panel_diagramLarge = new System.Windows.Forms.Panel();
            this.panel_diagramSmall = new System.Windows.Forms.Panel();
            this.panel_WindowsCalibrationOptions = new System.Windows.Forms.Panel();
            this.label_WindowsCalibrationOptions = new System.Windows.Forms.Label();
            this.checkBox_RemoveWindowsCalibration = new System.Windows.Forms.CheckBox();
            this.radioButton_Custom4PointCalibration = new System.Windows.Forms.RadioButton();
            this.radioButton_Windows16PointCalibration = new System.Windows.Forms.RadioButton();
            this.label_CalibrateControl_RunAsAdmin_Message = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel_CustomCalibrationMargins.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Top)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Right)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Bottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Left)).BeginInit();
            this.panel_diagramLarge.SuspendLayout();
            this.panel_WindowsCalibrationOptions.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_CalibrationControl_Instruction
            // 
            this.label_CalibrationControl_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_CalibrationControl_Instruction.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.label_CalibrationControl_Instruction.Location = new System.Drawing.Point(20, 37);
            this.label_CalibrationControl_Instruction.Name = "label_CalibrationControl_Instruction";
            this.label_CalibrationControl_Instruction.Size = new System.Drawing.Size(396, 92);
            this.label_CalibrationControl_Instruction.TabIndex = 1;
            this.label_CalibrationControl_Instruction.Text = resources.GetString("label_CalibrationControl_Instruction.Text");
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(358, 10);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 38);
            this.button_Cancel.TabIndex = 1;
            this.button_Cancel.Text = "&Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(277, 10);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 38);
            this.button_OK.TabIndex = 0;
            this.button_OK.Text = "&OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // panel_CustomCalibrationMargins
            // 
            this.panel_CustomCalibrationMargins.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_CustomCalibrationMargins.Controls.Add(this.label_Top);
            this.panel_CustomCalibrationMargins.Controls.Add(this.label_Left);
            this.panel_CustomCalibrationMargins.Controls.Add(this.label_Right);
            this.panel_CustomCalibrationMargins.Controls.Add(this.label_Bottom);
            this.panel_CustomCalibrationMargins.Controls.Add(this.numUpDown_Top);
            this.panel_CustomCalibrationMargins.Controls.Add(this.label_CustomCalibrationMargins);
            this.panel_CustomCalibrationMargins.Controls.Add(this.label_CalibrationControl_Instruction);
            this.panel_CustomCalibrationMargins.Controls.Add(this.numUpDown_Right);
            this.panel_CustomCalibrationMargins.Controls.Add(this.numUpDown_Bottom);
            this.panel_CustomCalibrationMargins.Controls.Add(this.numUpDown_Left);
            this.panel_CustomCalibrationMargins.Controls.Add(this.panel_diagramLarge);
            this.panel_CustomCalibrationMargins.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_CustomCalibrationMargins.Location = new System.Drawing.Point(0, 80);
            this.panel_CustomCalibrationMargins.Name = "panel_CustomCalibrationMargins";
            this.panel_CustomCalibrationMargins.Size = new System.Drawing.Size(484, 381);
            this.panel_CustomCalibrationMargins.TabIndex = 1;
            // 
            // label_Top
            // 
            this.label_Top.AutoSize = true;
            this.label_Top.BackColor = System.Drawing.Color.Transparent;
            this.label_Top.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Top.Location = new System.Drawing.Point(197, 143);
            this.label_Top.Name = "label_Top";
            this.label_Top.Size = new System.Drawing.Size(30, 17);
            this.label_Top.TabIndex = 4;
            this.label_Top.Text = "Top";
            // 
            // label_Left
            // 
            this.label_Left.AutoSize = true;
            this.label_Left.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Left.Location = new System.Drawing.Point(166, 177);
            this.label_Left.Name = "label_Left";
            this.label_Left.Size = new System.Drawing.Size(29, 17);
            this.label_Left.TabIndex = 6;
            this.label_Left.Text = "Left";
            // 
            // label_Right
            // 
            this.label_Right.AutoSize = true;
            this.label_Right.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Right.Location = new System.Drawing.Point(289, 177);
            this.label_Right.Name = "label_Right";
            this.label_Right.Size = new System.Drawing.Size(38, 17);
            this.label_Right.TabIndex = 8;
            this.label_Right.Text = "Right";
            // 
            // label_Bottom
            // 
            this.label_Bottom.AutoSize = true;
            this.label_Bottom.BackColor = System.Drawing.Color.White;
            this.label_Bottom.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Bottom.Location = new System.Drawing.Point(178, 217);
            this.label_Bottom.Name = "label_Bottom";
            this.label_Bottom.Size = new System.Drawing.Size(50, 17);
            this.label_Bottom.TabIndex = 10;
            this.label_Bottom.Text = "Bottom";
            // 
            // numUpDown_Top
            // 
            this.numUpDown_Top.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numUpDown_Top.Location = new System.Drawing.Point(234, 139);
            this.numUpDown_Top.Name = "numUpDown_Top";
            this.numUpDown_Top.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_Top.Size = new System.Drawing.Size(47, 25);
            this.numUpDown_Top.TabIndex = 3;
            this.numUpDown_Top.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numUpDown_Top.Enter += new System.EventHandler(this.numUpDown_Top_Enter);
            // 
            // label_CustomCalibrationMargins
            // 
            this.label_CustomCalibrationMargins.AutoSize = true;
            this.label_CustomCalibrationMargins.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_CustomCalibrationMargins.Location = new System.Drawing.Point(10, 10);
            this.label_CustomCalibrationMargins.Name = "label_CustomCalibrationMargins";
            this.label_CustomCalibrationMargins.Size = new System.Drawing.Size(203, 20);
            this.label_CustomCalibrationMargins.TabIndex = 0;
            this.label_CustomCalibrationMargins.Text = "Custom Calibration Margins";
            // 
            // numUpDown_Right
            // 
            this.numUpDown_Right.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numUpDown_Right.Location = new System.Drawing.Point(333, 175);
            this.numUpDown_Right.Name = "numUpDown_Right";
            this.numUpDown_Right.Size = new System.Drawing.Size(47, 25);
            this.numUpDown_Right.TabIndex = 7;
            this.numUpDown_Right.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numUpDown_Right.Enter += new System.EventHandler(this.numUpDown_Right_Enter);
            // 
            // numUpDown_Bottom
            // 
            this.numUpDown_Bottom.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numUpDown_Bottom.Location = new System.Drawing.Point(234, 215);
            this.numUpDown_Bottom.Name = "numUpDown_Bottom";
            this.numUpDown_Bottom.Size = new System.Drawing.Size(47, 25);
            this.numUpDown_Bottom.TabIndex = 9;
            this.numUpDown_Bottom.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numUpDown_Bottom.Enter += new System.EventHandler(this.numUpDown_Bottom_Enter);
            // 
            // numUpDown_Left
            // 
            this.numUpDown_Left.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numUpDown_Left.Location = new System.Drawing.Point(113, 175);
            this.numUpDown_Left.Name = "numUpDown_Left";
            this.numUpDown_Left.Size = new System.Drawing.Size(47, 25);
            this.numUpDown_Left.TabIndex = 5;
            this.numUpDown_Left.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numUpDown_Left.Enter += new System.EventHandler(this.numUpDown_Left_Enter);
            // 
            // panel_diagramLarge
            // 
            this.panel_diagramLarge.BackColor = System.Drawing.Color.Gainsboro;
            this.panel_diagramLarge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_diagramLarge.Controls.Add(this.panel_diagramSmall);
            this.panel_diagramLarge.Location = new System.Drawing.Point(102, 132);
            this.panel_diagramLarge.Name = "panel_diagramLarge";
            this.panel_diagramLarge.Size = new System.Drawing.Size(290, 114);
            this.panel_diagramLarge.TabIndex = 2;
            // 
            // panel_diagramSmall
            // 
            this.panel_diagramSmall.BackColor = System.Drawing.Color.White;
            this.panel_diagramSmall.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_diagramSmall.Location = new System.Drawing.Point(18, 9);
            this.panel_diagramSmall.Name = "panel_diagramSmall";
            this.panel_diagramSmall.Size = new System.Drawing.Size(254, 96);
            this.panel_diagramSmall.TabIndex = 0;
            // 
            // panel_WindowsCalibrationOptions
            // 
            this.panel_WindowsCalibrationOptions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_WindowsCalibrationOptions.Controls.Add(this.label_WindowsCalibrationOptions);
            this.panel_WindowsCalibrationOptions.Controls.Add(this.checkBox_RemoveWindowsCalibration);
            this.panel_WindowsCalibrationOptions.Controls.Add(this.radioButton_Custom4PointCalibration);
            this.panel_WindowsCalibrationOptions.Controls.Add(this.radioButton_Windows16PointCalibration);
            this.panel_WindowsCalibrationOptions.Controls.Add(this.label_CalibrateControl_RunAsAdmin_Message);
            this.panel_WindowsCalibrationOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_WindowsCalibrationOptions.Enabled = false;
            this.panel_WindowsCalibrationOptions.Location = new System.Drawing.Point(0, 0);
            this.panel_WindowsCalibrationOptions.Name = "panel_WindowsCalibrationOptions";
            this.panel_WindowsCalibrationOptions.Size = new System.Drawing.Size(484, 80);
            this.panel_WindowsCalibrationOptions.TabIndex = 0;
            this.panel_WindowsCalibrationOptions.Visible = false;
            // 
            // label_WindowsCalibrationOptions
            // 
            this.label_WindowsCalibrationOptions.AutoSize = true;
            this.label_WindowsCalibrationOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_WindowsCalibrationOptions.Location = new System.Drawing.Point(10, 10);
            this.label_WindowsCalibrationOptions.Name = "label_WindowsCalibrationOptions";
            this.label_WindowsCalibrationOptions.Size = new System.Drawing.Size(211, 20);
            this.label_WindowsCalibrationOptions.TabIndex = 0;
            this.label_WindowsCalibrationOptions.Text = "Windows Calibration Options";
            // 
            // checkBox_RemoveWindowsCalibration
            // 
            this.checkBox_RemoveWindowsCalibration.AutoSize = true;
            this.checkBox_RemoveWindowsCalibration.Enabled = false;
            this.checkBox_RemoveWindowsCalibration.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox_RemoveWindowsCalibration.Location = new System.Drawing.Point(12, 50);
            this.checkBox_RemoveWindowsCalibration.Name = "checkBox_RemoveWindowsCalibration";
            this.checkBox_RemoveWindowsCalibration.Size = new System.Drawing.Size(202, 20);
            this.checkBox_RemoveWindowsCalibration.TabIndex = 1;
            this.checkBox_RemoveWindowsCalibration.Text = "&Remove Windows calibration";
            this.checkBox_RemoveWindowsCalibration.UseVisualStyleBackColor = true;
            // 
            // radioButton_Custom4PointCalibration
            // 
            this.radioButton_Custom4PointCalibration.AutoSize = true;
            this.radioButton_Custom4PointCalibration.Enabled = false;
            this.radioButton_Custom4PointCalibration.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton_Custom4PointCalibration.Location = new System.Drawing.Point(232, 49);
            this.radioButton_Custom4PointCalibration.Name = "radioButton_Custom4PointCalibration";
            this.radioButton_Custom4PointCalibration.Size = new System.Drawing.Size(188, 20);
            this.radioButton_Custom4PointCalibration.TabIndex = 4;
            this.radioButton_Custom4PointCalibration.Text = "Windows &4 point calibration";
            this.radioButton_Custom4PointCalibration.UseVisualStyleBackColor = true;
            this.radioButton_Custom4PointCalibration.Visible = false;
            this.radioButton_Custom4PointCalibration.CheckedChanged += new System.EventHandler(this.radioButton_Custom4PointCalibration_CheckedChanged);
            // 
            // radioButton_Windows16PointCalibration
            // 
            this.radioButton_Windows16PointCalibration.AutoSize = true;
            this.radioButton_Windows16PointCalibration.Enabled = false;
            this.radioButton_Windows16PointCalibration.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton_Windows16PointCalibration.Location = new System.Drawing.Point(232, 28);
            this.radioButton_Windows16PointCalibration.Name = "radioButton_Windows16PointCalibration";
            this.radioButton_Windows16PointCalibration.Size = new System.Drawing.Size(195, 20);
            this.radioButton_Windows16PointCalibration.TabIndex = 3;
            this.radioButton_Windows16PointCalibration.Text = "Windows &16 point calibration";
            this.radioButton_Windows16PointCalibration.UseVisualStyleBackColor = true;
            this.radioButton_Windows16PointCalibration.Visible = false;
            this.radioButton_Windows16PointCalibration.CheckedChanged += new System.EventHandler(this.radioButton_Windows16PointCalibration_CheckedChanged);
            // 
            // label_CalibrateControl_RunAsAdmin_Message
            // 
            this.label_CalibrateControl_RunAsAdmin_Message.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_CalibrateControl_RunAsAdmin_Message.ForeColor = System.Drawing.Color.Red;
            this.label_CalibrateControl_RunAsAdmin_Message.Location = new System.Drawing.Point(220, 16);
            this.label_CalibrateControl_RunAsAdmin_Message.Name = "label_CalibrateControl_RunAsAdmin_Message";
            this.label_CalibrateControl_RunAsAdmin_Message.Size = new System.Drawing.Size(259, 60);
            this.label_CalibrateControl_RunAsAdmin_Message.TabIndex = 2;
            this.label_CalibrateControl_RunAsAdmin_Message.Text = "Administrator access is required to perform this step. Close the application then" +
                " right-click on SelsaRex.exe and select\r\n\"Run as administrator\".\r\n";
            this.label_CalibrateControl_RunAsAdmin_Message.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button_OK);
            this.panel1.Controls.Add(this.button_Cancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 401);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(484, 60);
            this.panel1.TabIndex = 2;
            // 
            // CalibrateControlForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(484, 461);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel_CustomCalibrationMargins);
            this.Controls.Add(this.panel_WindowsCalibrationOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CalibrateControlForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Calibrate Control";
            this.Load += new System.EventHandler(this.CalibrateControlForm_Load);
            this.panel_CustomCalibrationMargins.ResumeLayout(false);
            this.panel_CustomCalibrationMargins.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Top)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Right)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Bottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Left)).EndInit();
            this.panel_diagramLarge.ResumeLayout(false);
            this.panel_WindowsCalibrationOptions.ResumeLayout(false);
            this.panel_WindowsCalibrationOptions.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label_CalibrationControl_Instruction;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Panel panel_CustomCalibrationMargins;
        private System.Windows.Forms.Label label_Top;
        private System.Windows.Forms.Label label_Right;
        private System.Windows.Forms.Label label_Bottom;
        private System.Windows.Forms.Label label_Left;
        private System.Windows.Forms.NumericUpDown numUpDown_Right;
        private System.Windows.Forms.NumericUpDown numUpDown_Bottom;
        private System.Windows.Forms.NumericUpDown numUpDown_Left;
        private System.Windows.Forms.NumericUpDown numUpDown_Top;
        private System.Windows.Forms.Panel panel_WindowsCalibrationOptions;
        private System.Windows.Forms.RadioButton radioButton_Custom4PointCalibration;
        private System.Windows.Forms.RadioButton radioButton_Windows16PointCalibration;
        private System.Windows.Forms.Label label_CustomCalibrationMargins;
        private System.Windows.Forms.Label label_WindowsCalibrationOptions;
        private System.Windows.Forms.CheckBox checkBox_RemoveWindowsCalibration;
        private System.Windows.Forms.Panel panel_diagramSmall;
        private System.Windows.Forms.Panel panel_diagramLarge;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_CalibrateControl_RunAsAdmin_Message;
    }
}
