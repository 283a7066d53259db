namespace WelleRel.Views
{
    partial class ControllerCalibrationView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panel_ControllerCalibration;
        private System.Windows.Forms.Label label_Guidance;
        private System.Windows.Forms.Timer timer_collectData;
        private System.Windows.Forms.Timer timer_Watchdog;
        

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
            this.panel_ControllerCalibration = new System.Windows.Forms.Panel();
            this.label_Guidance = new System.Windows.Forms.Label();
            this.timer_collectData = new System.Windows.Forms.Timer(this.components);
            this.timer_Watchdog = new System.Windows.Forms.Timer(this.components);
            this.panel_ControllerCalibration.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_ControllerCalibration
            // 
            this.panel_ControllerCalibration.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel_ControllerCalibration.Controls.Add(this.label_Guidance);
            this.panel_ControllerCalibration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_ControllerCalibration.Location = new System.Drawing.Point(0, 0);
            this.panel_ControllerCalibration.Name = "panel_ControllerCalibration";
            this.panel_ControllerCalibration.Size = new System.Drawing.Size(800, 600);
            this.panel_ControllerCalibration.TabIndex = 0;
            this.panel_ControllerCalibration.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // label_Guidance
            // 
            this.label_Guidance.AutoSize = true;
            this.label_Guidance.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Guidance.Location = new System.Drawing.Point(400, 300);
            this.label_Guidance.Name = "label_Guidance";
            this.label_Guidance.Size = new System.Drawing.Size(205, 45);
            this.label_Guidance.TabIndex = 0;
            this.label_Guidance.Text = "<Guidance>";
            this.label_Guidance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer_collectData
            // 
            this.timer_collectData.Tick += new System.EventHandler(this.timer_collectData_Tick);
            // 
            // timer_Watchdog
            // 
            this.timer_Watchdog.Interval = 1000;
            this.timer_Watchdog.Tick += new System.EventHandler(this.timer_Watchdog_Tick);
            // 
            // ControllerCalibrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.panel_ControllerCalibration);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControllerCalibrationForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SelsaRex - ControllerCalibration - Press ESC to exit";
            this.Load += new System.EventHandler(this.ControllerCalibrationForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ControllerCalibrationForm_KeyDown);
            this.panel_ControllerCalibration.ResumeLayout(false);
            this.panel_ControllerCalibration.PerformLayout();
            this.ResumeLayout(false);

        
        }

        #endregion
    }
}
