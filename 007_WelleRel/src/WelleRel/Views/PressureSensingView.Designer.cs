using System.ComponentModel;
using System.Windows.Forms;

namespace WelleRel.Views
{
    partial class PressureSensingView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBox_PressureSensing_OS = new System.Windows.Forms.CheckBox();
            this.button_PressureSensing_OS = new System.Windows.Forms.Button();
            this.checkBox_PressureSensing_APP = new System.Windows.Forms.CheckBox();
            this.button_PressureSensing_APP = new System.Windows.Forms.Button();
            this.label_PressureScaling = new System.Windows.Forms.Label();
            this.button_PressureScaling_Increase = new System.Windows.Forms.Button();
            this.trackBar_PressureScaling = new System.Windows.Forms.TrackBar();
            this.button_PressureScaling_Decrease = new System.Windows.Forms.Button();
            this.label_PressureSmoothing = new System.Windows.Forms.Label();
            this.progressBar_PressureSignal = new System.Windows.Forms.ProgressBar();
            this.button_PressureSmoothing_Increase = new System.Windows.Forms.Button();
            this.trackBar_PressureSmoothing = new System.Windows.Forms.TrackBar();
            this.label_PressureSignal = new System.Windows.Forms.Label();
            this.button_PressureSmoothing_Decrease = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_PressureScaling)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_PressureSmoothing)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBox_PressureSensing_OS
            // 
            this.checkBox_PressureSensing_OS.AutoSize = true;
            this.checkBox_PressureSensing_OS.Location = new System.Drawing.Point(581, 103);
            this.checkBox_PressureSensing_OS.Name = "checkBox_PressureSensing_OS";
            this.checkBox_PressureSensing_OS.Size = new System.Drawing.Size(15, 14);
            this.checkBox_PressureSensing_OS.TabIndex = 77;
            this.checkBox_PressureSensing_OS.UseVisualStyleBackColor = true;
            this.checkBox_PressureSensing_OS.CheckedChanged += new System.EventHandler(this.checkBox_PressureSensing_OS_CheckedChanged);
            // 
            // button_PressureSensing_OS
            // 
            this.button_PressureSensing_OS.Location = new System.Drawing.Point(385, 78);
            this.button_PressureSensing_OS.Name = "button_PressureSensing_OS";
            this.button_PressureSensing_OS.Size = new System.Drawing.Size(249, 63);
            this.button_PressureSensing_OS.TabIndex = 76;
            this.button_PressureSensing_OS.Text = "Pressure Sensing (OS)";
            this.button_PressureSensing_OS.UseVisualStyleBackColor = true;
            this.button_PressureSensing_OS.Click += new System.EventHandler(this.button_PressureSensing_OS_Click);
            // 
            // checkBox_PressureSensing_APP
            // 
            this.checkBox_PressureSensing_APP.AutoSize = true;
            this.checkBox_PressureSensing_APP.Location = new System.Drawing.Point(166, 103);
            this.checkBox_PressureSensing_APP.Name = "checkBox_PressureSensing_APP";
            this.checkBox_PressureSensing_APP.Size = new System.Drawing.Size(15, 14);
            this.checkBox_PressureSensing_APP.TabIndex = 75;
            this.checkBox_PressureSensing_APP.UseVisualStyleBackColor = true;
            this.checkBox_PressureSensing_APP.CheckedChanged += new System.EventHandler(this.checkBox_PressureSensing_APP_CheckedChanged);
            // 
            // button_PressureSensing_APP
            // 
            this.button_PressureSensing_APP.Location = new System.Drawing.Point(122, 78);
            this.button_PressureSensing_APP.Name = "button_PressureSensing_APP";
            this.button_PressureSensing_APP.Size = new System.Drawing.Size(249, 63);
            this.button_PressureSensing_APP.TabIndex = 74;
            this.button_PressureSensing_APP.Text = "Pressure Sensing (APP)";
            this.button_PressureSensing_APP.UseVisualStyleBackColor = true;
            this.button_PressureSensing_APP.Click += new System.EventHandler(this.button_PressureSensing_APP_Click);
            // 
            // label_PressureScaling
            // 
            this.label_PressureScaling.AutoSize = true;
            this.label_PressureScaling.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PressureScaling.ForeColor = System.Drawing.Color.Green;
            this.label_PressureScaling.Location = new System.Drawing.Point(315, 327);
            this.label_PressureScaling.Name = "label_PressureScaling";
            this.label_PressureScaling.Size = new System.Drawing.Size(122, 13);
            this.label_PressureScaling.TabIndex = 73;
            this.label_PressureScaling.Text = "Pressure Scaling: xx";
            this.label_PressureScaling.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button_PressureScaling_Increase
            // 
            this.button_PressureScaling_Increase.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_PressureScaling_Increase.Location = new System.Drawing.Point(568, 277);
            this.button_PressureScaling_Increase.Name = "button_PressureScaling_Increase";
            this.button_PressureScaling_Increase.Size = new System.Drawing.Size(63, 63);
            this.button_PressureScaling_Increase.TabIndex = 70;
            this.button_PressureScaling_Increase.Text = "+";
            this.button_PressureScaling_Increase.UseVisualStyleBackColor = true;
            this.button_PressureScaling_Increase.Click += new System.EventHandler(this.button_PressureScaling_Increase_Click);
            // 
            // trackBar_PressureScaling
            // 
            this.trackBar_PressureScaling.BackColor = System.Drawing.Color.White;
            this.trackBar_PressureScaling.Location = new System.Drawing.Point(190, 295);
            this.trackBar_PressureScaling.Maximum = 10000;
            this.trackBar_PressureScaling.Minimum = 1;
            this.trackBar_PressureScaling.Name = "trackBar_PressureScaling";
            this.trackBar_PressureScaling.Size = new System.Drawing.Size(372, 45);
            this.trackBar_PressureScaling.TabIndex = 68;
            this.trackBar_PressureScaling.Value = 19;
            this.trackBar_PressureScaling.Scroll += new System.EventHandler(this.trackBar_PressureScaling_Scroll);
            this.trackBar_PressureScaling.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_PressureScaling_MouseUp);
            // 
            // button_PressureScaling_Decrease
            // 
            this.button_PressureScaling_Decrease.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_PressureScaling_Decrease.Location = new System.Drawing.Point(121, 277);
            this.button_PressureScaling_Decrease.Name = "button_PressureScaling_Decrease";
            this.button_PressureScaling_Decrease.Size = new System.Drawing.Size(63, 63);
            this.button_PressureScaling_Decrease.TabIndex = 67;
            this.button_PressureScaling_Decrease.Text = "-";
            this.button_PressureScaling_Decrease.UseVisualStyleBackColor = true;
            this.button_PressureScaling_Decrease.Click += new System.EventHandler(this.button_PressureScaling_Decrease_Click);
            // 
            // label_PressureSmoothing
            // 
            this.label_PressureSmoothing.AutoSize = true;
            this.label_PressureSmoothing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PressureSmoothing.ForeColor = System.Drawing.Color.Green;
            this.label_PressureSmoothing.Location = new System.Drawing.Point(304, 163);
            this.label_PressureSmoothing.Name = "label_PressureSmoothing";
            this.label_PressureSmoothing.Size = new System.Drawing.Size(145, 13);
            this.label_PressureSmoothing.TabIndex = 69;
            this.label_PressureSmoothing.Text = "Pressure Smoothing: xxx";
            this.label_PressureSmoothing.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar_PressureSignal
            // 
            this.progressBar_PressureSignal.Location = new System.Drawing.Point(121, 246);
            this.progressBar_PressureSignal.MarqueeAnimationSpeed = 1;
            this.progressBar_PressureSignal.Maximum = 1024;
            this.progressBar_PressureSignal.Name = "progressBar_PressureSignal";
            this.progressBar_PressureSignal.Size = new System.Drawing.Size(510, 20);
            this.progressBar_PressureSignal.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar_PressureSignal.TabIndex = 71;
            // 
            // button_PressureSmoothing_Increase
            // 
            this.button_PressureSmoothing_Increase.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_PressureSmoothing_Increase.Location = new System.Drawing.Point(568, 173);
            this.button_PressureSmoothing_Increase.Name = "button_PressureSmoothing_Increase";
            this.button_PressureSmoothing_Increase.Size = new System.Drawing.Size(63, 63);
            this.button_PressureSmoothing_Increase.TabIndex = 66;
            this.button_PressureSmoothing_Increase.Text = "+";
            this.button_PressureSmoothing_Increase.UseVisualStyleBackColor = true;
            this.button_PressureSmoothing_Increase.Click += new System.EventHandler(this.button_PressureSmoothing_Increase_Click);
            // 
            // trackBar_PressureSmoothing
            // 
            this.trackBar_PressureSmoothing.BackColor = System.Drawing.Color.White;
            this.trackBar_PressureSmoothing.Location = new System.Drawing.Point(190, 179);
            this.trackBar_PressureSmoothing.Maximum = 100;
            this.trackBar_PressureSmoothing.Name = "trackBar_PressureSmoothing";
            this.trackBar_PressureSmoothing.Size = new System.Drawing.Size(372, 45);
            this.trackBar_PressureSmoothing.TabIndex = 65;
            this.trackBar_PressureSmoothing.Value = 21;
            this.trackBar_PressureSmoothing.Scroll += new System.EventHandler(this.trackBar_PressureSmoothing_Scroll);
            this.trackBar_PressureSmoothing.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_PressureSmoothing_MouseUp);
            // 
            // label_PressureSignal
            // 
            this.label_PressureSignal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label_PressureSignal.AutoSize = true;
            this.label_PressureSignal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PressureSignal.ForeColor = System.Drawing.Color.Green;
            this.label_PressureSignal.Location = new System.Drawing.Point(320, 229);
            this.label_PressureSignal.Name = "label_PressureSignal";
            this.label_PressureSignal.Size = new System.Drawing.Size(113, 13);
            this.label_PressureSignal.TabIndex = 72;
            this.label_PressureSignal.Text = "Signal Level: 0000";
            this.label_PressureSignal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button_PressureSmoothing_Decrease
            // 
            this.button_PressureSmoothing_Decrease.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_PressureSmoothing_Decrease.Location = new System.Drawing.Point(121, 173);
            this.button_PressureSmoothing_Decrease.Name = "button_PressureSmoothing_Decrease";
            this.button_PressureSmoothing_Decrease.Size = new System.Drawing.Size(63, 63);
            this.button_PressureSmoothing_Decrease.TabIndex = 64;
            this.button_PressureSmoothing_Decrease.Text = "-";
            this.button_PressureSmoothing_Decrease.UseVisualStyleBackColor = true;
            this.button_PressureSmoothing_Decrease.Click += new System.EventHandler(this.button_PressureSmoothing_Decrease_Click);
            // 
            // PressureSensingView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.checkBox_PressureSensing_OS);
            this.Controls.Add(this.button_PressureSensing_OS);
            this.Controls.Add(this.checkBox_PressureSensing_APP);
            this.Controls.Add(this.button_PressureSensing_APP);
            this.Controls.Add(this.label_PressureScaling);
            this.Controls.Add(this.button_PressureScaling_Increase);
            this.Controls.Add(this.trackBar_PressureScaling);
            this.Controls.Add(this.button_PressureScaling_Decrease);
            this.Controls.Add(this.label_PressureSmoothing);
            this.Controls.Add(this.progressBar_PressureSignal);
            this.Controls.Add(this.button_PressureSmoothing_Increase);
            this.Controls.Add(this.trackBar_PressureSmoothing);
            this.Controls.Add(this.label_PressureSignal);
            this.Controls.Add(this.button_PressureSmoothing_Decrease);
            this.MaximumSize = new System.Drawing.Size(762, 447);
            this.MinimumSize = new System.Drawing.Size(762, 447);
            this.Name = "PressureSensingView";
            this.Size = new System.Drawing.Size(762, 447);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_PressureScaling)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_PressureSmoothing)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.CheckBox checkBox_PressureSensing_OS;
        private System.Windows.Forms.Button button_PressureSensing_OS;
        private System.Windows.Forms.CheckBox checkBox_PressureSensing_APP;
        private System.Windows.Forms.Button button_PressureSensing_APP;
        private System.Windows.Forms.Label label_PressureScaling;
        private System.Windows.Forms.Button button_PressureScaling_Increase;
        private System.Windows.Forms.TrackBar trackBar_PressureScaling;
        private System.Windows.Forms.Button button_PressureScaling_Decrease;
        private System.Windows.Forms.Label label_PressureSmoothing;
        private System.Windows.Forms.ProgressBar progressBar_PressureSignal;
        private System.Windows.Forms.Button button_PressureSmoothing_Increase;
        private System.Windows.Forms.TrackBar trackBar_PressureSmoothing;
        private System.Windows.Forms.Label label_PressureSignal;
        private System.Windows.Forms.Button button_PressureSmoothing_Decrease;
    }
}
