namespace WelleRel.Views {
    partial class AxisOptionsView {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.label_AxisOptions_InvertX = new System.Windows.Forms.Label();
            this.checkBox_SwapXY = new System.Windows.Forms.CheckBox();
            this.button_SwapXY = new System.Windows.Forms.Button();
            this.label_AxisOptions_SwapXY = new System.Windows.Forms.Label();
            this.label_AxisOptions_InvertY = new System.Windows.Forms.Label();
            this.checkBox_InvertXAxis = new System.Windows.Forms.CheckBox();
            this.checkBox_InvertYAxis = new System.Windows.Forms.CheckBox();
            this.button_InvertXAxis = new System.Windows.Forms.Button();
            this.button_InvertYAxis = new System.Windows.Forms.Button();
            this.panel_XAxis = new System.Windows.Forms.Panel();
            this.panel_YAxis = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel_XAxis.SuspendLayout();
            this.panel_YAxis.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_AxisOptions_InvertX
            // 
            this.label_AxisOptions_InvertX.BackColor = System.Drawing.Color.White;
            this.label_AxisOptions_InvertX.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_AxisOptions_InvertX.Location = new System.Drawing.Point(577, 32);
            this.label_AxisOptions_InvertX.Name = "label_AxisOptions_InvertX";
            this.label_AxisOptions_InvertX.Size = new System.Drawing.Size(145, 40);
            this.label_AxisOptions_InvertX.TabIndex = 16;
            this.label_AxisOptions_InvertX.Text = "Enabling this reverses horizontal movement.";
            this.label_AxisOptions_InvertX.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // checkBox_SwapXY
            // 
            this.checkBox_SwapXY.AutoSize = true;
            this.checkBox_SwapXY.Enabled = false;
            this.checkBox_SwapXY.Location = new System.Drawing.Point(290, 91);
            this.checkBox_SwapXY.Name = "checkBox_SwapXY";
            this.checkBox_SwapXY.Size = new System.Drawing.Size(15, 14);
            this.checkBox_SwapXY.TabIndex = 12;
            this.checkBox_SwapXY.TabStop = false;
            this.checkBox_SwapXY.UseVisualStyleBackColor = true;
            this.checkBox_SwapXY.CheckedChanged += new System.EventHandler(this.checkBox_SwapXY_CheckedChanged);
            // 
            // button_SwapXY
            // 
            this.button_SwapXY.Enabled = false;
            this.button_SwapXY.Location = new System.Drawing.Point(111, 76);
            this.button_SwapXY.Name = "button_SwapXY";
            this.button_SwapXY.Size = new System.Drawing.Size(210, 130);
            this.button_SwapXY.TabIndex = 10;
            this.button_SwapXY.Text = "Swap X-Y Axes";
            this.button_SwapXY.UseVisualStyleBackColor = true;
            this.button_SwapXY.Click += new System.EventHandler(this.button_SwapXY_Click);
            // 
            // label_AxisOptions_SwapXY
            // 
            this.label_AxisOptions_SwapXY.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_AxisOptions_SwapXY.Location = new System.Drawing.Point(134, 216);
            this.label_AxisOptions_SwapXY.Name = "label_AxisOptions_SwapXY";
            this.label_AxisOptions_SwapXY.Size = new System.Drawing.Size(153, 67);
            this.label_AxisOptions_SwapXY.TabIndex = 15;
            this.label_AxisOptions_SwapXY.Text = "Enabling this swaps horizontal movement for vertical and vice-versa.";
            this.label_AxisOptions_SwapXY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_AxisOptions_InvertY
            // 
            this.label_AxisOptions_InvertY.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_AxisOptions_InvertY.Location = new System.Drawing.Point(18, 267);
            this.label_AxisOptions_InvertY.Name = "label_AxisOptions_InvertY";
            this.label_AxisOptions_InvertY.Size = new System.Drawing.Size(141, 40);
            this.label_AxisOptions_InvertY.TabIndex = 17;
            this.label_AxisOptions_InvertY.Text = "Enabling this reverses vertical movement.";
            // 
            // checkBox_InvertXAxis
            // 
            this.checkBox_InvertXAxis.AutoSize = true;
            this.checkBox_InvertXAxis.Enabled = false;
            this.checkBox_InvertXAxis.Location = new System.Drawing.Point(517, 43);
            this.checkBox_InvertXAxis.Name = "checkBox_InvertXAxis";
            this.checkBox_InvertXAxis.Size = new System.Drawing.Size(15, 14);
            this.checkBox_InvertXAxis.TabIndex = 13;
            this.checkBox_InvertXAxis.TabStop = false;
            this.checkBox_InvertXAxis.UseVisualStyleBackColor = true;
            this.checkBox_InvertXAxis.CheckedChanged += new System.EventHandler(this.checkBox_InvertXAxis_CheckedChanged);
            // 
            // checkBox_InvertYAxis
            // 
            this.checkBox_InvertYAxis.AutoSize = true;
            this.checkBox_InvertYAxis.Enabled = false;
            this.checkBox_InvertYAxis.Location = new System.Drawing.Point(84, 44);
            this.checkBox_InvertYAxis.Name = "checkBox_InvertYAxis";
            this.checkBox_InvertYAxis.Size = new System.Drawing.Size(15, 14);
            this.checkBox_InvertYAxis.TabIndex = 14;
            this.checkBox_InvertYAxis.TabStop = false;
            this.checkBox_InvertYAxis.UseVisualStyleBackColor = true;
            this.checkBox_InvertYAxis.CheckedChanged += new System.EventHandler(this.checkBox_InvertYAxis_CheckedChanged);
            // 
            // button_InvertXAxis
            // 
            this.button_InvertXAxis.Enabled = false;
            this.button_InvertXAxis.Location = new System.Drawing.Point(193, 17);
            this.button_InvertXAxis.Name = "button_InvertXAxis";
            this.button_InvertXAxis.Size = new System.Drawing.Size(378, 65);
            this.button_InvertXAxis.TabIndex = 9;
            this.button_InvertXAxis.Text = "Invert X Axis";
            this.button_InvertXAxis.UseVisualStyleBackColor = true;
            this.button_InvertXAxis.Click += new System.EventHandler(this.button_InvertXAxis_Click);
            // 
            // button_InvertYAxis
            // 
            this.button_InvertYAxis.Enabled = false;
            this.button_InvertYAxis.Location = new System.Drawing.Point(50, 9);
            this.button_InvertYAxis.Name = "button_InvertYAxis";
            this.button_InvertYAxis.Size = new System.Drawing.Size(80, 245);
            this.button_InvertYAxis.TabIndex = 11;
            this.button_InvertYAxis.Text = "Invert Y Axis";
            this.button_InvertYAxis.UseVisualStyleBackColor = true;
            this.button_InvertYAxis.Click += new System.EventHandler(this.button_InvertYAxis_Click);
            // 
            // panel_XAxis
            // 
            this.panel_XAxis.Controls.Add(this.checkBox_InvertXAxis);
            this.panel_XAxis.Controls.Add(this.button_InvertXAxis);
            this.panel_XAxis.Controls.Add(this.label_AxisOptions_InvertX);
            this.panel_XAxis.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_XAxis.Location = new System.Drawing.Point(0, 0);
            this.panel_XAxis.Name = "panel_XAxis";
            this.panel_XAxis.Size = new System.Drawing.Size(762, 95);
            this.panel_XAxis.TabIndex = 18;
            // 
            // panel_YAxis
            // 
            this.panel_YAxis.Controls.Add(this.checkBox_InvertYAxis);
            this.panel_YAxis.Controls.Add(this.label_AxisOptions_InvertY);
            this.panel_YAxis.Controls.Add(this.button_InvertYAxis);
            this.panel_YAxis.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_YAxis.Location = new System.Drawing.Point(0, 95);
            this.panel_YAxis.Name = "panel_YAxis";
            this.panel_YAxis.Size = new System.Drawing.Size(179, 352);
            this.panel_YAxis.TabIndex = 19;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBox_SwapXY);
            this.panel1.Controls.Add(this.button_SwapXY);
            this.panel1.Controls.Add(this.label_AxisOptions_SwapXY);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(179, 95);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(583, 352);
            this.panel1.TabIndex = 20;
            // 
            // AxisOptionsView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel_YAxis);
            this.Controls.Add(this.panel_XAxis);
            this.MaximumSize = new System.Drawing.Size(762, 447);
            this.MinimumSize = new System.Drawing.Size(762, 447);
            this.Name = "AxisOptionsView";
            this.Size = new System.Drawing.Size(762, 447);
            this.panel_XAxis.ResumeLayout(false);
            this.panel_XAxis.PerformLayout();
            this.panel_YAxis.ResumeLayout(false);
            this.panel_YAxis.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label label_AxisOptions_InvertX;
        private System.Windows.Forms.CheckBox checkBox_SwapXY;
        private System.Windows.Forms.Button button_SwapXY;
        private System.Windows.Forms.Label label_AxisOptions_SwapXY;
        private System.Windows.Forms.Label label_AxisOptions_InvertY;
        private System.Windows.Forms.CheckBox checkBox_InvertXAxis;
        private System.Windows.Forms.CheckBox checkBox_InvertYAxis;
        private System.Windows.Forms.Button button_InvertXAxis;
        private System.Windows.Forms.Button button_InvertYAxis;
        private System.Windows.Forms.Panel panel_XAxis;
        private System.Windows.Forms.Panel panel_YAxis;
        private System.Windows.Forms.Panel panel1;
    }
}
