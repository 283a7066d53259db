namespace ZXY200_Config_Tool
{
    partial class LargeRawDataForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LargeRawDataForm));
            this.panel_TestSensor = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel_TestSensor
            // 
            this.panel_TestSensor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_TestSensor.Location = new System.Drawing.Point(0, 0);
            this.panel_TestSensor.Name = "panel_TestSensor";
            this.panel_TestSensor.Size = new System.Drawing.Size(1344, 898);
            this.panel_TestSensor.TabIndex = 0;
            this.panel_TestSensor.Resize += new System.EventHandler(this.panel_TestSensor_Resize);
            // 
            // LargeRawDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1344, 898);
            this.Controls.Add(this.panel_TestSensor);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimizeBox = false;
            this.Name = "LargeRawDataForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Test Sensor. Press \"ESC\" to exit.";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LargeRawDataForm_KeyUp);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_TestSensor;
    }
}
