namespace WelleRel.Views {
    partial class FirmwareUpdateView {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareUpdateView));
            this.label_FirmwareUpdate_Warning2 = new System.Windows.Forms.Label();
            this.label_FirmwareUpdate_Warning1 = new System.Windows.Forms.Label();
            this.label_FirmwareUpdate_Description2 = new System.Windows.Forms.Label();
            this.label_FirmwareUpdate_Description1 = new System.Windows.Forms.Label();
            this.button_FirmwareUpdate_Browse = new System.Windows.Forms.Button();
            this.label_FirmwareUpdate_Status = new System.Windows.Forms.Label();
            this.progressBar_FirmwareUpdate = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // label_FirmwareUpdate_Warning2
            // 
            this.label_FirmwareUpdate_Warning2.AutoSize = true;
            this.label_FirmwareUpdate_Warning2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FirmwareUpdate_Warning2.Location = new System.Drawing.Point(189, 246);
            this.label_FirmwareUpdate_Warning2.Name = "label_FirmwareUpdate_Warning2";
            this.label_FirmwareUpdate_Warning2.Size = new System.Drawing.Size(450, 34);
            this.label_FirmwareUpdate_Warning2.TabIndex = 29;
            this.label_FirmwareUpdate_Warning2.Text = "During the update process DO NOT unplug the controller or navigate away \r\nfrom this page until the process is complete.";
            // 
            // label_FirmwareUpdate_Warning1
            // 
            this.label_FirmwareUpdate_Warning1.AutoSize = true;
            this.label_FirmwareUpdate_Warning1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FirmwareUpdate_Warning1.ForeColor = System.Drawing.Color.Red;
            this.label_FirmwareUpdate_Warning1.Location = new System.Drawing.Point(111, 246);
            this.label_FirmwareUpdate_Warning1.Name = "label_FirmwareUpdate_Warning1";
            this.label_FirmwareUpdate_Warning1.Size = new System.Drawing.Size(75, 17);
            this.label_FirmwareUpdate_Warning1.TabIndex = 28;
            this.label_FirmwareUpdate_Warning1.Text = "WARNING:";
            // 
            // label_FirmwareUpdate_Description2
            // 
            this.label_FirmwareUpdate_Description2.AutoSize = true;
            this.label_FirmwareUpdate_Description2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FirmwareUpdate_Description2.Location = new System.Drawing.Point(171, 127);
            this.label_FirmwareUpdate_Description2.Name = "label_FirmwareUpdate_Description2";
            this.label_FirmwareUpdate_Description2.Size = new System.Drawing.Size(501, 102);
            this.label_FirmwareUpdate_Description2.TabIndex = 27;
            this.label_FirmwareUpdate_Description2.Text = resources.GetString("label_FirmwareUpdate_Description2.Text");
            // 
            // label_FirmwareUpdate_Description1
            // 
            this.label_FirmwareUpdate_Description1.AutoSize = true;
            this.label_FirmwareUpdate_Description1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FirmwareUpdate_Description1.Location = new System.Drawing.Point(105, 80);
            this.label_FirmwareUpdate_Description1.Name = "label_FirmwareUpdate_Description1";
            this.label_FirmwareUpdate_Description1.Size = new System.Drawing.Size(558, 34);
            this.label_FirmwareUpdate_Description1.TabIndex = 26;
            this.label_FirmwareUpdate_Description1.Text = "Controller firmware updates may be provided to you directly from Bratetor.  Firmware update \r\nfiles all have the “.zyf” extension.\r\n";
            // 
            // button_FirmwareUpdate_Browse
            // 
            this.button_FirmwareUpdate_Browse.Enabled = false;
            this.button_FirmwareUpdate_Browse.Location = new System.Drawing.Point(554, 296);
            this.button_FirmwareUpdate_Browse.Name = "button_FirmwareUpdate_Browse";
            this.button_FirmwareUpdate_Browse.Size = new System.Drawing.Size(93, 49);
            this.button_FirmwareUpdate_Browse.TabIndex = 23;
            this.button_FirmwareUpdate_Browse.Text = "Browse";
            this.button_FirmwareUpdate_Browse.UseVisualStyleBackColor = true;
            this.button_FirmwareUpdate_Browse.Click += new System.EventHandler(this.button_FirmwareUpdate_Browse_Click);
            // 
            // label_FirmwareUpdate_Status
            // 
            this.label_FirmwareUpdate_Status.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FirmwareUpdate_Status.Location = new System.Drawing.Point(173, 322);
            this.label_FirmwareUpdate_Status.Name = "label_FirmwareUpdate_Status";
            this.label_FirmwareUpdate_Status.Size = new System.Drawing.Size(375, 89);
            this.label_FirmwareUpdate_Status.TabIndex = 25;
            this.label_FirmwareUpdate_Status.Text = "<Status>";
            // 
            // progressBar_FirmwareUpdate
            // 
            this.progressBar_FirmwareUpdate.Location = new System.Drawing.Point(176, 296);
            this.progressBar_FirmwareUpdate.Name = "progressBar_FirmwareUpdate";
            this.progressBar_FirmwareUpdate.Size = new System.Drawing.Size(372, 23);
            this.progressBar_FirmwareUpdate.TabIndex = 24;
            // 
            // FirmwareUpdateView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.label_FirmwareUpdate_Warning2);
            this.Controls.Add(this.label_FirmwareUpdate_Warning1);
            this.Controls.Add(this.label_FirmwareUpdate_Description2);
            this.Controls.Add(this.label_FirmwareUpdate_Description1);
            this.Controls.Add(this.button_FirmwareUpdate_Browse);
            this.Controls.Add(this.label_FirmwareUpdate_Status);
            this.Controls.Add(this.progressBar_FirmwareUpdate);
            this.MaximumSize = new System.Drawing.Size(776, 490);
            this.MinimumSize = new System.Drawing.Size(776, 490);
            this.Name = "FirmwareUpdateView";
            this.Size = new System.Drawing.Size(776, 490);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label label_FirmwareUpdate_Warning2;
        private System.Windows.Forms.Label label_FirmwareUpdate_Warning1;
        private System.Windows.Forms.Label label_FirmwareUpdate_Description2;
        private System.Windows.Forms.Label label_FirmwareUpdate_Description1;
        private System.Windows.Forms.Button button_FirmwareUpdate_Browse;
        private System.Windows.Forms.Label label_FirmwareUpdate_Status;
        private System.Windows.Forms.ProgressBar progressBar_FirmwareUpdate;
    }
}
