namespace ZXY200_Config_Tool
{
    partial class LoadSaveForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadSaveForm));
            this.progressBar_configLoadSave = new System.Windows.Forms.ProgressBar();
            this.button_loadSaveFormCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar_configLoadSave
            // 
            this.progressBar_configLoadSave.Location = new System.Drawing.Point(46, 61);
            this.progressBar_configLoadSave.Name = "progressBar_configLoadSave";
            this.progressBar_configLoadSave.Size = new System.Drawing.Size(248, 23);
            this.progressBar_configLoadSave.TabIndex = 0;
            // 
            // button_loadSaveFormCancel
            // 
            this.button_loadSaveFormCancel.Location = new System.Drawing.Point(333, 61);
            this.button_loadSaveFormCancel.Name = "button_loadSaveFormCancel";
            this.button_loadSaveFormCancel.Size = new System.Drawing.Size(75, 23);
            this.button_loadSaveFormCancel.TabIndex = 1;
            this.button_loadSaveFormCancel.Text = "&Cancel";
            this.button_loadSaveFormCancel.UseVisualStyleBackColor = true;
            this.button_loadSaveFormCancel.Click += new System.EventHandler(this.button_loadSaveFormCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(46, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Saving Settings...";
            // 
            // LoadSaveForm
            // 
            this.AcceptButton = this.button_loadSaveFormCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 102);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_loadSaveFormCancel);
            this.Controls.Add(this.progressBar_configLoadSave);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LoadSaveForm";
            this.Text = "";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.ProgressBar progressBar_configLoadSave;
        private System.Windows.Forms.Button button_loadSaveFormCancel;
        public System.Windows.Forms.Label label1;
    }
}
