namespace WelleRel.Views
{
	partial class SensitivityView
	{
		/// <summary>Required designer variable.</summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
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
			((System.ComponentModel.ISupportInitialize)(this.trackBar_LowerTouchThreshold)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_GlassThickness)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_TouchThreshold)).BeginInit();
			this.SuspendLayout();
			// 
			// label_LowerTouchThreshold
			// 
			this.label_LowerTouchThreshold.AutoSize = true;
			this.label_LowerTouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label_LowerTouchThreshold.ForeColor = System.Drawing.Color.Green;
			this.label_LowerTouchThreshold.Location = new System.Drawing.Point(289, 323);
			this.label_LowerTouchThreshold.Name = "label_LowerTouchThreshold";
			this.label_LowerTouchThreshold.Size = new System.Drawing.Size(159, 13);
			this.label_LowerTouchThreshold.TabIndex = 65;
			this.label_LowerTouchThreshold.Text = "Deactivation Threshold: xx";
			this.label_LowerTouchThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// button_Increase_LowerTouchThreshold
			// 
			this.button_Increase_LowerTouchThreshold.Enabled = false;
			this.button_Increase_LowerTouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button_Increase_LowerTouchThreshold.Location = new System.Drawing.Point(560, 323);
			this.button_Increase_LowerTouchThreshold.Name = "button_Increase_LowerTouchThreshold";
			this.button_Increase_LowerTouchThreshold.Size = new System.Drawing.Size(63, 63);
			this.button_Increase_LowerTouchThreshold.TabIndex = 59;
			this.button_Increase_LowerTouchThreshold.Text = "+";
			this.button_Increase_LowerTouchThreshold.UseVisualStyleBackColor = true;
			this.button_Increase_LowerTouchThreshold.Visible = false;
			this.button_Increase_LowerTouchThreshold.Click += new System.EventHandler(this.button_Increase_LowerTouchThreshold_Click);
			// 
			// trackBar_LowerTouchThreshold
			// 
			this.trackBar_LowerTouchThreshold.BackColor = System.Drawing.Color.White;
			this.trackBar_LowerTouchThreshold.Enabled = false;
			this.trackBar_LowerTouchThreshold.Location = new System.Drawing.Point(182, 341);
			this.trackBar_LowerTouchThreshold.Maximum = 100;
			this.trackBar_LowerTouchThreshold.Name = "trackBar_LowerTouchThreshold";
			this.trackBar_LowerTouchThreshold.Size = new System.Drawing.Size(372, 45);
			this.trackBar_LowerTouchThreshold.TabIndex = 57;
			this.trackBar_LowerTouchThreshold.Value = 19;
			this.trackBar_LowerTouchThreshold.Visible = false;
			this.trackBar_LowerTouchThreshold.Scroll += new System.EventHandler(this.trackBar_LowerTouchThreshold_Scroll);
			this.trackBar_LowerTouchThreshold.KeyUp += new System.Windows.Forms.KeyEventHandler(this.trackBar_LowerTouchThreshold_KeyUp);
			this.trackBar_LowerTouchThreshold.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_LowerTouchThreshold_MouseUp);
			// 
			// button_Decrease_LowerTouchThreshold
			// 
			this.button_Decrease_LowerTouchThreshold.Enabled = false;
			this.button_Decrease_LowerTouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button_Decrease_LowerTouchThreshold.Location = new System.Drawing.Point(113, 323);
			this.button_Decrease_LowerTouchThreshold.Name = "button_Decrease_LowerTouchThreshold";
			this.button_Decrease_LowerTouchThreshold.Size = new System.Drawing.Size(63, 63);
			this.button_Decrease_LowerTouchThreshold.TabIndex = 56;
			this.button_Decrease_LowerTouchThreshold.Text = "-";
			this.button_Decrease_LowerTouchThreshold.UseVisualStyleBackColor = true;
			this.button_Decrease_LowerTouchThreshold.Visible = false;
			this.button_Decrease_LowerTouchThreshold.Click += new System.EventHandler(this.button_Decrease_LowerTouchThreshold_Click);
			// 
			// label_GlassThickness
			// 
			this.label_GlassThickness.AutoSize = true;
			this.label_GlassThickness.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label_GlassThickness.ForeColor = System.Drawing.Color.Green;
			this.label_GlassThickness.Location = new System.Drawing.Point(298, 92);
			this.label_GlassThickness.Name = "label_GlassThickness";
			this.label_GlassThickness.Size = new System.Drawing.Size(140, 13);
			this.label_GlassThickness.TabIndex = 64;
			this.label_GlassThickness.Text = "Coarse Sensitivity: XXX";
			this.label_GlassThickness.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label_GlassThickness.Visible = false;
			// 
			// button_Increase_GlassThickness
			// 
			this.button_Increase_GlassThickness.Enabled = false;
			this.button_Increase_GlassThickness.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button_Increase_GlassThickness.Location = new System.Drawing.Point(560, 103);
			this.button_Increase_GlassThickness.Name = "button_Increase_GlassThickness";
			this.button_Increase_GlassThickness.Size = new System.Drawing.Size(63, 63);
			this.button_Increase_GlassThickness.TabIndex = 52;
			this.button_Increase_GlassThickness.Text = "+";
			this.button_Increase_GlassThickness.UseVisualStyleBackColor = true;
			this.button_Increase_GlassThickness.Visible = false;
			this.button_Increase_GlassThickness.Click += new System.EventHandler(this.button_Increase_GlassThickness_Click);
			// 
			// trackBar_GlassThickness
			// 
			this.trackBar_GlassThickness.BackColor = System.Drawing.Color.White;
			this.trackBar_GlassThickness.Enabled = false;
			this.trackBar_GlassThickness.Location = new System.Drawing.Point(182, 110);
			this.trackBar_GlassThickness.Maximum = 1;
			this.trackBar_GlassThickness.Minimum = 1;
			this.trackBar_GlassThickness.Name = "trackBar_GlassThickness";
			this.trackBar_GlassThickness.Size = new System.Drawing.Size(372, 45);
			this.trackBar_GlassThickness.TabIndex = 51;
			this.trackBar_GlassThickness.Value = 1;
			this.trackBar_GlassThickness.Visible = false;
			this.trackBar_GlassThickness.Scroll += new System.EventHandler(this.trackBar_GlassThickness_Scroll);
			this.trackBar_GlassThickness.KeyUp += new System.Windows.Forms.KeyEventHandler(this.trackBar_GlassThickness_KeyUp);
			this.trackBar_GlassThickness.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_GlassThickness_MouseUp);
			// 
			// button_Decrease_GlassThickness
			// 
			this.button_Decrease_GlassThickness.Enabled = false;
			this.button_Decrease_GlassThickness.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button_Decrease_GlassThickness.Location = new System.Drawing.Point(113, 103);
			this.button_Decrease_GlassThickness.Name = "button_Decrease_GlassThickness";
			this.button_Decrease_GlassThickness.Size = new System.Drawing.Size(63, 63);
			this.button_Decrease_GlassThickness.TabIndex = 50;
			this.button_Decrease_GlassThickness.Text = "-";
			this.button_Decrease_GlassThickness.UseVisualStyleBackColor = true;
			this.button_Decrease_GlassThickness.Visible = false;
			this.button_Decrease_GlassThickness.Click += new System.EventHandler(this.button_Decrease_GlassThickness_Click);
			// 
			// label_TouchThreshold_Instruction
			// 
			this.label_TouchThreshold_Instruction.AutoSize = true;
			this.label_TouchThreshold_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label_TouchThreshold_Instruction.Location = new System.Drawing.Point(144, 33);
			this.label_TouchThreshold_Instruction.Name = "label_TouchThreshold_Instruction";
			this.label_TouchThreshold_Instruction.Size = new System.Drawing.Size(448, 34);
			this.label_TouchThreshold_Instruction.TabIndex = 63;
			this.label_TouchThreshold_Instruction.Text = "This page provides a manual override for the Touch Sensitivity, to cater for \r\nsystems where the Basic Setup has not achieved the required operation.";
			// 
			// button_SuggestedSettings_TouchThreshold
			// 
			this.button_SuggestedSettings_TouchThreshold.Enabled = false;
			this.button_SuggestedSettings_TouchThreshold.Font = new System.Drawing.Font("Segoe UI", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button_SuggestedSettings_TouchThreshold.Location = new System.Drawing.Point(648, 373);
			this.button_SuggestedSettings_TouchThreshold.Name = "button_SuggestedSettings_TouchThreshold";
			this.button_SuggestedSettings_TouchThreshold.Size = new System.Drawing.Size(90, 50);
			this.button_SuggestedSettings_TouchThreshold.TabIndex = 60;
			this.button_SuggestedSettings_TouchThreshold.Text = "Suggested Settings";
			this.button_SuggestedSettings_TouchThreshold.UseVisualStyleBackColor = true;
			this.button_SuggestedSettings_TouchThreshold.Visible = false;
			this.button_SuggestedSettings_TouchThreshold.Click += new System.EventHandler(this.button_SuggestedSettings_TouchThreshold_Click);
			// 
			// label_TouchThreshold
			// 
			this.label_TouchThreshold.AutoSize = true;
			this.label_TouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label_TouchThreshold.ForeColor = System.Drawing.Color.Green;
			this.label_TouchThreshold.Location = new System.Drawing.Point(296, 208);
			this.label_TouchThreshold.Name = "label_TouchThreshold";
			this.label_TouchThreshold.Size = new System.Drawing.Size(144, 13);
			this.label_TouchThreshold.TabIndex = 58;
			this.label_TouchThreshold.Text = "Activation Threshold: xx";
			this.label_TouchThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progressBar_SignalLevel_Threshold
			// 
			this.progressBar_SignalLevel_Threshold.Enabled = false;
			this.progressBar_SignalLevel_Threshold.Location = new System.Drawing.Point(193, 257);
			this.progressBar_SignalLevel_Threshold.MarqueeAnimationSpeed = 1;
			this.progressBar_SignalLevel_Threshold.Maximum = 500;
			this.progressBar_SignalLevel_Threshold.Name = "progressBar_SignalLevel_Threshold";
			this.progressBar_SignalLevel_Threshold.Size = new System.Drawing.Size(351, 20);
			this.progressBar_SignalLevel_Threshold.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar_SignalLevel_Threshold.TabIndex = 61;
			this.progressBar_SignalLevel_Threshold.Visible = false;
			// 
			// button_Increase_TouchThreshold
			// 
			this.button_Increase_TouchThreshold.Enabled = false;
			this.button_Increase_TouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button_Increase_TouchThreshold.Location = new System.Drawing.Point(560, 219);
			this.button_Increase_TouchThreshold.Name = "button_Increase_TouchThreshold";
			this.button_Increase_TouchThreshold.Size = new System.Drawing.Size(63, 63);
			this.button_Increase_TouchThreshold.TabIndex = 55;
			this.button_Increase_TouchThreshold.Text = "+";
			this.button_Increase_TouchThreshold.UseVisualStyleBackColor = true;
			this.button_Increase_TouchThreshold.Click += new System.EventHandler(this.button_Increase_TouchThreshold_Click);
			// 
			// trackBar_TouchThreshold
			// 
			this.trackBar_TouchThreshold.BackColor = System.Drawing.Color.White;
			this.trackBar_TouchThreshold.Enabled = false;
			this.trackBar_TouchThreshold.Location = new System.Drawing.Point(182, 225);
			this.trackBar_TouchThreshold.Maximum = 100;
			this.trackBar_TouchThreshold.Name = "trackBar_TouchThreshold";
			this.trackBar_TouchThreshold.Size = new System.Drawing.Size(372, 45);
			this.trackBar_TouchThreshold.TabIndex = 54;
			this.trackBar_TouchThreshold.Value = 21;
			this.trackBar_TouchThreshold.Scroll += new System.EventHandler(this.trackBar_TouchThreshold_Scroll);
			this.trackBar_TouchThreshold.KeyUp += new System.Windows.Forms.KeyEventHandler(this.trackBar_TouchThreshold_KeyUp);
			this.trackBar_TouchThreshold.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_TouchThreshold_MouseUp);
			// 
			// label_SignalLevel_TouchThreshold
			// 
			this.label_SignalLevel_TouchThreshold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label_SignalLevel_TouchThreshold.AutoSize = true;
			this.label_SignalLevel_TouchThreshold.Enabled = false;
			this.label_SignalLevel_TouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label_SignalLevel_TouchThreshold.ForeColor = System.Drawing.Color.Green;
			this.label_SignalLevel_TouchThreshold.Location = new System.Drawing.Point(315, 280);
			this.label_SignalLevel_TouchThreshold.Name = "label_SignalLevel_TouchThreshold";
			this.label_SignalLevel_TouchThreshold.Size = new System.Drawing.Size(106, 13);
			this.label_SignalLevel_TouchThreshold.TabIndex = 62;
			this.label_SignalLevel_TouchThreshold.Text = "Signal Level: 000";
			this.label_SignalLevel_TouchThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label_SignalLevel_TouchThreshold.Visible = false;
			// 
			// button_Decrease_TouchThreshold
			// 
			this.button_Decrease_TouchThreshold.Enabled = false;
			this.button_Decrease_TouchThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button_Decrease_TouchThreshold.Location = new System.Drawing.Point(113, 219);
			this.button_Decrease_TouchThreshold.Name = "button_Decrease_TouchThreshold";
			this.button_Decrease_TouchThreshold.Size = new System.Drawing.Size(63, 63);
			this.button_Decrease_TouchThreshold.TabIndex = 53;
			this.button_Decrease_TouchThreshold.Text = "-";
			this.button_Decrease_TouchThreshold.UseVisualStyleBackColor = true;
			this.button_Decrease_TouchThreshold.Click += new System.EventHandler(this.button_Decrease_TouchThreshold_Click);
			// 
			// SensitivityView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.label_LowerTouchThreshold);
			this.Controls.Add(this.button_Increase_LowerTouchThreshold);
			this.Controls.Add(this.trackBar_LowerTouchThreshold);
			this.Controls.Add(this.button_Decrease_LowerTouchThreshold);
			this.Controls.Add(this.label_GlassThickness);
			this.Controls.Add(this.button_Increase_GlassThickness);
			this.Controls.Add(this.trackBar_GlassThickness);
			this.Controls.Add(this.button_Decrease_GlassThickness);
			this.Controls.Add(this.label_TouchThreshold_Instruction);
			this.Controls.Add(this.button_SuggestedSettings_TouchThreshold);
			this.Controls.Add(this.label_TouchThreshold);
			this.Controls.Add(this.progressBar_SignalLevel_Threshold);
			this.Controls.Add(this.button_Increase_TouchThreshold);
			this.Controls.Add(this.trackBar_TouchThreshold);
			this.Controls.Add(this.label_SignalLevel_TouchThreshold);
			this.Controls.Add(this.button_Decrease_TouchThreshold);
			this.MaximumSize = new System.Drawing.Size(762, 447);
			this.MinimumSize = new System.Drawing.Size(762, 447);
			this.Name = "SensitivityView";
			this.Size = new System.Drawing.Size(762, 447);
			((System.ComponentModel.ISupportInitialize)(this.trackBar_LowerTouchThreshold)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_GlassThickness)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_TouchThreshold)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label_LowerTouchThreshold;
		private System.Windows.Forms.Button button_Increase_LowerTouchThreshold;
		private System.Windows.Forms.TrackBar trackBar_LowerTouchThreshold;
		private System.Windows.Forms.Button button_Decrease_LowerTouchThreshold;
		private System.Windows.Forms.Label label_GlassThickness;
		private System.Windows.Forms.Button button_Increase_GlassThickness;
		private System.Windows.Forms.TrackBar trackBar_GlassThickness;
		private System.Windows.Forms.Button button_Decrease_GlassThickness;
		private System.Windows.Forms.Label label_TouchThreshold_Instruction;
		private System.Windows.Forms.Button button_SuggestedSettings_TouchThreshold;
		private System.Windows.Forms.Label label_TouchThreshold;
		private System.Windows.Forms.ProgressBar progressBar_SignalLevel_Threshold;
		private System.Windows.Forms.Button button_Increase_TouchThreshold;
		private System.Windows.Forms.TrackBar trackBar_TouchThreshold;
		private System.Windows.Forms.Label label_SignalLevel_TouchThreshold;
		private System.Windows.Forms.Button button_Decrease_TouchThreshold;
	}
}
