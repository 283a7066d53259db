namespace WelleRel.Views {
    partial class IndicatorBarView {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.panel_BottomPanel = new System.Windows.Forms.Panel();
            this.label_Ack = new System.Windows.Forms.Label();
            this.label_LED_Failsafe = new System.Windows.Forms.Label();
            this.label_Status = new System.Windows.Forms.Label();
            this.label_LED_Noise = new System.Windows.Forms.Label();
            this.label_LED_Palm = new System.Windows.Forms.Label();
            this.label_LED_Touch = new System.Windows.Forms.Label();
            this.timer_Indicators = new System.Windows.Forms.Timer(this.components);
            this.label_SelectDevice = new System.Windows.Forms.Label();
            this.timer_CommsResult = new System.Windows.Forms.Timer(this.components);
            this.panel_BottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_BottomPanel
            // 
            this.panel_BottomPanel.BackColor = System.Drawing.SystemColors.Control;
            this.panel_BottomPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_BottomPanel.Controls.Add(this.label_Ack);
            this.panel_BottomPanel.Controls.Add(this.label_LED_Failsafe);
            this.panel_BottomPanel.Controls.Add(this.label_Status);
            this.panel_BottomPanel.Controls.Add(this.label_LED_Noise);
            this.panel_BottomPanel.Controls.Add(this.label_LED_Palm);
            this.panel_BottomPanel.Controls.Add(this.label_LED_Touch);
            this.panel_BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_BottomPanel.Location = new System.Drawing.Point(0, 19);
            this.panel_BottomPanel.MinimumSize = new System.Drawing.Size(784, 19);
            this.panel_BottomPanel.Name = "panel_BottomPanel";
            this.panel_BottomPanel.Size = new System.Drawing.Size(784, 19);
            this.panel_BottomPanel.TabIndex = 1;
            // 
            // label_Ack
            // 
            this.label_Ack.BackColor = System.Drawing.Color.Green;
            this.label_Ack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_Ack.ForeColor = System.Drawing.Color.White;
            this.label_Ack.Location = new System.Drawing.Point(0, 0);
            this.label_Ack.Name = "label_Ack";
            this.label_Ack.Size = new System.Drawing.Size(635, 17);
            this.label_Ack.TabIndex = 55;
            this.label_Ack.Text = "Updated Controller";
            this.label_Ack.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_Ack.Visible = false;
            // 
            // label_LED_Failsafe
            // 
            this.label_LED_Failsafe.BackColor = System.Drawing.Color.Red;
            this.label_LED_Failsafe.ForeColor = System.Drawing.Color.White;
            this.label_LED_Failsafe.Location = new System.Drawing.Point(186, 0);
            this.label_LED_Failsafe.Name = "label_LED_Failsafe";
            this.label_LED_Failsafe.Size = new System.Drawing.Size(62, 18);
            this.label_LED_Failsafe.TabIndex = 60;
            this.label_LED_Failsafe.Text = "FailSafe";
            this.label_LED_Failsafe.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_LED_Failsafe.Visible = false;
            // 
            // label_Status
            // 
            this.label_Status.AutoSize = true;
            this.label_Status.Dock = System.Windows.Forms.DockStyle.Right;
            this.label_Status.Location = new System.Drawing.Point(635, 0);
            this.label_Status.Margin = new System.Windows.Forms.Padding(3);
            this.label_Status.Name = "label_Status";
            this.label_Status.Size = new System.Drawing.Size(147, 13);
            this.label_Status.TabIndex = 59;
            this.label_Status.Text = "<Show state/user messages>";
            this.label_Status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_LED_Noise
            // 
            this.label_LED_Noise.BackColor = System.Drawing.Color.OrangeRed;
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
            this.label_LED_Touch.ForeColor = System.Drawing.Color.White;
            this.label_LED_Touch.Location = new System.Drawing.Point(0, 0);
            this.label_LED_Touch.Name = "label_LED_Touch";
            this.label_LED_Touch.Size = new System.Drawing.Size(62, 18);
            this.label_LED_Touch.TabIndex = 56;
            this.label_LED_Touch.Text = "Touch";
            this.label_LED_Touch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_LED_Touch.Visible = false;
            // 
            // timer_Indicators
            // 
            this.timer_Indicators.Interval = 200;
            // 
            // label_SelectDevice
            // 
            this.label_SelectDevice.BackColor = System.Drawing.SystemColors.Window;
            this.label_SelectDevice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_SelectDevice.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_SelectDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_SelectDevice.Location = new System.Drawing.Point(0, 0);
            this.label_SelectDevice.Margin = new System.Windows.Forms.Padding(0);
            this.label_SelectDevice.MinimumSize = new System.Drawing.Size(784, 19);
            this.label_SelectDevice.Name = "label_SelectDevice";
            this.label_SelectDevice.Size = new System.Drawing.Size(784, 19);
            this.label_SelectDevice.TabIndex = 3;
            this.label_SelectDevice.Text = "Bratetor Touchscreen Controller";
            this.label_SelectDevice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer_CommsResult
            // 
            this.timer_CommsResult.Interval = 1000;
            this.timer_CommsResult.Tick += new System.EventHandler(this.showCommsResultTimer_Tick);
            // 
            // IndicatorBarView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.panel_BottomPanel);
            this.Controls.Add(this.label_SelectDevice);
            this.MaximumSize = new System.Drawing.Size(800, 38);
            this.MinimumSize = new System.Drawing.Size(784, 38);
            this.Name = "IndicatorBarView";
            this.Size = new System.Drawing.Size(784, 38);
            this.panel_BottomPanel.ResumeLayout(false);
            this.panel_BottomPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Panel panel_BottomPanel;
        private System.Windows.Forms.Label label_LED_Failsafe;
        private System.Windows.Forms.Label label_Ack;
        private System.Windows.Forms.Label label_Status;
        private System.Windows.Forms.Label label_LED_Noise;
        private System.Windows.Forms.Label label_LED_Palm;
        private System.Windows.Forms.Label label_LED_Touch;
        private System.Windows.Forms.Timer timer_Indicators;
        private System.Windows.Forms.Label label_SelectDevice;
        private System.Windows.Forms.Timer timer_CommsResult;
    }
}
